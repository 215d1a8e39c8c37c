/*
 * Keeps a boss asleep until it is first damaged, then lets outside code wake its patrol and ranged
 * attacks, and adds a repeating area attack once the boss is near death. Start switches patrol and
 * the ranged combat service off, spawns a sleep marker after a short delay, and hooks the damage
 * events. The first hit removes the marker and raises OnBossAwaked, while
 * OnStartAwakeRangeComFireedEvent turns patrol and ranged combat back on. Destruction records the
 * boss defeat and unlocks rewards.
 */
using System.Collections;
using Brivenex.AC.Behaviour.Config;
using Brivenex.AC.Common;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Model;
using Brivenex.AC.Service.RangeShot;
using UnityEngine;
using System;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Controller.Boss
{
    [RequireComponent(typeof(EnemyDamageBehaviour))]
    public class SamaelController : BossController
    {

        private EnemyDamageBehaviour _damageBehaviour;
        private EnemyPatrolAI _enemyPatrolAi;
        private IRangeCombatService _iRangeCombatService;
        private RangeConfig _rangeConfig;
        private RangeCombatModel _rangeCombatModel;
        public GameObject SleepPrefabs;
        private GameObject _sleepPrefabInstance;
        public event EventHandler OnBossSleep;
        public event EventHandler OnBossAwaked;
        public event EventHandler OnStartAwakeRangeComFireed;
        private bool _isAwake = false;
        /// <summary>
        /// Held so SleepCoroutine can stop itself by the same reference it was started with.
        /// </summary>
        private System.Collections.IEnumerator _sleepCoroutine;
        protected override void Start()
        {

            _damageBehaviour = gameObject.GetComponent<EnemyDamageBehaviour>();
            _enemyPatrolAi = GetComponent<EnemyPatrolAI>();
            _rangeConfig = GetComponent<RangeConfig>();

            if (_enemyPatrolAi != null)
            {
                // Patrol and ranged fire stay off from here on and are re-enabled only by the
                // OnStartAwakeRangeComFireed handler below.
                _enemyPatrolAi.IsPotrol = false;
            }

            _iRangeCombatService = ServiceLocator.GetInstance<IRangeCombatService>();
            if (_iRangeCombatService != null)
            {
                _iRangeCombatService.CanRun = false;
            }
            _sleepCoroutine = SleepCoroutine();
            // Without SleepPrefabs no marker is spawned and OnBossSleep is not raised, but patrol
            // and ranged fire still stay off until woken.
            if (SleepPrefabs)
            {
                StartCoroutine(_sleepCoroutine);
            }


            // Each near-death notification starts another area-attack loop.
            _damageBehaviour.OnNearDeaded += (o, e) =>
            {
                StartCoroutine(CheckAoeSkillCoroutine());
            };

            _damageBehaviour.OnDamaged += DamageBehaviour_OnDamaged;

            OnStartAwakeRangeComFireed += (s, t) =>
            {
                _enemyPatrolAi.IsPotrol = true;
                _iRangeCombatService.CanRun = true;
            };

            base.Start();

            _damageBehaviour.OnDestroyed += (s, t) =>
            {
                Manager.GameInfo.Instance.Defeat7Boss();
                GamePropsManager.Instance.UnlockProp("1086");
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_S_108);
            };

        }

        private System.Collections.IEnumerator SleepCoroutine()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(0.2f));

            // The marker appears at the boss's position 0.2 seconds after Start and is destroyed
            // on the first hit.
            _sleepPrefabInstance =
                Instantiate(SleepPrefabs, transform.position, SleepPrefabs.transform.rotation) as GameObject;

            OnBossSleepEvent();

            StopCoroutine(_sleepCoroutine);
        }

        private System.Collections.IEnumerator CheckAoeSkillCoroutine()
        {
            while (enabled)
            {
                //范围魔法
                RangeConfig rangeclone = _rangeConfig.Clone() as RangeConfig;
                // Shot type and its extra data are set on the clone on every pass, and a new
                // SinWaveBulletNwayShotService is built from it for each volley.
                rangeclone.Data.ShotType = RangeShotType.SinWaveBulletNway;
                rangeclone.Data.ExtraData = ShotHelper.GetShotExtraData(rangeclone.Data.ShotType);

                _rangeCombatModel = rangeclone.Data;

                SinWaveBulletNwayShotService rangeService = new SinWaveBulletNwayShotService(this,
                    TransformService, _rangeCombatModel);

                // One volley every 0.5 seconds, each passing the fixed vector (0, 6, 0), until the
                // component is found disabled.
                rangeService.Shot(new Vector3(0, 6, 0));

                yield return StartCoroutine(UtilHelper.WaitForSeconds(0.5f));
            }
        }

        /// <summary>
        /// Runs once: it unsubscribes itself at the end, so only the first damage removes the sleep
        /// marker and raises OnBossAwaked.
        /// </summary>
        private void DamageBehaviour_OnDamaged(object sender, System.EventArgs e)
        {
            if (_sleepPrefabInstance != null)
            {
                Destroy(_sleepPrefabInstance);
            }
            if (_isAwake == false)
            {
                OnBossAwakedEvent();
            }
            _damageBehaviour.OnDamaged -= DamageBehaviour_OnDamaged;
        }

        private void OnBossSleepEvent()
        {
            if (OnBossSleep != null)
            {
                OnBossSleep(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnBossAwakedEvent()
        {
            if (OnBossAwaked != null)
            {
                OnBossAwaked(gameObject, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Public trigger for waking combat; the handler set in Start turns patrol and the ranged
        /// combat service back on.
        /// </summary>
        public void OnStartAwakeRangeComFireedEvent()
        {
            if (OnStartAwakeRangeComFireed != null)
            {
                OnStartAwakeRangeComFireed(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
