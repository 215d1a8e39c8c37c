namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 移动执行服务接口，把输入或寻路结果交给移动服务
    /// </summary>
    public interface IMoveExcuteService : ICoroutineService
    {
    }
}
