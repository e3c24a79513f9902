/// <summary>
/// Building types as the server's housetype ids (houseid = housetype * 100 + level). The hundreds
/// digit is the group: 1 city, 2 resources, 3 storage and prison, 4 troops, 5 research, 6 decor.
/// Prefab names use the CamelCase names; the UPPER_CASE names are other names for some of them.
/// </summary>
public enum BuildingType
{
    MainCity = 100,
    SKY_CASTLE = 100,
    GeneralCamp = 110,
    Tavern = 120,
    Bagua = 130,
    Goldmine = 200,
    GOLD_FACTORY = 200,
    Mill = 210,
    FOOD_FACTORY = 210,
    Warehouse = 300,
    PRISON = 310,
    PeopleHouse = 320,
    Barrack = 400,
    BARRAK = 400,
    Shoot = 410,
    Logistics = 420,
    Cavalry = 430,
    Godmachine = 440,
    Immortals = 450,
    Archer = 500,
    Counselor = 510,
    Escort = 520,
    TOWER = 700,
    PASSIVE_DEFENCE = 710,
    POT = 720,
    WORKSHOP = 730,
    SMELTER = 740,
}
