/// <summary>
/// Main menu buttons. The bottom menu's items (MainData.itemList order) come first.
/// </summary>
public enum MainMenuButtonType
{
    Build = 0,
    FB,
    War,
    Arena,
    Friend,
    Bag,
    Setup,
    Trade,
    Mail,
    Task,
    Chat,
    Battle,
    Shop,
    General,
    Rank,
    CompleData,
    Mine,
    GainAll,
    Activity,
}
