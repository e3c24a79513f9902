/// <summary>
/// Kind of card attached to a chat message ("infos" "type"): 0 item, 2 hero.
/// </summary>
public enum ChatShowType
{
    ShowType_Item = 0,
    ShowType_Equip = 1,
    ShowType_Hero = 2,
}
