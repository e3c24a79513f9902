/// <summary>
/// houseInfo.status of a building that holds a prisoner: 9 when a prisoner goes in (as
/// SceneGameController sets it), 3 while the prisoner works (as SlaveWorkViewScript sets it).
/// </summary>
public enum HouseState
{
    Normal = 0,
    Operating = 3,
    Conquered = 9,
    Prison = 10,
}
