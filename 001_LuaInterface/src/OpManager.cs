/// <summary>
/// Operation codes are wire values agreed with the server, so a value must never be renumbered or
/// reused for another meaning. Codes are grouped by hundreds per feature area, and the numeric gaps
/// are left open.
/// </summary>
public enum OpManager
{
    /// <summary>
    /// 登录游戏
    /// </summary>
    OP_LOGIM_IN = 101,
    /// <summary>
    /// Chat sent by the client; OP_C_CHAT below is a separate code, so the two must not be merged.
    /// </summary>
    OP_CHAT = 102,
    /// <summary>
    /// Heartbeat code used to keep the connection alive; changing its value breaks the keep-alive
    /// exchange with the server.
    /// </summary>
    OP_HEARTBEAT = 103,
    /// <summary>
    /// 踢出
    /// </summary>
    OP_OtherLogin = 104,
    /// <summary>
    /// Separate login codes for each platform channel share the 1xx range with general login, so a
    /// new channel needs an unused number here.
    /// </summary>
    OP_LOGIM_IN_91 = 107,
    OP_LBS = 115,
    OP_RECHARGE_FINISHED = 117,
    OP_C_CHAT = 118,
    OP_GET_GIFT_BAG = 119,
    OP_THAILAND_LOGIN = 120,
    OP_UC_LOGIN = 121,
    OP_DK_LOGIN = 122,
    /// <summary>
    /// System message code; it sits in the 1xx range with login and chat rather than in a feature
    /// group of its own.
    /// </summary>
    OP_SYSTEMMESSAGE = 130,

    #region User

    OP_USER_INFO = 201,
    OP_USER_UPDATEINFO = 206,
    OP_USER_CHANGEINFO = 208,
    OP_USER_MONARCH_INFO = 218,
    OP_USER_VIP_DAY_PACKS = 221,
    #endregion

    #region Manor

    /// <summary>
    /// 获取庄园信息
    /// </summary>
    OP_MANORS_INFO = 301,

    /// <summary>
    /// 获取庄园建筑列表
    /// </summary>
    OP_MANORS_BUILDINGS = 302,

    /// <summary>
    /// 扩建列表
    /// </summary>
    OP_MANORS_EXPAND = 303,

    /// <summary>
    /// 添加庄园
    /// </summary>
    OP_MANORS_CREATE_INFO = 304,

    /// <summary>
    /// 开启副城
    /// </summary>
    OP_MANORS_SUBCITIES_CREATE = 305,

    /// <summary>
    /// 开启副城邀请码
    /// </summary>
    OP_MANORS_SUBCITIES_CREATE_INVITE = 306,

    /// <summary>
    /// 庄园升级
    /// </summary>
    OP_MANORS_UP = 307,

    /// <summary>
    /// 庄园ID
    /// </summary>
    OP_MANORS_PLAYER_MANORSID = 308,

    /// <summary>
    /// Sits next to OP_MANORS_EXPAND (303) but has its own code, so the two expand requests are
    /// told apart by value.
    /// </summary>
    OP_MANORS_EXPAND_LIST = 309,

    OP_MANOR_BASIC_INFO = 310,

    #endregion

    #region Building

    /// <summary>
    /// 获取庄园建筑列表
    /// </summary>
    OP_MANORS_BUILDING_INFO =401,

    /// <summary>
    /// 添建筑
    /// </summary>
    OP_MANORS_CREATE_BUILDING=402,

    /// <summary>
    /// 升级
    /// </summary>
    OP_MANORS_BUILDING_UPGRADE =403,

    /// <summary>
    /// 收获
    /// </summary>
    OP_MANORS_BUILDING_HARVEST = 404,

    /// <summary>
    /// 一键收获
    /// </summary>
    OP_MANORS_BUILDING_ALLHAEVEST = 405,

    /// <summary>
    /// 更新建筑物位置
    /// </summary>
    OP_MANORS_UPDATE_BUILDINGSPOSITION =406,

