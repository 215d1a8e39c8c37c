/*
 * Implements a short-lived explosion hit volume. Start scales every CapsuleCollider on the object
 * by ExplosionRange and starts a coroutine. After 0.1 s the coroutine disables those colliders and
 * schedules the object's destruction after DestroyTime. Within that window, OnTriggerEnter deals
 * Attack as explosion damage, with statuses built from AttachStatus, to any collider that has a
 * DamageBehaviour. A rigidbody object carrying SupportBombDestroyBehaviour is instead destroyed,
 * and its event is raised.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.NewStatus;
using UnityEngine;

namespace Brivenex.AC
{
    public class ExplosionBehaviour : MonoBehaviour
    {
        /// <summary>
        /// This holds every CapsuleCollider on the object; the loops below name them boxCollider.
        /// </summary>
        private CapsuleCollider[] _collider;
        private List<StatusBase> _statusDatas;
        public float ExplosionRange = 1f;
        public float Attack = 8f;

        public bool IsExplosionDamageSelf = false;

        public List<StatusType> AttachStatus = new List<StatusType>();

        /// <summary>
        /// 爆炸摧毁时间
        /// </summary>
        public float DestroyTime = 0.8f;

        // Use this for initialization
        void Start()
        {
            _collider = GetComponents<CapsuleCollider>();

            foreach (var boxCollider in _collider)
            {
                // Example: a radius of 0.5 with ExplosionRange 3 becomes 1.5. Start runs once, so
                // the scaling is not compounded.
                boxCollider.radius *= ExplosionRange;
            }

            StartCoroutine(_bombCoroutine());
        }

        void OnTriggerEnter(Collider other)
        {
            // With this flag set, objects tagged Boss or Enemy are skipped entirely, neither
            // damaged nor checked for bomb destruction.
            if (IsExplosionDamageSelf)
            {
                if (other.gameObject.CompareTag("Boss") || other.gameObject.CompareTag("Enemy"))
                {
                    return;
                }
            }
            var damageBehaviour = other.GetComponent<DamageBehaviour>();

            if (damageBehaviour != null)
            {
                // The status list is built lazily and cached. It is rebuilt when its size differs
                // from the number of distinct AttachStatus entries; for example, AttachStatus {A,
                // A, B} yields two statuses.
                if (_statusDatas == null ||
                    _statusDatas.Count != AttachStatus.Distinct().Count())
                {
                    _statusDatas = (from statusEnumType in AttachStatus.Distinct()
                                    select StatusHelper.GetStatusData(statusEnumType))
                        .ToList();
                }
                var status = _statusDatas;
                DamageData.ApplyDamage(other.gameObject, null, Attack, new DamageTypeExplode(), default(Vector3),
                                       default(Vector3), status);
            }
            else if (other.attachedRigidbody && other.attachedRigidbody.gameObject.GetComponent<SupportBombDestroyBehaviour>() != null)
            {
                // The object is destroyed with a 0.2 s delay, so it and its component are still
                // alive when the event is raised on the next line.
                Destroy(other.attachedRigidbody.gameObject, 0.2f);
                other.attachedRigidbody.gameObject.GetComponent<SupportBombDestroyBehaviour>().OnSupportBombDestroyedEvent();
            }
        }


        IEnumerator _bombCoroutine()
        {
            // This short wait is the only window in which the enlarged colliders can register
            // hits.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(0.1f));

            foreach (var boxCollider in _collider)
            {
                boxCollider.enabled = false;
            }

            // The colliders are already off, so nothing is hit during the remaining DestroyTime.
            Destroy(gameObject, DestroyTime);
        }
    }
}
