/// <summary>
/// Mail kind sent and received as "type" with the mail ops.
/// </summary>
public enum MailMenuType
{
    mType_SysMenu = 1,
    mType_NorMenu = 2,
    mType_AttackMenu = 3,
    mType_DefenseMenu = 4,
}
