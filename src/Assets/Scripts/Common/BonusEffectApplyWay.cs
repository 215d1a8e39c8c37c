/*
 * Four members, Add to Divide, numbered 0 to 3 in order.
 */
namespace Brivenex.AC.Common
{
    /// <summary>
    /// 道具效果的运算方式（BonusEffectData.ApplyWay）
    /// </summary>
    public enum BonusEffectApplyWay
    {
        Add,
        Multiply,
        Subtract,
        Divide
    }
}
