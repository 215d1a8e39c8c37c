/*
 * Waits for the boss's DamageBehaviour to report destruction, then after DelayTime seconds resets
 * SceneManager and loads the Credit scene with a fade transition.
 */
using System.Collections;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Foundation;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    public class PlayCreditBehaviour : MonoBehaviour
    {
        public float DelayTime = 5.0f;

        private void Start()
        {
            // A BossController with a DamageBehaviour must exist when Start runs.
            FindObjectOfType<BossController>().gameObject.GetComponent<DamageBehaviour>().OnDestroyed +=
                PlayCreditBehaviour_OnDestroyed;
        }

        private void PlayCreditBehaviour_OnDestroyed(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            StartCoroutine(DelayLoadCredit());
        }

        private IEnumerator DelayLoadCredit()
        {
            // The wait is started through BrivenexCoroutine, not this component's StartCoroutine.
            yield return BrivenexCoroutine.StartIE(UtilHelper.WaitForSeconds(DelayTime));

            SceneManager.Instance.Reset();

            SceneManager.Instance.LoadScreen("Credit", "Transitions/SMFadeTransition");
        }
    }
}
