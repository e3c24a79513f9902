/// <summary>
/// Two orientations: UC_PORTRAIT is 0, the default value, and UC_LANDSCAPE is 1.
/// </summary>
internal enum UCOrientation
{
    // Fields
    UC_LANDSCAPE = 1,
    UC_PORTRAIT = 0
}
