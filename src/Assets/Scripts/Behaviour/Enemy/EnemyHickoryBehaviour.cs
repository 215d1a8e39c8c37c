/*
 * Fires missiles from an enemy on a randomized timer while the player is visible. After each wait
 * the coroutine raises OnShooted, which turns on the damage flag. OnGenerateShootedEvent and
 * OnShootCompleteedEvent spawn the missile and turn the flag back off. They are raised only
 * through public methods that nothing in this class calls.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using System;
using System.Collections;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Enemy
{
    /// <summary>
    /// 野蛮人行为.
    /// </summary>
    public class EnemyHickoryBehaviour : MonoBehaviour
    {
        public event EventHandler OnShooted;
        public event EventHandler OnGenerateShooted;
        public event EventHandler OnShootCompleteed;

        public GameObject MissilePrefab;
        public Vector3 LetfOffset;
        public Vector3 RightOffset;

        /// <summary>
        /// 发射导弹的时间.
        /// </summary>
        public float ShootMissileTime = 5;
        private EnemyDamageBehaviour _enemyDamageBehaviour;
        private PlayerController _playerController;

        public bool IsLeft { get; set; }

        private void Start()
        {
            _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            _playerController = FindObjectOfType<PlayerController>();
            if (_enemyDamageBehaviour != null)
            {
                // Damage starts off and is on only between OnShooted and OnShootCompleteed.
                _enemyDamageBehaviour.CanDamage = false;
            }

            // StartCoroutine runs at once up to the first wait, and the first shot follows at
            // least ShootMissileTime - 2.1 seconds. The handlers added below are therefore
            // attached before it fires.
            StartCoroutine(ShootMissileCortoutine());

            OnShooted += (s, t) =>
            {
                if (_enemyDamageBehaviour != null) _enemyDamageBehaviour.CanDamage = true;
            };
            OnGenerateShooted += (s, t) =>
            {
                GenerateMissile();
            };
            OnShootCompleteed += (s, t) =>
            {
                if (_enemyDamageBehaviour != null) _enemyDamageBehaviour.CanDamage = false;
            };
        }

        /// <summary>
        /// 攻击协程.
        /// </summary>
        private IEnumerator ShootMissileCortoutine()
        {
            while (enabled)
            {
                // When no PlayerController was found this check fails, and the enemy keeps
                // shooting.
                if (_playerController && !_playerController.IsVisible)
                {
                    yield return 4;
                }
                else
                {
                    // Random.Range on floats includes both ends; with the default of 5 the gap
                    // between shots is 2.9 to 8.1 seconds.
                    yield return StartCoroutine(UtilHelper.WaitForSeconds(UnityEngine.Random.Range(ShootMissileTime - 2.1f, ShootMissileTime + 3.1f)));
                    CanShoot();
                }
            }
        }

        /// <summary>
        /// 能否发射，发射.
        /// </summary>
        private bool CanShoot()
        {
            OnShootedEvent();
            return true;
        }

        /// <summary>
        /// 生成导弹.
        /// </summary>
        private void GenerateMissile()
        {
            // IsLeft is set only from outside. It picks which offset is added to the enemy
            // position, and the missile keeps the prefab's own rotation.
            if (IsLeft)
            {
                Instantiate(MissilePrefab, transform.position + LetfOffset, MissilePrefab.transform.rotation);
            }
            else
            {
                Instantiate(MissilePrefab, transform.position + RightOffset, MissilePrefab.transform.rotation);
            }
        }
        private void OnShootedEvent()
        {
            if (OnShooted != null)
            {
                OnShooted(gameObject, System.EventArgs.Empty);
            }
        }
        public void OnGenerateShootedEvent()
        {
            if (OnGenerateShooted != null)
            {
                OnGenerateShooted(gameObject, System.EventArgs.Empty);
            }
        }
        public void OnShootCompleteedEvent()
        {
            if (OnShootCompleteed != null)
            {
                OnShootCompleteed(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
