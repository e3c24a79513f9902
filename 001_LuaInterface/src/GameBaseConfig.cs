/// <summary>
/// Holds the game's global UI configuration as public static fields. Each panel gets one shared
/// config struct instance, and the rest are lookup tables of sprite names, label text and option
/// codes. Callers read entries by small integer indexes. Nothing is readonly, so any code can
/// reassign a field or overwrite an array element, and every later reader sees the change. Static
/// initializers fill all fields before any of them is first read.
/// </summary>
public class GameBaseConfig {
	

	
	#region 面板Config
	
	//登录界面
	public static Struct_LoginView LoginView = new Struct_LoginView();
	
	//建筑功能界面
	public static Struct_ArchitectureView ArchitectureView = new Struct_ArchitectureView();
	
	//竞技场界面
	public static Struct_ArenaView ArenaView = new Struct_ArenaView();
	
	//科技界面
	public static Struct_TechnologyView TechnologyView = new Struct_TechnologyView();
	
	//主菜单按钮界面
	public static Struct_MainMenu MainMenu = new Struct_MainMenu();
	
	//建造提示弹框
	public static Struct_BuildDialogBox BuildDialogBox = new Struct_BuildDialogBox();
	
	//建筑按操作界面含选项
	public static Struct_AT_Option_View_0 AT_Option_View_0 = new Struct_AT_Option_View_0();
	
	//生产队列界面信息
	public static Struct_AT_Production_View_0 AT_Production_View_0 = new Struct_AT_Production_View_0();
	
	//通用勾选框
	public static Struct_Public_CheckBox Public_CheckBox = new Struct_Public_CheckBox();
	
	/// <summary>
	/// Like the other panel entries, this instance is created once and shared by every reader
	/// instead of being built per panel.
	/// </summary>
	public static Struct_Public_Mask Public_Mask = new Struct_Public_Mask();
	
	//取消按钮
	public static Struct_Public_Cancel Public_Cancel = new Struct_Public_Cancel();
	
	//通用标签界面
	public static Struct_Public_Label Public_Label = new Struct_Public_Label();
	
	//消息数值框
	public static Struct_Public_Msg Public_Msg = new Struct_Public_Msg();
	
	//通用图片界面
	public static Struct_Public_Sprite Public_Sprite = new Struct_Public_Sprite();
	
	/// <summary>
	/// A shared instance, replaceable at runtime because the field has no readonly modifier.
	/// </summary>
	public static Struct_QuickenView QuickenView = new Struct_QuickenView();
	
	//仓库面板
	public static Struct_WarehouseView WarehouseView = new Struct_WarehouseView();
	
	//仓库标签条子
	public static Struct_Warehouse_Item WarehouseItem = new Struct_Warehouse_Item();
	
	//仓库菜单选项
	public static Struct_Warehouse_MenuItem WarehouseMenuItem = new Struct_Warehouse_MenuItem();
	
	//作战面板
	public static Struct_WarView WarView = new Struct_WarView();
	
	//征兵面板
	public static Struct_RecruiView RecruiView = new Struct_RecruiView();
	
	//邮箱面板
	public static Struct_MailView MailView = new Struct_MailView();
	
	//我的军队分类面板
	public static Struct_MyArmyView MyArmyView = new Struct_MyArmyView();
	
	//邮件条子
	public static Struct_Mail_Item MailItem = new Struct_Mail_Item();
	
	//战报条子
	public static Struct_Mail_ReportItem ReportItem = new Struct_Mail_ReportItem();
	
	//好友面板
	public static Struct_FriendView FriendView = new Struct_FriendView();

	//每日任务面板
	public static Struct_TaskView TaskView = new Struct_TaskView();
	
	//任务完成面板
	public static Struct_TaskFinishView TaskFinishView = new Struct_TaskFinishView();
	
	//战报面板
	public static Struct_BattleReportView BattleReportView = new Struct_BattleReportView();
	
	//查看邮件面板
	public static Struct_SeeMailView SeeMailView = new Struct_SeeMailView();
	
