/// <summary>
/// Four report kinds, numbered implicitly 0 to 3 in declaration order.
/// </summary>
public enum ReportType
{
    RT_BattleReport,
    RT_ArenaReport,
    RT_MailReportAttack,
    RT_MailReportDef
}
