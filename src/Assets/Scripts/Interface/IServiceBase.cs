using UnityEngine;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 服务基类接口
    /// </summary>
    public interface IServiceBase
    {
        /// <summary>
        /// 是否可运行
        /// </summary>
        bool CanRun { get; set; }
    }
	
}
