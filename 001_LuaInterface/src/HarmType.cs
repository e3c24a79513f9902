/// <summary>
/// Kind of a skill hit (fourth entry of a hit); 1 is a critical hit.
/// </summary>
public enum HarmType
{
    Critical = 1,
}
