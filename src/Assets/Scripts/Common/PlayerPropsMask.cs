/*
 * Four members numbered 0 to 3, MoneyScale first and Bomb last.
 */
namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.EquipProps 的目标属性
    /// </summary>
    public enum PlayerPropsMask
    {
        MoneyScale,
        CanUsedActiveProps,
        Money,
        Bomb
    }
}
