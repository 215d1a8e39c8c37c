using Brivenex.AC.Model;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 无敌模式服务接口
    /// </summary>
    public interface IGodModeService : ICoroutineService
    {
        /// <summary>
        /// 当前无敌时间
        /// </summary>
        float CurrentGodModeTime { get; }
        /// <summary>
        /// 是否无敌模式
        /// </summary>
        bool IsGodMode { get; }
        /// <summary>
        /// 无敌模式数据
        /// </summary>
        GodModeModel Data { get; }
        /// <summary>
        /// 发起无敌模式
        /// </summary>
        void RaiseGodMode();
    }
}