	//商店界面
	public static Struct_ShopView ShopView = new Struct_ShopView();
	
	//每日活动面板
	public static Struct_DailyView DailyView = new Struct_DailyView();
	
	//武将界面
	public static Struct_GeneralView GeneralView = new Struct_GeneralView();
	
	//武将招募界面
	public static Struct_GeneralRecView GeneralRecView = new Struct_GeneralRecView();
	
	//武将信息
	public static Struct_General_Info GeneralInfo = new Struct_General_Info();
	
	/// <summary>
	/// Shared single instance. Field and struct names differ slightly across this region, so look
	/// up each by its exact field name.
	/// </summary>
	public static Struct_General_Confirm GeneralConfirm = new Struct_General_Confirm();
	
	//建筑升级界面
	public static Struct_BuildingUpView BuildingUpView = new Struct_BuildingUpView();
	
	//建筑信息确认界面
	public static Struct_BuildingInfoView BuildingInfoView = new Struct_BuildingInfoView();
	
	//聊天界面
	public static Struct_ChatView ChatView = new Struct_ChatView();
	
	//聊天信息
	public static Struct_ChatInfo ChatInfo = new Struct_ChatInfo();
	
	/// <summary>
	/// Shared single instance, created during static initialization like its neighbours.
	/// </summary>
	public static Struct_LotteryView LotteryView = new Struct_LotteryView();
	
	//副本界面
	public static Struct_FBView FBView = new Struct_FBView();
	
	//通用关卡按钮
	public static Struct_FB_CheckpointButton CheckpointBotton = new Struct_FB_CheckpointButton();
	
	//通用图标按钮
	public static Struct_FB_IconButton FBIconButton = new Struct_FB_IconButton();
	
	//副本攻略按钮
	public static Struct_FB_RaidersButton FBRaidersButton = new Struct_FB_RaidersButton();
	
	/// <summary>
	/// This is a separate field from FBIconButton above despite the similar name. Its six names are
	/// read at indexes 0 to 5, and index 6 throws IndexOutOfRangeException.
	/// </summary>
	public static string[] FB_IconButton = 		new string[]{"guanqia1","guanqia2","guanqia3","guanqia4","guanqia5","guanqia6"};

	//副本界面
	public static string[] FB_RaidersButtonBG = new string[]{"content_bg3","content_bg2"};
	
	//副本界面
	public static string[] FB_Star = 			new string[]{"huangxing","huixing",};

	//副本界面
	public static string[] FB_Raider = 			new string[]{"gonglueBG","content_bg3" ,};
	
	//副本界面
	public static string[] FB_RaiderIcon = 		new string[]{"OverLoad","xx1","xx2","xx3"} ;
	
	//副本界面
	public static string[] Victory = new string[]{"险胜","小胜","胜利","大胜","完胜"};
	
	//副本界面
	public static string[] Fail    = new string[]{"惜败","小败","失败","溃败","完败"};
	
	//提醒框
	public static Struct_TipView TipView = new Struct_TipView();
	
	//通用剧情面板
	public static Struct_Scene_Talk TalkPanel = new Struct_Scene_Talk();
	
	
	//将领界面
	public static Struct_UpView UpView = new Struct_UpView();
	
	//设置界面
	public static Struct_SettingVies SettingView = new Struct_SettingVies();
	
	//人物信息界面
	public static Struct_CompleteData CompleteData = new Struct_CompleteData();
	
	//君主面板
	public static Struct_MonarchInfoView MonarchInfoView = new Struct_MonarchInfoView();
	
	//八卦阵世界BOSS
	public static Struct_BaGuaZhenView BaGuaZhenView = new Struct_BaGuaZhenView();
	
	//每日任务
	public static Struct_DailyTaskView DailyTaskView = new Struct_DailyTaskView();
	

	#endregion
	
