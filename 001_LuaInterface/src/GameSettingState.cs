/// <summary>
/// State of a game setting.
/// </summary>
public enum GameSettingState
{
}
