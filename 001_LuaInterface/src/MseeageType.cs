/// <summary>
/// Mail window tab index.
/// </summary>
public enum MseeageType
{
    MseeageType_System = 0,
    MseeageType_Friends = 1,
    MseeageType_Attack = 2,
    MseeageType_Defend = 3,
}
