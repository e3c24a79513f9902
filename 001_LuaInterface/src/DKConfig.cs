/// <summary>
/// Holds the DK app id, key and secret as static strings.
/// </summary>
public class DKConfig
{
    public static string appid = "YOUR_DK_APP_ID";
    public static string appkey = "YOUR_DK_APP_KEY";
    public static string appsecret = "YOUR_DK_APP_SECRET";
}
