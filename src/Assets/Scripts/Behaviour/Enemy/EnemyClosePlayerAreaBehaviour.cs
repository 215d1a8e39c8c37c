using System;
using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// Enemy Close Player Area Trigger, If has a Collider2d and Player Comming. Trigger would be send.
    /// </summary>
    public class EnemyClosePlayerAreaBehaviour : MonoBehaviour
    {
       
        /// <summary>
        /// Is Support Stay Trigger Update. Maybe cause to Performace Problem.
        /// </summary>
        public bool IsSupportStayTrigger = true;

        /// <summary>
        /// Player up area event
        /// </summary>
        public event EventHandler OnClosePlayerAreaed;

        /// <summary>
        /// Player off the area event
        /// </summary>
        public event EventHandler OnAwayPlayerAreaed;
        

        /// <summary>
        /// Stay Player area event
        /// SupportStayTrigger must be setting.
        /// </summary>
        public event EventHandler OnStayPlayAreaed;

        /// <summary>
        /// Both the Player tag and layer 17 must match; any other collider is ignored.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if(!other.gameObject.CompareTag("Player") || other.gameObject.layer!=17)return;
            
            // Events fire only while a PlayerController exists and is visible. An exit while it is
            // hidden raises nothing, so listeners can see an enter with no matching away.
            var player = FindObjectOfType<PlayerController>();
            if (player != null && player.IsVisible)
            {
                OnClosePlayerAreaedEvent();
            }
        }

        /// <summary>
        /// Runs every physics step while the player stays inside and repeats the FindObjectOfType
        /// scene search each time, which is why it can be switched off.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (IsSupportStayTrigger)
            {
                if (!other.gameObject.CompareTag("Player") || other.gameObject.layer != 17) return;

                var player = FindObjectOfType<PlayerController>();
                if (player != null && player.IsVisible)
                {
                    OnStayPlayAreaedEvent();
                }
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.gameObject.CompareTag("Player") || other.gameObject.layer != 17) return;
            
            var player = FindObjectOfType<PlayerController>();
            if (player != null && player.IsVisible)
            {
                OnAwayPlayerAreaedEvent();
            }
        }

        private void OnClosePlayerAreaedEvent()
        {
            if (OnClosePlayerAreaed != null)
            {
                // The sender is the GameObject, not this component.
                OnClosePlayerAreaed(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnStayPlayAreaedEvent()
        {
            if (OnStayPlayAreaed != null)
            {
                OnStayPlayAreaed(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnAwayPlayerAreaedEvent()
        {
            if (OnAwayPlayerAreaed != null)
            {
                OnAwayPlayerAreaed(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