	#region 武将界面
	/// <summary>
	/// Three entries, valid at indexes 0 to 2.
	/// </summary>
	public static string[] Generals_Type =       		new string[]{"arch_ico","sword_ico","strong_ico"};
	/// <summary>
	/// The trailing comma adds no element, so this array still holds three names.
	/// </summary>
	public static string[] Generals_Ico =        		new string[]{"generals1_ico","generals2_ico","generals3_ico",};
	/// <summary>
	/// Two entries, so callers pick one with an index of 0 or 1.
	/// </summary>
	public static string[] Generals_SelectBg = 			new string[]{"select_bg", "selected_bg"};
	#endregion
	
	#region 建筑界面
	/// <summary>
	/// Three labels, in the same order as the three icon names on the next line, so one index reads
	/// a matching label and icon.
	/// </summary>
	public static string[] Architecture_Type = 			new string[]{"基础建筑","军事建筑","装饰物"};
	/// <summary>
	/// Kept at the same length as Architecture_Type; adding a category means adding to both arrays.
	/// </summary>
	public static string[] Architecture_Icon =			new string[]{"jichujianzhu","junshijianzhu","zhuang shi wu"};
	/// <summary>
	/// Two background names, chosen with index 0 or 1.
	/// </summary>
	public static string[] Architecture_SelectBg = 		new string[]{"menu_bg", "menu_bg1"};
	/// <summary>
	/// A 2-by-4 rectangular array. For example, [0,3] reads 5 and [1,0] reads 0.
	/// </summary>
	public static int[,] 	Architecture_Option_Config = 
		new int[,]{{3,1,0,5},//1
					{0,0,0,2},//2
					};
					
	/// <summary>
	/// A 4-by-5-by-2 array: four rows of five int pairs. A rectangular array needs every row the
	/// same length, so {-1,-1} fills the unused slots. For example, row 0 has two real pairs, and
	/// [0,1,0] reads -100.
	/// </summary>
	public static int[,,] Architecture_Option_AreaConfig = 
		new int[,,]{
					{{100,0},{-100,0},{-1,-1},		{-1,-1},	{-1,-1}	},//1-兵营和家居
					{{0,100},{100,0},{-100,0},		{-1,-1},	{-1,-1}	},//2-粮仓
					{{0,100},{100,0},{0,-100},		{-100,0},	{-1,-1}	},//3-金库
					{{0,100},{100,35},{60,-80},		{-60,-80},	{-100,35}}//4-城堡
					};

	/// <summary>
	/// A 10-by-5 array where 0 fills unused slots. For example, [4,2] reads 1100503, and
	/// GetLength(0) is 10, while the area table above has only 4 rows.
	/// </summary>
	public static int[,] Architecture_Option_NameConfig = 
		new int[,]{
					{1100503,1100508,1100514,1100504,0},//1-兵营和家居
					{1100503,1100506,1100504,0,0},//2-粮仓
					{1100509,1100504,0,0,0},//3-金库									
					{1100510,1100511,1100504,0,0},//4-城堡
					{1100501,1100502,1100503,1100504,1100505},
					{1100501,1100503,1100504,1100505,0},
					{1100503,1100504,0,0,0},
					{1100501,1100512,1100504,1100505,0},
					{1100501,1100513,1100504,1100505,0},
					{1100504,1100503,1100505,0,0}
					};		

	/// <summary>
	/// Also 10 rows by 5 columns, with string.Empty placed exactly where the number table above has
	/// 0. The same [row,col] therefore pairs a non-empty name with a nonzero code. For example,
	/// [4,2] reads "cha kan".
	/// </summary>
	public static string[,] Architecture_Option_IconConfig = 
		new string[,]{
					{"cha kan","caidan-5","caidan-16","yi dong",string.Empty},//1-兵营和家居
					{"cha kan","caidan-12","yi dong",string.Empty,string.Empty},
					{"caidan-16","yi dong",string.Empty,string.Empty,string.Empty},
					{"caidan-1","caidan-2","yi dong",string.Empty,string.Empty},		
					{"shengji","shengchan","cha kan","yi dong","chu shou"},		
					{"shengji","cha kan","yi dong","chu shou",string.Empty},		
					{"cha kan","yi dong",string.Empty,string.Empty,string.Empty},
					{"shengji","zhaomu","yi dong","chu shou",string.Empty},
					{"shengji","xunlian","yi dong","chu shou",string.Empty},
					{"yi dong","cha kan","chu shou",string.Empty,string.Empty}};
	#endregion
	
