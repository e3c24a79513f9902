/// <summary>
/// Plain data holder that pairs a manor's id with its name.
/// </summary>
public class BattleDataManorInfo
{
    public int manorId;
    public string manorName;
}
