/*
 * Turret that spouts lava in one fixed direction on a steady rhythm. Start instantiates
 * BirmStoneFire as a child, turns it toward BirmCurDir, places it at Offset and stops it. A loop
 * then raises OnReadyFired every WaitForFireTime seconds while enabled. Particles play only
 * through OnPlayBirmFiredEvent, and then for FireTime seconds.
 */
using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Other
{
    /// <summary>
    /// 机关炮台：隔一段时间朝一个方向喷射岩浆火炉
    /// </summary>
    public class OrgansBrimStoneFireBehaviour : MonoBehaviour
    {
        public event EventHandler OnReadyFired;

        public GameObject BirmStoneFire;
        public DirectionType BirmCurDir = DirectionType.Left;
        public Vector3 Offset;
        public float WaitForFireTime = 3f;
        public float FireTime = 2f;

        private ParticleSystem _curPartSystem;

        void Start()
        {
            if (BirmStoneFire)
            {
                var instance = Instantiate(BirmStoneFire, transform.position, Quaternion.identity) as GameObject;
                instance.transform.SetParent(transform);
                _curPartSystem = instance.GetComponent<ParticleSystem>();
                var tempDir = ConverterHelper.DirToVector3(BirmCurDir) * 90;
                // The scaled vector's x becomes yaw and its negated y becomes pitch, so a vector
                // of (0, 1, 0) gives Euler(-90, 0, 0).
                _curPartSystem.transform.rotation = Quaternion.Euler(new Vector3(-tempDir.y, tempDir.x, 0f));
                // Set after parenting, so Offset is relative to the turret.
                _curPartSystem.transform.localPosition = Offset;
                _curPartSystem.Stop();
            }
            StartCoroutine(ReadyFireCortoutine());
        }

        IEnumerator ReadyFireCortoutine()
        {
            // enabled is checked only between waits, so one more OnReadyFired can follow a
            // disable.
            while (enabled)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds(WaitForFireTime));
                if (OnReadyFired != null)
                {
                    OnReadyFired(gameObject, EventArgs.Empty);
                }
            }
        }

        public void OnPlayBirmFiredEvent()
        {
            if (_curPartSystem != null)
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
