/// <summary>
/// Maps UI windows and items to where they load from. Every class holds three public instance
/// strings with defaults: a slash-separated asset Path, an object Name, and the name of a script
/// type as text in ScriptName. No class has methods, so an instance must be created to read the
/// values, and callers can overwrite them. In every class except Struct_BuildingInfoView, Name
/// equals the last Path segment.
/// </summary>
public class Struct_Public_Mask
{
    /// <summary>
    /// Struct_Public_Mask, Struct_Public_CheckBox, Struct_Public_Cancel, Struct_Public_Label and
    /// Struct_Public_Sprite are the five classes whose ScriptName is empty.
    /// </summary>
    public string Path = "Windows/Main/Public/Mask";
    public string Name = "Mask";
    public string ScriptName = "";
}

public class Struct_Public_CheckBox
{
    public string Path = "Windows/Main/Public/CheckBox";
    public string Name = "CheckBox";
    public string ScriptName = "";
}

public class Struct_Public_Cancel
{
    public string Path = "Windows/Main/Public/Cancel";
    public string Name = "Cancel";
    public string ScriptName = "";
}
public class Struct_Public_Label
{
    public string Path = "Windows/Main/Public/Label";
    public string Name = "Label";
    public string ScriptName = "";
}
public class Struct_Public_Msg
{
    /// <summary>
    /// Of the Windows/Main/Public entries, only Msg names a script.
    /// </summary>
    public string Path = "Windows/Main/Public/Msg";
    public string Name = "Msg";
    public string ScriptName = "MsgViewScript";
}
public class Struct_Public_Sprite
{
    /// <summary>
    /// The class name says Sprite but the path and Name point to GainButton; callers get
    /// GainButton.
    /// </summary>
    public string Path = "Windows/Main/Public/GainButton";
    public string Name = "GainButton";
    public string ScriptName = "";
}

public class Struct_LoginView
{
    /// <summary>
    /// Windows/Interface entries are login, battle report, daily, army, FB and lottery; most others
    /// sit under Windows/OKView.
    /// </summary>
    public string Path = "Windows/Interface/LoginView";
    public string Name = "LoginView";
    public string ScriptName = "LoginMainViewScript";
}

public class Struct_BattleReportView
{
    public string Path = "Windows/Interface/BattleReportView";
    public string Name = "BattleReportView";
    public string ScriptName = "BattleReportViewScript";
}

public class Struct_SeeMailView
{
    public string Path = "Windows/OKView/Mail/SeeMailView";
    public string Name = "SeeMailView";
    public string ScriptName = "SeeMailViewScript";
}


public class Struct_DailyView
{
    public string Path = "Windows/Interface/DailyView";
    public string Name = "DailyView";
    public string ScriptName = "DailyViewScript";
}

public class Struct_WarehouseView
{
    public string Path = "Windows/OKView/Warehouse/WarehouseView";
    public string Name = "WarehouseView";
    public string ScriptName = "WarehouseViewScript";
}

public class Struct_ArchitectureView
{
    public string Path = "Windows/OKView/Architecture/ArchitectureView";
    public string Name = "ArchitectureView";
    /// <summary>
    /// ScriptName is given exactly as spelled here, so any lookup by this string must use the same
    /// spelling.
    /// </summary>
    public string ScriptName = "ArchitechtureViewScript";
}

public class Struct_MailView
{
    public string Path = "Windows/OKView/Mail/MailView";
    public string Name = "MailView";
    public string ScriptName = "MailViewScript";
}

public class Struct_TechnologyView
{
    public string Path = "Windows/OKView/Technology/TechnologyView";
    public string Name = "TechnologyView";
    public string ScriptName = "TechnologyViewScript";
}

public class Struct_GeneralView
{
    public string Path = "Windows/OKView/General/GeneralView";
    public string Name = "GeneralView";
    public string ScriptName = "GeneralViewScript";
}

public class Struct_GeneralRecView
{
    public string Path = "Windows/OKView/GeneralRec/GeneralRecView";
    public string Name = "GeneralRecView";
    public string ScriptName = "GeneralRecViewScript";
}

public class Struct_TaskView
{
    public string Path = "Windows/OKView/Task/TaskView";
    public string Name = "TaskView";
    public string ScriptName = "TaskViewScript";
}

