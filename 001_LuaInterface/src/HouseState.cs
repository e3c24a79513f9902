/// <summary>
/// houseInfo.status of a building that holds a prisoner: 9 when a prisoner goes in (as
/// SceneGameController sets it); as Manors reads it, 11 for the prisoner's own master's prison
/// and 10 for a prison seen in another lord's city. A prison whose prisoner works keeps the job
/// status 3 (as SlaveWorkViewScript sets it).
/// </summary>
public enum HouseState
{
    Normal = 0,
    Conquered = 9,
    Prison = 10,
    Operating = 11,
}
