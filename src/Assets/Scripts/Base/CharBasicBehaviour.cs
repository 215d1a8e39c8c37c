using Brivenex.AC.Common;

namespace Brivenex.AC.Base
{
    /// <summary>
    /// 角色基础行为，按行为类型注册到加成管理器
    /// </summary>
    public abstract class CharBasicBehaviour : PropertyReceiver
    {
        /// <summary>
        /// 行为类型
        /// </summary>
        public abstract BasicBehaviourType BehaviourType { get; }
    }
}
