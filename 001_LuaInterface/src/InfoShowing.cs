/// <summary>
/// Kind of card put into a chat message ("type"); matches ChatShowType.
/// </summary>
public enum InfoShowing
{
    Item = 0,
    Hero = 2,
}
