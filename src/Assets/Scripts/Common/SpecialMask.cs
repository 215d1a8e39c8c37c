/*
 * Members run from 0 to 15, ScapeGoatDoll to ReSave; LichKing alone is pinned at 128, so members
 * added before it leave its value unchanged.
 */
namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.Special 的目标属性，128 以上的效果可以撤销
    /// </summary>
    public enum SpecialMask
    {
        ScapeGoatDoll,
        BombBounce,
        DoubleGold,
        DoubleBomb,
        RandomBasicProps,
        CircleCannon,
        Spirit,
        CandiedHaws,
        FlyingTree,
        FriedlyBoom,
        LeviathansEye,
        Daimon,
        Poison,
        BlueSoul,
        RedSoul,
        ReSave,
        LichKing = 128
    }
}
