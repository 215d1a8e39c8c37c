namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.KeyProps 的目标属性
    /// </summary>
    public enum KeyMask
    {
        GoldKey,
        SilverKey,
        SupportPickLock
    }
}