    /// <summary>
    /// 出售建筑物位置
    /// </summary>
    OP_MANORS_BUILDING_SELL = 407,

    /// <summary>
    /// The building group is the 4xx range, yet the treasure codes below it use 313 and 314 from
    /// the manor range; a lookup by range must not assume codes follow their region.
    /// </summary>
    OP_MANORS_WORK = 408,

    /// <summary>
    /// 科技生产队列
    /// </summary>
    OP_MANORS_TECHNOLOGY_UP = 409,

    /// <summary>
    /// 建筑物生产队列
    /// </summary>
    OP_MANORS_ARCHITECHTURELIST = 410,

    /// <summary>
    /// 加速建筑
    /// </summary>
    OP_MANORS_BUILDING_SPEEDUP = 412,

    /// <summary>
    /// 更新建筑
    /// </summary>
    OP_MANORS_UPDATE_BUILDING =413,

    /// <summary>
    /// 奴隶解放增加
    /// </summary>
    OP_MANORS_SLAVE_FREE= 414,

    /// <summary>
    /// 奴隶领取金钱
    /// </summary>
    OP_MANORS_SLAVE_COLLECT =415,

    /// <summary>
    ///奴隶出售
    /// </summary>
    OP_MANORS_SLAVE_RANSOM = 416,

    /// <summary>
    /// 被攻打
    /// </summary>
    OP_MANORS_SLAVE_BECATCH = 417,

    /// <summary>
    /// 获取宝物
    /// </summary>
    OP_MANOR_TREASURE=313,

    /// <summary>
    /// 领取宝物
    /// </summary>
    OP_MANOR_PICKUPTREASURE=314,


    #endregion

    #region hero

    /// <summary>
    /// 获取武将信息
    /// </summary>
    OP_HERO_INFO = 501,

    /// <summary>
    /// 获取单个武将信息
    /// </summary>
    OP_HERO_SINGLEINFO = 502,

    /// <summary>
    /// 洗炼
    /// </summary>
    OP_HERO_WASH = 504,

    /// <summary>
    /// 武将解雇
    /// </summary>
    OP_HERO_FIRE = 507,

    /// <summary>
    /// 技能装备
    /// </summary>
    OP_HERO_SKILL_EQUIP=508,

    /// <summary>
    /// 获取武将列表
    /// </summary>
    OP_GENERAL_LIST = 509,

    /// <summary>
    /// 招用武将
    /// </summary>
    OP_GENERAL_UPDATE = 510,

    /// <summary>
    /// 招募武将
    /// </summary>
    OP_GENERAL_RECRUI = 511,

    /// <summary>
    /// 武将添加
    /// </summary>
    OP_GENERAL_ADD = 512,

    /// <summary>
    /// 技能使用
    /// </summary>
    OP_GENERAL_SKILL_STUDY = 514,

    /// <summary>
    /// 英雄领悟技能
    /// </summary>
    OP_GENERAL_GENSKILL_STUDY=515,

    /// <summary>
    /// 武将提升兵力上限
    /// </summary>
    OP_GENERAL_BIGHERO = 516,


    #endregion

    #region battlefield

    /// <summary>
    /// Battlefield codes occupy the 6xx range, separate from the war map troop setup at 706.
    /// </summary>
    OP_BATTLEFIELD_INFO = 601,

    OP_BATTLEFIELD_TROOP_SET = 602,

    #endregion

    #region warmap
    /// <summary>
    /// 获取据点列表
    /// </summary>
    OP_WAR_OBJ =701,

    /// <summary>
    /// 战报信息
    /// </summary>
    OP_ARENA_REPORT =702,

    /// <summary>
    /// 挑战NPC
    /// </summary>
    OP_WAR_ARENA_CHALLENGE = 705,

