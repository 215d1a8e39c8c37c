/*
 * Eight members numbered 0 to 7, CanRun first and BulletTime last.
 */
namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.RangeCombat 的目标属性
    /// </summary>
    public enum RangeCombatMask
    {
        CanRun,
        Attack,
        FiringCoolingTime,
        BulletSpeed,
        BulletNum,
        BulletScale,
        InvertAim,
        BulletTime
    }
}
