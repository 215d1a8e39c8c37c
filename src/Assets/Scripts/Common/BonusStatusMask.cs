/*
 * Members count up from 0 to Fire at 7; Chaos is pinned at 9, skipping 8, so Separate ends at 13.
 */
namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.Status 的目标属性：免疫的状态，值与 StatusType 相同
    /// </summary>
    public enum BonusStatusMask
    {
        ShiHua,
        Poison,
        Fly,
        Silence,
        Regenerate,
        ComeBackToLife,
        Sleep,
        Fire,
        Chaos = 9,
        Fear,
        Slow,
        God,
        Separate
    }
}