public class Struct_RecruiView
{
    public string Path = "Windows/OKView/Recrui/RecruiView";
    public string Name = "RecruiView";
    public string ScriptName = "RecruiViewScript";
}

public class Struct_BuildingUpView
{
    public string Path = "Windows/OKView/BuildingUp/BuildingUpView";
    public string Name = "BuildingUpView";
    public string ScriptName = "BuildingUpViewScript";
}


public class Struct_BuildingInfoView
{
    /// <summary>
    /// The Name "Info1" differs from the last Path segment "BuildingInfoView", and the script is
    /// "Info1Script".
    /// </summary>
    public string Path = "Windows/OKView/SceneItem/BuildingInfoView";
    public string Name = "Info1";
    public string ScriptName = "Info1Script";
}

public class Struct_ChatView
{
	public string Path = "Windows/OKView/Chat/ChatView";
	public string Name = "ChatView";
	public string ScriptName = "ChatViewScript";
}

public class Struct_FriendView
{
	/// <summary>
	/// Name and path use MyFriendView even though the class is Struct_FriendView.
	/// </summary>
	public string Path = "Windows/OKView/Friend/MyFriendView";
	public string Name = "MyFriendView";
	public string ScriptName = "MyFriendViewScript";
}

public class Struct_ShopView
{
    public string Path = "Windows/OKView/Shop/ShopView";
    public string Name = "ShopView";
    public string ScriptName = "ShopViewScript";
}

public class Struct_ArenaView
{
    public string Path = "Windows/OKView/Arena/ArenaView";
    public string Name = "ArenaView";
    public string ScriptName = "ArenaViewScript";
}

public class Struct_MyArmyView
{
    public string Path = "Windows/Interface/MyArmyView";
    public string Name = "MyArmyView";
    public string ScriptName = "MyArmyViewScript";
}

public class Struct_WarView
{
    public string Path = "Windows/OKView/War/WarView";
    public string Name = "WarView";
    public string ScriptName = "WarViewScript";
}

public class Struct_MainMenu
{
    public string Path = "Windows/OKView/MainView/MainMenu";
    public string Name = "MainMenu";
    public string ScriptName = "MainMenuViewScript";
}

public class Struct_BuildDialogBox
{
    /// <summary>
    /// This path begins with Windows/Main/OKView, unlike the other SceneItem entries under
    /// Windows/OKView/SceneItem.
    /// </summary>
    public string Path = "Windows/Main/OKView/SceneItem/BuildDialogBox";
    public string Name = "BuildDialogBox";
    public string ScriptName = "AT_Build_Box_Script";
}

public class Struct_AT_Option_View_0
{
    public string Path = "Windows/OKView/SceneItem/AT_Option_View_0";
    public string Name = "AT_Option_View_0";
    public string ScriptName = "AT_Option_Script";
}

public class Struct_AT_Production_View_0
{
    public string Path = "Windows/OKView/SceneItem/AT_Production_View_0";
    public string Name = "AT_Production_View_0";
    public string ScriptName = "AT_Production_Window_Script";
}

public class Struct_Warehouse_Item
{
    public string Path = "Windows/OKView/Warehouse/WarehouseItem";
    public string Name = "WarehouseItem";
    /// <summary>
    /// Name and ScriptName share the same string for this item.
    /// </summary>
    public string ScriptName = "WarehouseItem";
}

public class Struct_Warehouse_MenuItem
{
    /// <summary>
    /// The warehouse menu item lives under Windows/Main while the warehouse item lives under
    /// Windows/OKView.
    /// </summary>
    public string Path = "Windows/Main/Warehouse/WarehouseMenuItem";
    public string Name = "WarehouseMenuItem";
    public string ScriptName = "WarehouseMenuItem";
}

public class Struct_Mail_Item
{
    public string Path = "Windows/OKView/Mail/MailItem";
    public string Name = "MailItem";
    public string ScriptName = "MailItemScript";
}

public class Struct_Mail_ReportItem
{
    public string Path = "Windows/OKView/Mail/ReportItem";
    public string Name = "ReportItem";
    public string ScriptName = "ReportItemScript";
}

public class Struct_General_Info
{
    public string Path = "Windows/OKView/General/GeneralInfo";
    public string Name = "GeneralInfo";
    public string ScriptName = "GeneralInfoScript";
}