	#region 征兵界面
	/// <summary>
	/// The trailing comma adds no element, so there are three names.
	/// </summary>
	public static string[] Recrui_ArmsShape =   		new string[]{"juese2","juese1","juese-youxia",};
	/// <summary>
	/// Two entries selected by index 0 or 1.
	/// </summary>
	public static string[] Generals_MenueBg =   		new string[]{"fenyeanniu 2","fenyeanniu 1"};	//武将职业左侧菜单背景
	/// <summary>
	/// Two entries selected by index 0 or 1.
	/// </summary>
	public static string[] Generals_GeneralButtonBg =   new string[]{"tong yong kuang-2", "tong yong kuang-3"};		//武将职业背景边框
	/// <summary>
	/// Two entries selected by index 0 or 1.
	/// </summary>
	public static string[] Generals_MarkBg =    		new string[]{"jianhao","jianhao2"};	//武将状态背景边框
	/// <summary>
	/// Two entries selected by index 0 or 1.
	/// </summary>
	public static string[] Generals_NormalButtonBg =    new string[]{"anniu-1","anniu-2"};
	/// <summary>
	/// Two entries selected by index 0 or 1.
	/// </summary>
	public static string[] Task_BtnBg =					new string[]{"btn5_bg","btn5_bg1"};
	
	/// <summary>
	/// Slot 0 is string.Empty, so the three names sit at indexes 1 to 3. Index 0 returns an empty
	/// string instead of throwing.
	/// </summary>
	public static string[] Generals_Occ =       		new string[]{string.Empty, "jianke", "moushi", "gongjianshou"};			//武将职业
	/// <summary>
	/// Holds the same two names as FB_Star, in the same order.
	/// </summary>
	public static string[] Public_DLState =       		new string[]{"huangxing", "huixing"};			//副本界面
	#endregion

	#region 场景互动
	/// <summary>
	/// Five names at indexes 0 to 4. Each literal is used as written, including its internal
	/// spacing.
	/// </summary>
	public static string[] Scene_GainIcon = new string[]{
														"zjm jinkuang shengchan  ok",
														"zjm liangshi shengchan  ok",
														"zjm shengji  ok",
														"zjm xunlian  ok",
														"shouhuoqianliang" };
	#endregion

	#region 通用图片定义
	/// <summary>
	/// 通用战斗
	/// </summary>
	public static string[] battle_SpeedIcon = new string[]{"speed1","speed2","speed4"};
	/// <summary>
	/// 副本界面当前页标记
	/// </summary>
	public static string[] Page_MarkBG = new string[]{"dangqianye","dangqianye(bushi)"};
	/// <summary>
	/// Nine names at indexes 0 to 8, kept apart from the six-entry Dice_StaticSprite below.
	/// </summary>
	public static string[] Dice_RollSprite = new string[]{"dice_roll_1","dice_roll_2","dice_roll_3",
														 "dice_roll_4","dice_roll_5","dice_roll_6",
														 "dice_roll_7","dice_roll_8","dice_roll_9"};
	/// <summary>
	/// 骰子点数图片
	/// </summary>
	public static string[] Dice_StaticSprite = new string[]{"dice_1","dice_2","dice_3",
															"dice_4","dice_5","dice_6"};
	/// <summary>
	/// The same three names as FB_RaiderIcon at its indexes 1 to 3, but here they sit at 0 to 2, so
	/// indexes into the two arrays differ by one.
	/// </summary>
	public static string[] Rank_StarSprite = new string[] { "xx1", "xx2", "xx3" };
	#endregion
	
	
}