    /// <summary>
    /// War map troop setup; 602 is the battlefield counterpart, and the two values must stay
    /// distinct.
    /// </summary>
    OP_WAR_TROOP_SET = 706,

    /// <summary>
    ///侦查敌情
    /// </summary>
    OP_WAR_TROOP_QUERY=707,

    /// <summary>
    /// 副本战报信息
    /// </summary>
    OP_FB_BATTLEINFO = 708,

    /// <summary>
    /// 副本章节信息
    /// </summary>
    OP_FB_CHECKPOINTINFO = 709,

    /// <summary>
    /// 劫掠
    /// </summary>
    OP_FB_RAIDERS = 710,

    /// <summary>
    /// 出征查询
    /// </summary>
    OP_WAR_LIST=711,

    /// <summary>
    /// 略夺信息
    /// </summary>
    OP_ARENA_INFO=712,

    /// <summary>
    /// 查看活动列表
    /// </summary>
    OP_WAR_TROOP_QUERY_LIST=713,

    /// <summary>
    /// 购买出征队伍
    /// </summary>
    OP_WAR_AMOUNT_BUY=714,

    /// <summary>
    /// 战争结束
    /// </summary>
    OP_WAR_End = 715,

    /// <summary>
    /// 行军或回城时间
    /// </summary>
    OP_WAR_MARCH_TIME=716,

    /// <summary>
    /// Pairs with OP_WAR_MARCH_TIME (716) as the end of a march or return.
    /// </summary>
    OP_WAR_MARCH_END=717,

    /// <summary>
    /// 取得矿点列表
    /// </summary>
    OP_MINE_LIST=718,

    /// <summary>
    /// 退出矿点
    /// </summary>
    OP_MINE_QUIT=719,

    /// <summary>
    /// 查询阵图信息请求
    /// </summary>
    OP_BATTLE_GETINFO=720,

    /// <summary>
    /// Report info for the layout queried by OP_BATTLE_GETINFO (720).
    /// </summary>
    OP_BATTLE_REPORTINFO=721,
    #endregion

    #region mail

    /// <summary>
    /// 获取邮件列表
    /// </summary>
    OP_Mail_INFO = 801,

    /// <summary>
    /// 发送邮件
    /// </summary>
    OP_MAIL_SEND = 802,

    /// <summary>
    /// 删除邮件
    /// </summary>
    OP_Mail_DEL = 803,

    /// <summary>
    /// 查看邮件
    /// </summary>
    OP_Mail_SEE_INFO = 804,

    /// <summary>
    /// 将邮件设置为已读
    /// </summary>
    OP_MAIL_SET_READ = 805,

    /// <summary>
    /// 邮件数量
    /// </summary>
    OP_MAIL_NEW_NUM = 809,
    
    /// <summary>
    /// 被邀请加好友
    /// </summary>
    OP_MAIL_INVITED = 810,

    #endregion

    #region ShopMarket

    /// <summary>
    ///商品列表
    /// </summary>
    OP_SHOP_LIST = 901,

    /// <summary>
    /// 购买
    /// </summary>
    OP_SHOP_BUY = 902,

    /// <summary>
    /// 获取商品列表
    /// </summary>
    OP_SHOP_LIST_FOR_SELMELIN = 903,

    /// <summary>
    /// 购买商品
    /// </summary>
    OP_SHOP_BUY_FOR_SELMELIN = 904,

    /// <summary>
    /// 购买商品
    /// </summary>
    OP_SHOP_BUY_FOR_91 = 904,

    /// <summary>
    /// 当乐购买
    /// </summary>
    OP_SHOP_BUY_FOR_DK = 904,

    /// <summary>
    /// 苹果购买
    /// </summary>
    OP_SHOP_BUY_FOR_APPLE = 905,

    /// <summary>
    /// VIP信息
    /// </summary>
    OP_USER_VIP_CARD = 906,

    /// <summary>
    /// vip商品购买
    /// </summary>
    OP_VIPCARD_BUY = 907,

    #endregion

