/*
 * Seven members numbered 0 to 6 in declaration order, from MaxHealth to FullyRecovery.
 */
namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.Damage 的目标属性（BonusEffectData.TargetProperty）
    /// </summary>
    public enum DamageBehaviourMask
    {
        MaxHealth,
        CurrentHealth,
        Defense,
        CanDamage,
        IsInCling,
        CurrentLifeUp,
        FullyRecovery
    }
}
