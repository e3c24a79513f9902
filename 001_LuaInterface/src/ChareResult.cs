/// <summary>
/// Result code of a 91 SDK charge.
/// </summary>
public enum ChareResult
{
}
