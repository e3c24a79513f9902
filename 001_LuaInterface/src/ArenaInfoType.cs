/// <summary>
/// Arena info request type, sent as "type".
/// </summary>
public enum ArenaInfoType
{
    ArenaInfoType_Normal = 0,
    ArenaInfoType_Refresh = 1,
    ArenaInfoType_AutoRefresh = 2,
}
