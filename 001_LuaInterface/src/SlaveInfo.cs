/// <summary>
/// Three integer ids; CommonData.slaveInfo holds one shared instance.
/// </summary>
public class SlaveInfo
{
    public int slaveId; // 福星ID
    public int oppmanorId; // 敌对方被擒获的港口ID
    public int slaveOwerId;// 福星归属玩家
    public SlaveInfo()
    {

    }
}
