/// <summary>
/// Gain button icons; the value indexes GameBaseConfig.Scene_GainIcon.
/// </summary>
public enum GainIconType
{
    Gold = 0,
    Food = 1,
    Upgrade = 2,
    SlaveWork = 4,
}
