namespace Brivenex.AC.Common
{
    /// <summary>
    /// BasicBehaviourType.Move 的目标属性
    /// </summary>
    public enum MoveMask
    {
        CanRun,
        MoveSpeed,
        InvertMove,
        RandomMove
    }
}
