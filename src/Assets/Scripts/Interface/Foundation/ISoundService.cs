namespace Brivenex.AC.Interface.Foundation
{
    /// <summary>
    /// 角色音效服务接口
    /// </summary>
    public interface ISoundService
    {
    }
}
