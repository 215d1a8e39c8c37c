/*
 * A boss portal variant whose trigger has no next-level branch. On the player's first entry it
 * either drops props and loads the boss warning screen, when the prophet is unlocked, or resets
 * the scene manager and loads the EndingCG scene. Either way it then destroys itself.
 */
using Brivenex.AC.EventArgs;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;


namespace Brivenex.AC.Behaviour.Gate
{
    public class BishopPortalBehaviour : BossPortalBehaviour
    {
        private const string _prophetSceneName = "Prophet";
        private const string _lieSceneName = "EndingCG";
        private bool bEnterTigger;

        private void OnTriggerEnter(Collider other)
        {
            if (!other.gameObject.CompareTag("Player") || other.gameObject.layer != 17)
            {
                return;
            }
            
            // Unity still sends trigger messages to a disabled component, so bEnterTigger is what
            // stops a second entry.
            enabled = false;

            if (bEnterTigger)
                return; 

            bEnterTigger = true;

            if (GameInfo.Instance.IsProphetUnlocked())
            {
                BossDropProps();

                SceneManager.Instance.bCustomBossWarning = true;
                SceneManager.Instance.LoadScreen("BossUIWarningLoading", "Transitions/SMFadeTransition");

            }
            else
            {
                SceneManager.Instance.Reset();
                SceneManager.Instance.LoadScreen(_lieSceneName, "Transitions/SMFadeTransition");
            }

            Destroy(gameObject);
        }
    }
}
