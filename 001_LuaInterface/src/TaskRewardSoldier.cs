 
/// <summary>
/// Plain holder for a task reward's type, name, description and count.
/// </summary>
public class TaskRewardSoldier
{
    public int type;
    public string name;
    public string description;
    public int num;

    public TaskRewardSoldier()
    {
        
    }
}
