/*
 * A one-shot gate that pauses the timer when the player enters, loads the next level and moves the
 * player to the origin.
 */
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Controller;
using Brivenex.AC.Manager;
using Brivenex.AC.Foundation;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Gate
{
    public class BossWarningPortalGateBehaviour : MonoBehaviour
    {

		// Use this for initialization
		private void Start()
		{
		}

        private void OnTriggerEnter(Collider other)
        {
            // The entering collider must be tagged Player, be on layer 17 and have a parent.
            if (!other.gameObject.tag.Equals("Player") || other.gameObject.layer != 17 || other.transform.parent==null)
            {
                return;
            }

            // Trigger messages still reach a disabled component, so enabled serves as the one-shot
            // flag.
            if (enabled==false)
            {
                return;
            }
            enabled = false;
            Timer.Instance.Pause();
            SceneManager.Instance.LoadNextLevel();
            PlayerController player = FindObjectOfType<PlayerController>();
            if (player != null)
            {
                player.transform.position = new Vector3(0, 0, 0);
            }
		}
    }
}
