/// <summary>
/// Way the guide arrow points.
/// </summary>
public enum GuideDirection
{
    Up = 0,
    Down,
    Left,
    Right,
}
