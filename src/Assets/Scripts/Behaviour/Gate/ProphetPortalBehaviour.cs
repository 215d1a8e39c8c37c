/*
 * Sends the player on when their collider enters the portal trigger, with a fade transition. A
 * GameInfo unlock flag picks the scene: if it is set, boss props drop and Father_Rednaxela loads;
 * if not, SceneManager is reset and EndingCG loads.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Gate
{
    /// <summary>
    /// 传送BOSS 的传送门，脚本挂在传送门上
    /// </summary>
    public class ProphetPortalBehaviour : BossPortalBehaviour
    {
        private const string _father_RednaxelaSceneName = "Father_Rednaxela"; //列奈莎父亲 = 模仿神父     
        private const string _lieSceneName = "EndingCG";

        void OnTriggerEnter(Collider other)
        {
            // Both tests must pass, so an object tagged Player on any layer other than 17 is
            // ignored.
            if (!other.gameObject.CompareTag("Player") || other.gameObject.layer != 17)
            {
                return;
            }
            enabled = false;
            if (GameInfo.Instance.bUnlockLieNaShi)
            {
                BossDropProps();
                SceneManager.Instance.LoadScreen(_father_RednaxelaSceneName, "Transitions/SMFadeTransition");
            }
            else
            {
                SceneManager.Instance.Reset();
                SceneManager.Instance.LoadScreen(_lieSceneName, "Transitions/SMFadeTransition");
            }
        }
    }
}
