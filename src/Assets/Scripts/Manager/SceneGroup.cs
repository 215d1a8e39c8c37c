namespace Brivenex.AC.Manager
{
    /// <summary>
    /// 关卡组
    /// </summary>
    public enum SceneGroup
    {
        home = -1,
        Garden = 0
    }
}
