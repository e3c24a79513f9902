/// <summary>
/// Side a battle sprite belongs to.
/// </summary>
public enum OwnType
{
    Mine = 0,
    Eremy = 1,
}
