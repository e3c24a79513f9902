/// <summary>
/// Where an item is used; the number is text itemid * 10 + 3 of the language table.
/// </summary>
public enum ItemUseObject
{
    NULL = 0,
    PackageUse = 1,
}
