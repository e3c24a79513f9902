/// <summary>
/// One online-time reward tier; callers fill the fields, not the constructor.
/// </summary>
public class OnlineAwards
{
    public int time;                //在线时间
    public bool isReceive;          //是否已领取
    public int gold;                //金币
    public int food;                //粮草
    public int emoney;              //元宝
    public int itemid;              //物品Id
    public int itemnum;             //物品数量
    public OnlineAwards()
    { 
    }
}
