/*
 * Fires lava from a child particle effect on a random rhythm until its owner is about to be
 * destroyed. Start instantiates BirmStoneFire under this object, hooks OnPreviewDestroy of the
 * DamageBehaviour on this object or a parent, and starts a loop that raises OnReadyFired after
 * each random wait. Particles play only when OnPlayBirmFiredEvent is called, and then for FireTime
 * seconds. The destroy hook sets _isStop, halts every coroutine, stops the particles and raises
 * OnStopBirmFired.
 */
using System;
using System.Collections;
using Brivenex.AC.Helper;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Brivenex.AC.Behaviour.Boss.Father_Babel
{
    /// <summary>
    /// 巴别神父的眼睛：隔一段时间喷射岩浆火炉，神父死亡时停止
    /// </summary>
    public class FatherBabelEyeBehaviour : MonoBehaviour
    {
        public event EventHandler OnReadyFired;
        public event EventHandler OnStopBirmFired;

        public GameObject BirmStoneFire;
        public float MinWaitTime = 4f;
        public float MaxWaitTime = 8f;
        public float FireTime = 2f;

        private ParticleSystem _curPartSystem;
        private bool _isStop;

        void Start()
        {
            if (BirmStoneFire)
            {
                var instance = Instantiate(BirmStoneFire, transform.position, transform.rotation) as GameObject;
                instance.transform.SetParent(transform);
                _curPartSystem = instance.GetComponent<ParticleSystem>();
                // Stopped straight away so it emits only during PlayBirmFireCortoutine.
                _curPartSystem.Stop();
            }

            var damageBehaviour = GetComponentInParent<DamageBehaviour>();
            if (damageBehaviour != null)
            {
                damageBehaviour.OnPreviewDestroy += (s, t) =>
                {
                    _isStop = true;
                    // This also cuts a running PlayBirmFireCortoutine before its own Stop runs,
                    // which is why the particles are stopped explicitly next.
                    StopAllCoroutines();
                    if (_curPartSystem != null)
                    {
                        _curPartSystem.Stop();
                    }
                    if (OnStopBirmFired != null)
                    {
                        OnStopBirmFired(gameObject, System.EventArgs.Empty);
                    }
                };
            }

            StartCoroutine(ReadyFireCortoutine());
        }

        IEnumerator ReadyFireCortoutine()
        {
            while (!_isStop)
            {
                // The float range is inclusive, so the defaults give a wait anywhere from 4 to 8
                // seconds.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(Random.Range(MinWaitTime, MaxWaitTime)));
                if (OnReadyFired != null)
                {
                    OnReadyFired(gameObject, System.EventArgs.Empty);
                }
            }
        }

        public void OnPlayBirmFiredEvent()
        {
            // _isStop keeps a late call from restarting the particles after the destroy hook ran;
            // without a prefab nothing plays.
            if (!_isStop && _curPartSystem != null)
            {
                StartCoroutine(PlayBirmFireCortoutine());
            }
        }

        IEnumerator PlayBirmFireCortoutine()
        {
            _curPartSystem.Play();
            yield return StartCoroutine(UtilHelper.WaitForSeconds(FireTime));
            _curPartSystem.Stop();
        }
    }
}
