/// <summary>
/// List fill direction for PublicViewCreate's "direction" key; 0 fills rows downward.
/// </summary>
public enum Direction
{
    RIGHT2LEFT = 1,
}
