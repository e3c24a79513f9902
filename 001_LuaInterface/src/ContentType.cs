/// <summary>
/// Chat channel sent and received as "channel"; 3 is the system channel ChatManager shows bare.
/// </summary>
public enum ContentType
{
    publicContent = 1,
    privateContent = 2,
    systemContent = 3,
}