    #region package

    /// <summary>
    ///获取背包信息
    /// </summary>
    OP_BAG_INFO = 1001,

    /// <summary>
    /// 获取快捷商品
    /// </summary>
    OP_BAG_QUICK_LIST = 1002,

    /// <summary>
    /// 使用物品
    /// </summary>
    OP_ITEM_USE = 1101,

    #endregion

    #region

    /// <summary>
    /// 装备
    /// </summary>
    OP_EQUIPMENT_EQUIP = 1201,

    /// <summary>
    /// 卸下装备
    /// </summary>
    OP_EQUIPMENT_UNLOAD = 1202,

    /// <summary>
    /// 出售装备
    /// </summary>
    OP_EQUIPMENT_SELL = 1206,

    /// <summary>
    /// 维修装备
    /// </summary>
    OP_EQUIPMENT_REPAIR = 1207,

    #endregion

    #region friend

    /// <summary>
    /// 好友列表
    /// </summary>
    OP_FRIEND_LIST = 1401,

    /// <summary>
    /// 添加好友
    /// </summary>
    OP_FRIEND_ADD = 1402,

    /// <summary>
    /// 删除好友
    /// </summary>
    OP_FRIEND_DEL = 1403,

    /// <summary>
    /// 添加好友的通知
    /// </summary>
    OP_FRIEND_REQUEST_NOTICE = 1404,

    #endregion

    #region  task

    /// <summary>
    ///　查询任务列表
    /// </summary>
    OP_TASK_LIST = 1601,

    /// <summary>
    ///　查询任务详情
    /// </summary>
    OP_TASK_INFO = 1602,

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    OP_TASK_REWARD = 1603,

    /// <summary>
    /// 获取每日任务列表
    /// </summary>
    OP_DAYTASK_QUERY = 1604,

    /// <summary>
    /// 每日任务信息
    /// </summary>
    OP_DAYREWARD_QUERY = 1605,

    /// <summary>
    /// 领去每日任务奖励
    /// </summary>
    OP_DAYREWARD_GET = 1606,

    /// <summary>
    /// 每日签到
    /// </summary>
    OP_DAYREWARD_SIGN = 1607,

    /// <summary>
    /// 刷新每日任务
    /// </summary>
    OP_DAYREWARD_REFRESH = 1608,

    /// <summary>
    /// 领取任务
    /// </summary>
    OP_TASK_GET = 1609,

    /// <summary>
    /// Timed daily award code within the task range, between task fetch and task cancel.
    /// </summary>
    OP_DAILY_TIMINGAWARD = 1610,

    /// <summary>
    /// 任务取消
    /// </summary>
    OP_TASK_CANCEL = 1611,

    /// <summary>
    /// 在线奖励任务
    /// </summary>
    OP_TASK_ONLINEREWARD= 1612,

    /// <summary>
    /// Task list refresh; OP_DAYREWARD_REFRESH (1608) refreshes daily tasks under a different code.
    /// </summary>
    OP_TASK_REFRESH = 1613,
    

    #endregion 

    #region lottery

    /// <summary>
    /// 奖品列表
    /// </summary>
    OP_LOTTERY_LIST = 1701,

    /// <summary>
    /// 转盘结果
    /// </summary>
    OP_LOTTERY_NOTICE = 1704,

    #endregion

    #region Rank

    /// <summary>
    /// Rank requests use the 18xx range, one code per ranking kind.
    /// </summary>
    OP_RANK_USER = 1801,

    OP_RANK_SALARY = 1802,


    #endregion

    #region guide

    /// <summary>
    /// Guide state and guide step progress are sent under two separate codes.
    /// </summary>
    OP_GUIDE_INFO=2001,

    OP_GUIDE_INFO_STEP=2002,

    #endregion
    //出征队列
    OP_C_QUEST_LIST=2101,
    //领取奖励
    OP_C_QUEST_REWARD=2102,
}
