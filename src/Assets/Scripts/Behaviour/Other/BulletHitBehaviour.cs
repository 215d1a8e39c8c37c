/*
 * Counts a crocodile hit whenever a collider on layer 24 enters this object's trigger, adding to
 * GameInfo's count and firing the DecorationHit audio event at the world origin.
 */
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    /// <summary>
    /// 击中子弹的鳄鱼时计数行为
    /// </summary>
    public class BulletHitBehaviour : MonoBehaviour
    {
        /// <summary>
        /// 子弹碰撞后触发
        /// </summary>
        /// <param name="other"></param>
        void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer != 24)
            {
                return;
            }
            GameInfo.Instance.AddAttackCrocodileCount();
            DarkTonic.MasterAudio.MasterAudio.FireCustomEvent("DecorationHit", Vector3.zero);
        }
    }
}
