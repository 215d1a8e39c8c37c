/*
 * A pooled projectile. Overlapping the Player, a PlayerBullet or an Obstacle damages the player if
 * hit, spawns DestoryPrefab and destroys the projectile 0.1 s later. Separately, each OnEnable
 * starts a timer coroutine. Once ReleaseTime has elapsed, it spawns the same effect, waits
 * DelayDestroyTime and returns the object to BulletObjectPool. OnDisable stops that coroutine, so
 * each enable from the pool starts a fresh count.
 */
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Damage
{
    public class HomingMissileDamageBehaviour : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        float _attack = 2f;

        [ExposeProperty]
        public float Attack
        {
            get { return _attack; }
            set { _attack = value; }
        }

        /// <summary>
        /// 子弹自动回收时间
        /// </summary>
        public float ReleaseTime = 2f;

        public GameObject DestoryPrefab;

        /// <summary>
        /// OnTriggerStay fires on every physics step while overlapping. This flag limits the hit
        /// handling to one time.
        /// </summary>
        private bool _isDestory = false;

        public float DelayDestroyTime = 0.3f;

		void OnTriggerStay(Collider other)
        {
            // Enemy and Boss are checked first, so overlaps with them never trigger the hit.
            if (other.tag.Equals("Enemy") || other.tag.Equals("Boss"))
            {
                return;
            }
            if (other.tag.Equals("Player") || other.tag.Equals("PlayerBullet") || other.tag.Equals("Obstacle"))
            {
                if (!_isDestory)
                {
                    if (other.tag.Equals("Player"))
                    {
                        DamageData.ApplyDamage(other.gameObject, null, Attack, new DamageTypeHurt(), Vector3.zero, Vector3.zero);
                    }
                    Destroy(gameObject, 0.1f);
                    var go = Instantiate(DestoryPrefab, gameObject.transform.position, DestoryPrefab.transform.rotation) as GameObject;
                    Destroy(go, 1.5f);
                    _isDestory = true;
                }
            }
        }

        private IEnumerator AutoReleaseBulletGameObjectCoroutine(GameObject goBullet)
        {
            var countUpTime = 0f;
            while (true)
            {
                // The loop exits without spawning anything once the bullet is destroyed or
                // deactivated.
                if (goBullet == null || !goBullet.activeInHierarchy)
                {
                    yield break;
                }
                // Time is accumulated from the game's Timer singleton rather than Unity's frame
                // time. For example, ReleaseTime 2 ends the loop once the summed DeltaTime reaches
                // 2.
                countUpTime += SingletonMonoBehaviour<Timer>.Instance.DeltaTime;
                if (ReleaseTime <= countUpTime)
                {
                    break;
                }
                gameObject.SetActive(true);
                yield return 0;
            }
            var go = Instantiate(DestoryPrefab, gameObject.transform.position, DestoryPrefab.transform.rotation) as GameObject;
            Destroy(go, 1.5f);
            // The effect spawns at the end of ReleaseTime, and the bullet is returned to the pool
            // DelayDestroyTime seconds later.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(DelayDestroyTime));
            SingletonMonoBehaviour<BulletObjectPool>.Instance.ReleaseGameObject(goBullet, true);
        }

        void OnEnable()
        {
            StartCoroutine(AutoReleaseBulletGameObjectCoroutine(gameObject));
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }
    }
}
