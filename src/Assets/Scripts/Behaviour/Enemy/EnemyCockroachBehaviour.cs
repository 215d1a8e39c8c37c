/*
 * Makes the enemy vanish temporarily when it is nearly dead, then return at full health. On
 * OnNearDeaded it stops movement and raises OnTargetDisappeared, whose Start-attached handler
 * turns off every collider and hides a sprite object. After DisappearTime it raises
 * OnTargetAppeared to restore them, refills health, waits one more second and resumes movement
 * before raising OnReturnIdleed. Outside listeners on these three events are notified at the same
 * points in that sequence.
 */
using Brivenex.AC;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Enemy
{
    /// <summary>
    /// 普通蟑螂. 濒死时消失, 一段时间后重新出现并回满血.
    /// </summary>
    public class EnemyCockroachBehaviour : MonoBehaviour
    {
        private EnemyDamageBehaviour _damageBehaviour;
        private CharBasicController _charBasicController;
        private IMoveService _iMoveService;

        public float DisappearTime = 5;

        public event EventHandler OnTargetDisappeared;

        public event EventHandler OnTargetAppeared;

        public event EventHandler OnReturnIdleed;

        /// <summary>
        /// Collected once in Start, so colliders added to the object later are not toggled.
        /// </summary>
        private Collider[] _colliderSet;

        private SpriteRenderer _shadowSpriteRenderer;

        private void Start()
        {
            _charBasicController = GetComponent<CharBasicController>();
            _iMoveService = _charBasicController.ServiceLocator.GetInstance<IMoveService>();
            _colliderSet = GetComponents<Collider>();
            // GetComponentInChildren also searches this object itself. The first SpriteRenderer
            // found, here or in a child, is the one whose GameObject gets hidden and shown.
            _shadowSpriteRenderer = GetComponentInChildren<SpriteRenderer>();
            _damageBehaviour = GetComponent<EnemyDamageBehaviour>();

            // Each OnNearDeaded report starts one full hide-and-return sequence.
            _damageBehaviour.OnNearDeaded += (s,t)=>
            {
                StartCoroutine(OperationCortoutine());
            };

            OnTargetDisappeared += (s, t) =>
            {
                foreach (var colldier in _colliderSet)
                {
                    colldier.enabled = false;
                }
                if (_shadowSpriteRenderer != null)
                {
                    _shadowSpriteRenderer.gameObject.SetActive(false);
                }
            };

            OnTargetAppeared += (s, t) =>
            {
                foreach (var colldier in _colliderSet)
                {
                    colldier.enabled = true;
                }
                if (_shadowSpriteRenderer != null)
                {
                    _shadowSpriteRenderer.gameObject.SetActive(true);
                }
            };
        }

        private IEnumerator OperationCortoutine()
        {
            // Movement stays off while hidden and for the one-second pause after reappearing.
            _iMoveService.CanRun = false;

            OnTargetDisappearedEvent();

            yield return StartCoroutine(UtilHelper.WaitForSeconds(DisappearTime));

            OnTargetAppearedEvent();
            // Health is refilled in the same frame that the colliders come back on.
            _damageBehaviour.CurrentHealth = _damageBehaviour.MaxHealth;

            yield return StartCoroutine(UtilHelper.WaitForSeconds(1f));

            _iMoveService.CanRun = true;

            OnReturnIdleedEvent();
        }

        private void OnTargetDisappearedEvent()
        {
            if (OnTargetDisappeared != null)
            {
                OnTargetDisappeared(gameObject, EventArgs.Empty);
            }
        }

        private void OnTargetAppearedEvent()
        {
            if (OnTargetAppeared != null)
            {
                OnTargetAppeared(gameObject, EventArgs.Empty);
            }
        }

        private void OnReturnIdleedEvent()
        {
            if (OnReturnIdleed != null)
            {
                OnReturnIdleed(gameObject, EventArgs.Empty);
            }
        }
    }
}
