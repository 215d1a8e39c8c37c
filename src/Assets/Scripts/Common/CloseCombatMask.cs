namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.CloseCombat 的目标属性
    /// </summary>
    public enum CloseCombatMask
    {
        Attack
    }
}
