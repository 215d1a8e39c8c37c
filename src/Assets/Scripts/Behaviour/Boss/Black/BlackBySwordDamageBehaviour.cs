/*
 * Damages the Black boss whenever a DetectArea trigger stays in contact with this collider, at
 * most once every two seconds. OnTriggerStay sets _isBusy and starts the coroutine. The coroutine
 * raises OnBySwordHited, applies Attack damage to the BlackController's object, and clears _isBusy
 * after the wait.
 */
using UnityEngine;
using System.Collections;
using Brivenex.AC;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using System.Collections.Generic;
using Brivenex.AC.Data;
using System;

namespace Assets.Scripts.Behaviour.Boss.Black
{
    public class BlackBySwordDamageBehaviour : MonoBehaviour
    {
        public event EventHandler OnBySwordHited;

        public float Attack=8;

        /// <summary>
        /// Blocks the per-frame OnTriggerStay calls from starting overlapping hits.
        /// </summary>
        private bool _isBusy;

        private BlackController _blackController;

        void Start()
        {
            // Searches this object and its parents, so this component must sit under the boss.
            _blackController = GetComponentInParent<BlackController>();
        }
        void OnTriggerStay(Collider other)
        {
            if (other.tag.Equals("DetectArea")&&!_isBusy)
            {
               _isBusy=true;
               StartCoroutine(WaitForHitCortoutine());
            }
        }
        IEnumerator WaitForHitCortoutine()
        {
            OnBySwordHitedEvent();
            // The target is the boss itself, with a special damage type and zero vectors for every
            // vector argument.
            DamageData.ApplyDamage(_blackController.gameObject, null, Attack, new DamageTypeSpecial(), new Vector3(), new Vector3(), null,new Vector3());
        // The cooldown uses Unity scaled time, and _isBusy stays true for the full two seconds.
        yield return new WaitForSeconds(2);
        _isBusy=false;
        }
        private void OnBySwordHitedEvent()
        {
            if (OnBySwordHited != null)
            { 
            OnBySwordHited(gameObject, System.EventArgs.Empty); 
            }
        }
    }
}
