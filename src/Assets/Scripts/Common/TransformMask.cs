namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.Transform 的目标属性
    /// </summary>
    public enum TransformMask
    {
        Size
    }
}
