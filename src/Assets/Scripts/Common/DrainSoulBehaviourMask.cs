/*
 * Three members, MaxSoul, CurrentSoul and FullyRecovery, numbered 0, 1 and 2.
 */
namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.DrainSoul 的目标属性
    /// </summary>
    public enum DrainSoulBehaviourMask
    {
        MaxSoul,
        CurrentSoul,
        FullyRecovery
    }
}
