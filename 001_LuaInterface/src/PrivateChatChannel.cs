/// <summary>
/// Chat window tab index.
/// </summary>
public enum PrivateChatChannel
{
    PublicChanel = 0,
    PrivateChanel = 2,
}
