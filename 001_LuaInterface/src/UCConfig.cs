/// <summary>
/// UC SDK 初始化参数 (SDK.UCSDK.InItSDK 读取)
/// </summary>
internal class UCConfig
{
    /// <summary>
    /// Plain mutable statics with no checks; any code can reassign one before the SDK reads it.
    /// </summary>
    public static int cpid = 0;
    public static int gameid = 0;
    public static int serverid = 0;
    public static string servername = string.Empty;
    /// <summary>
    /// debugMode and logLevel are set independently here; neither value is derived from the other.
    /// </summary>
    public static bool debugMode = true;
    public static UCLogLevel logLevel = UCLogLevel.UCLOG_LEVEL_DEBUG;
    // 游戏为横屏 (960x640)
    public static UCOrientation orientation = UCOrientation.UC_LANDSCAPE;
    public static int loginUISwitch = 0;
    public static bool enablePayHistory = true;
    public static bool enableLogout = false;
}
