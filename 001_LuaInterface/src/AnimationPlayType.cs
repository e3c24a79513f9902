/// <summary>
/// Where a battle sprite is playing; 0 (the default) is off the battlefield.
/// </summary>
public enum AnimationPlayType
{
    OnTheBattle = 1,
}