public class Struct_FBView
{
    public string Path = "Windows/Interface/FBView";
    public string Name = "FBView";
    public string ScriptName = "FBViewScript";
}

public class Struct_FB_CheckpointButton
{
    public string Path = "Windows/Main/FB/CheckpointButton";
    public string Name = "CheckpointButton";
    public string ScriptName = "CheckpointButton";
}

public class Struct_FB_IconButton
{
    public string Path = "Windows/Main/FB/IconCheckpoint";
    public string Name = "IconCheckpoint";
    public string ScriptName = "IconButtonScript";
}

public class Struct_FB_RaidersButton
{
    public string Path = "Windows/Main/FB/RaidersButton";
    public string Name = "RaidersButton";
    public string ScriptName = "RaidersButtonScript";
}

public class Struct_General_Confirm
{
    public string Path = "Windows/Main/General/GeneralConfirm";
    public string Name = "GeneralConfirm";
    public string ScriptName = "GeneralConfirmScript";
}
public class Struct_TipView
{
    /// <summary>
    /// Struct_TipView loads PackageTip, so Name and path use that word rather than TipView.
    /// </summary>
    public string Path = "Windows/OKView/Tip/PackageTip";
    public string Name = "PackageTip";
    public string ScriptName = "TipViewScript";
}

public class Struct_ChatInfo
{
	public string Path = "Windows/OKView/Chat/ChatInfoView";
	public string Name = "ChatInfoView";
	/// <summary>
	/// The chat info view uses PublicInfo2Script, a script name unrelated to its path.
	/// </summary>
	public string ScriptName = "PublicInfo2Script";
}

public class Struct_Scene_Talk
{
	/// <summary>
	/// Struct_Scene_Talk is the only entry under Windows/Scene.
	/// </summary>
	public string Path = "Windows/Scene/TalkPanel";
	public string Name = "TalkPanel";
	public string ScriptName = "TalkPanelScript";
}

public class Struct_TaskFinishView
{
	public string Path = "Windows/OKView/Task/TaskFinishView";
	public string Name = "TaskFinishView";
	public string ScriptName = "TaskFinishViewScript";
}

public class Struct_UpView
{
	public string Path = "Windows/OKView/LevelUp/UpView";
	public string Name = "UpView";
	public string ScriptName = "UpViewScript";
}
public class Struct_QuickenView
{
    public string Path = "Windows/OKView/SceneItem/QuickenView";
    public string Name = "QuickenView";
    public string ScriptName = "QuickenViewScript";
}

public class Struct_LotteryView
{
	public string Path = "Windows/Interface/LotteryView";
	public string Name = "LotteryView";
	public string ScriptName = "LotteryViewScript";
}

public class Struct_SettingVies
{
	/// <summary>
	/// The class is spelled Struct_SettingVies while its path, Name and ScriptName use SettingView.
	/// </summary>
	public string Path = "Windows/OKView/Setting/SettingView";
	public string Name = "SettingView";
	public string ScriptName = "SettingViewScript";
}

public class Struct_CompleteData
{
	/// <summary>
	/// Folder and asset share the name CompleteData; ScriptName points to CompleteDataScript.
	/// </summary>
	public string Path = "Windows/OKView/CompleteData/CompleteData";
	public string Name = "CompleteData";
	public string ScriptName = "CompleteDataScript";
}


public class Struct_MonarchInfoView
{
	public string Path = "Windows/OKView/MonarchInfo/MonarchInfoView";
	public string Name = "MonarchInfoView";
	public string ScriptName = "MonarchInfoViewScript";
}

public class Struct_BaGuaZhenView{
	/// <summary>
	/// The folder here is lower-case baguazhen and ScriptName starts lower-case, while the class
	/// and Name use BaGuaZhenView.
	/// </summary>
	public string Path = "Windows/OKView/baguazhen/BaGuaZhenView";
	public string Name = "BaGuaZhenView";
	public string ScriptName = "baguazhenViewScript";

}

public class Struct_DailyTaskView{
	/// <summary>
	/// The folder and Name are DailyTask, without the View suffix used in the class and ScriptName.
	/// </summary>
	public string Path = "Windows/OKView/DailyTask/DailyTask";
	public string Name = "DailyTask";
	public string ScriptName = "DailyTaskViewScript";
}
