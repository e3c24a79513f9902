/// <summary>
/// One hit to apply: the target soldier, the damage amount, a side flag and the hit type.
/// </summary>
public class SoliderHarm{
    public SoldierSprite harmedSoldier;
    public int harm;
    public bool bOwen;
    public HarmType type;
}
