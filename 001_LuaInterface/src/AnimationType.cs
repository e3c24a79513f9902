/// <summary>
/// Action type of a battle step (the second entry of each action); 0 is walking.
/// </summary>
public enum AnimationType
{
    AnimationAttack = 1,
    AnimationDead = 2,
    AnimationStand = 3,
    AnimationEffect = 4,
    AnimationEffectOver = 5,
    AnimationHeroSkill = 6,
}
