using Brivenex.AC.Common;
using Brivenex.AC.Interface.Foundation;
using UnityEngine;

namespace Brivenex.AC.Interface
{
    /// <summary>
    /// 触发器服务接口
    /// </summary>
    public interface ITriggerService : IServiceBase
    {
        /// <summary>
        /// 进入
        /// </summary>
        /// <param name="other">碰撞体</param>
        void OnTriggerEnter(Collider other);
        /// <summary>
        /// 碰撞
        /// </summary>
        /// <param name="other">碰撞体</param>
        void OnTriggerStay(Collider other);
    }

}
