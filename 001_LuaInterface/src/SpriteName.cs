using UnityEngine;

/// <summary>
/// 游戏中图片类型名称
/// </summary>
public class SpriteName
{
	//商城优惠图标
	public static string Shop_HotIcon = "remai";
    //商城道具默认锁定图标
    public static string Shop_ItemDefaultIcon = "Icon_Lock";
    //仓库道具默认锁定图标
    public static string WareHouse_ItemDefaultIcon = "Icon_Lock";
	//充值界里中元宝图标
	public static string ShopConfig_InGoldIcon = "Gold";
	//充值界面中银兑换金币图标
	public static string ShopConfig_GoldIcon = "Money";
	//商城界面中页面指示球
	public static string Shop_PageMarkIcon = "dangqianye";
	//商城界面中页面指示球
	public static string Shop_UnSelPageMarkIcon = "dangqianye(bushi)";
	//三国战界面中行军攻击图标
	public static string War_TroopAttackIcon = "zhandoudonghua3";
	//三国战界面中行军防御图标
	public static string War_TroopDefenseIcon = "fangyutubiao";
    //帮助界面中选中按钮背景
    public static string Help_HelpItemSelIcon = "biaoti lanse";
    //帮助界面中选中按钮背景
    public static string Help_HelpItemUnSelIcon = "biaoti huangse";

    //活动界面中new　图表
    public static string Activity_ItemNewIcon = "new";       
    //活动界面中热卖图表
    public static string Activity_ItemHotIcon = "remai";

    //活动界面中黄色星图表
    public static string Activity_StarHuangIcon = "huangxing";
    //活动界面中黄色星图表
    public static string Activity_StarHuiIcon = "huixing";

    //MeinMenu界面中VIP背景
    public static string MainMenu_VipBg = "vip ditu";
    //MeinMenu界面中灰色V
    public static string MainMenu_HuiV = "hui v";


    //Plunder界面中战斗攻击
    public static string Plunder_BattleAttack = "attack";
    //Plunder界面中战斗防御
    public static string Plunder_BattleDefend = "defend";
    //Plunder界面中上
    public static string Plunder_MoveUp = "shang";
    //Plunder界面中下
    public static string Plunder_MoveDown = "xia";
    //Plunder界面中左
    public static string Plunder_MoveLeft = "zuo";
    //Plunder界面中右
    public static string Plunder_MoveRight = "you";
}
