/*
 * On death, runs the base enemy removal, then respawns a friendly poison fly. After _delayTime
 * seconds, "FriendlyPoisionFly" is loaded at the player's position. The coroutine runs on the
 * PlayerController, which keeps it alive after this object is destroyed.
 */
using System.Collections;
using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// 宝秀丽 - 中毒小飞虫，延迟生成
    /// </summary>
    public class FriendlyPoisionFlyDamageBehaviour : EnemyDamageBehaviour
    {
        [SerializeField]
        int _delayTime = 3;

        protected override bool Destroy()
        {
            base.Destroy();

            PlayerController ctrl = FindObjectOfType<PlayerController>();
            if (ctrl != null)
            {
                ctrl.StartCoroutine(DelayInstantiate());
            }
            return true;
        }

        private IEnumerator DelayInstantiate()
        {
            yield return new WaitForSeconds(_delayTime);
            // The player is looked up again because it may be gone after the wait.
            PlayerController ctrl = FindObjectOfType<PlayerController>();
            if (ctrl != null)
            {
                ctrl.StartCoroutine(Foundation.BaseLoader.Instance.Load("FriendlyPoisionFly", ctrl.transform.position));
            }
        }
    }
}
