/*
 * Holds one link to another instance, so instances form a chain.
 */
using UnityEngine;

namespace Brivenex.AC.AI
{
    /// <summary>
    /// 虫洞复合体冲撞的路径点，碰到后换成下一个目标
    /// </summary>
    public class ChangeRushTarget : MonoBehaviour
    {
        public ChangeRushTarget NextTarget;
    }
}
