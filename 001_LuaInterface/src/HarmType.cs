/// <summary>
/// Kind of a skill hit (fourth entry of a hit); 1 is a critical hit.
/// </summary>
public enum HarmType
{
    Normal = 0,
    Critical = 1,
}
