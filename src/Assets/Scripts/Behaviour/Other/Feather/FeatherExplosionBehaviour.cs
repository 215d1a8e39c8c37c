/*
 * Short-lived explosion trigger. Start scales every capsule trigger radius by ExplosionRange, then
 * starts a coroutine that turns those triggers off after a 0.1 second wait and destroys the object
 * 0.8 seconds later. While the triggers are on, OnTriggerEnter handles two cases. A collider with
 * a DamageBehaviour takes Attack explode damage carrying the statuses built from AttachStatus. A
 * rigidbody-backed object with BubbleFreeFromHarm is popped instead: an optional BubbleBomb effect
 * spawns, and the explosion object goes 0.1 seconds later.
 */
using Assets.Scripts.Behaviour.Other.Bubbles;
using Brivenex.AC;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.NewStatus;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Other.Feather
{
    internal class FeatherExplosionBehaviour : MonoBehaviour
    {
        private CapsuleCollider[] _collider;

        public float ExplosionRange = 1;

        public float Attack = 8f;

        /// <summary>
        /// Duplicate entries are ignored when status data is built.
        /// </summary>
        public List<StatusType> AttachStatus = new List<StatusType>();

        private List<StatusBase> _statusDatas;

        private BubbleFreeFromHarm BubbleFreeFromHarm;

        public GameObject BubbleBomb;

        // Use this for initialization
        private void Start()
        {
            _collider = GetComponents<CapsuleCollider>();

            foreach (var item in _collider)
            {
                // Each radius is multiplied, so ExplosionRange 2 doubles the authored radius;
                // Start runs once, so the scaling does not compound.
                item.radius *= ExplosionRange;
            }

            StartCoroutine(_bombCoroutine());
        }

        private void OnTriggerEnter(Collider other)
        {
            var damage = other.GetComponent<DamageBehaviour>();

            if (damage != null)
            {
                // The cache is rebuilt only when its size differs from the number of distinct
                // types; for example, {A, A, B} gives 2, and a change that keeps that count does
                // not rebuild it.
                if (_statusDatas == null || _statusDatas.Count != AttachStatus.Distinct().Count())
                {
                    // One status per distinct type, each created with all three numeric arguments
                    // set to 0.
                    _statusDatas = AttachStatus.Distinct()
                        .Select(statusEnumType => StatusHelper.GetStatusData(statusEnumType, 0, 0, 0))
                        .ToList();
                }

                var statusDatas = _statusDatas;

                // No source object is passed, and both vectors are zero.
                DamageData.ApplyDamage(other.gameObject, null, Attack, new DamageTypeExplode(),
                    new Vector3(), new Vector3(), statusDatas);
            }

            else if (other.attachedRigidbody && other.gameObject.GetComponent<BubbleFreeFromHarm>() != null)
            {
                if (BubbleBomb)
                {
                    GameObject bombEffect = Instantiate(BubbleBomb, other.transform.position, Quaternion.identity) as GameObject;
                    Destroy(bombEffect, 0.49f);
                }

                // The bubble outlives the effect, which is removed at 0.49 seconds, and goes at
                // one second.
                Destroy(other.gameObject, 1f);

                Destroy(gameObject, 0.1f);
            }
        }

        private IEnumerator _bombCoroutine()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(0.1f));

            foreach (var boxCollider in _collider)
            {
                // Turning the triggers off ends both damage and bubble hits while the object
                // lingers for its last 0.8 seconds.
                boxCollider.enabled = false;
            }
            Destroy(gameObject, 0.8f);
        }
    }
}
