/// <summary>
/// Item owners; the value is the item id's category digit (itemid / 10000000): 1 hero equipment,
/// 2 soldier equipment, as IconHelper reads it.
/// </summary>
public class HeroHelper
{
    public enum OwerItemType
    {
        IT_Hero = 1,
        IT_Soldier = 2,
    }
}
