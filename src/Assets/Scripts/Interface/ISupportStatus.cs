using Brivenex.AC.NewStatus;
using System.Collections.Generic;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 支持状态接口
    /// </summary>
    public interface ISupportStatus
    {
        /// <summary>
        /// 状态数据
        /// </summary>
        List<StatusBase> StatusDatas { get; }
        /// <summary>
        /// 添加状态
        /// </summary>
        /// <param name="data"></param>
        void AddStatus(StatusBase data);
        /// <summary>
        /// 移除状态
        /// </summary>
        /// <param name="data"></param>
        void RemoveStatus(StatusBase data);
    }
}
