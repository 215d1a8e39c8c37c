/*
 * Drives the Bishop boss's needle and brimstone-fire attacks on timers and events. Start makes
 * sure a CombatTargetFindingAi is registered, caches the cockroach summoning and damage
 * components, and starts a loop. That loop raises OnNeedleAttackeed and, 2 seconds later,
 * OnBrimstoneFireAttacked. The public raisers drive the rest: building needles throws a row at the
 * target, playing fire creates and shows the furnace, and stopping it hides the furnace and lets
 * cockroaches be summoned again. Before destruction it records the defeat and unlocks a prop and
 * achievement.
 */
using System;
using System.Collections;
using Brivenex.AC.Behaviour.Boss.Bishop;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Effect;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.AI;
using UnityEngine;
using Assets.Scripts.Behaviour.Enemy;
using Brivenex.AC.BehaviorTree;
using EnemyDamageBehaviour = Brivenex.AC.EnemyDamageBehaviour;
using Brivenex.AC.Helper;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controller.Boss
{
    /// <summary>
    /// Boss-主教
    /// </summary>
    public class BishopController : BossController
    {
        public GameObject NeedlePrefab;
        private UnityEngine.Vector3 _lastTargetPosition;
        private CombatTargetFindingAi _combatTargetFindingAi;
        private EnemyDamageBehaviour _enemyDamageBehaviour;
        private CockroachCallUpBehviour _cockroachCallUpBehviour;
        private GameObject _curBirmFireObj;
        /// <summary>
        /// 数量
        /// </summary>
        public int NeedleCount = 5;
        private IEnumerator _bulidNeedleCortoutine;
        /// <summary>
        /// 岩浆火炉
        /// </summary>
        public GameObject BirmStoneFire;
        private GameObject _curBirmStoneFire;
        private ParticleSystem _curParticleSystem;
        private ParticleSystem[] _particleSystemSet;
        private IEnumerator _stopBirmFireCortoutine;
        private IEnumerator _AttackBirmCortoutine;
        public Vector3 BirmOffset = Vector3.zero;

        /// <summary>
        /// 针子攻击事件
        /// </summary>
        public event EventHandler OnNeedleAttackeed;
        /// <summary>
        /// 冶炼针攻击事件
        /// </summary>
        public event EventHandler OnBuildNeedleed;
        /// <summary>
        /// 岩浆火炉攻击事件
        /// </summary>
        public event EventHandler OnBrimstoneFireAttacked;
        /// <summary>
        /// 播放岩浆火炉事件
        /// </summary>
        public event EventHandler OnPlayBrimstoneFireed;
        /// <summary>
        /// 停止岩浆火炉事件
        /// </summary>
        public event EventHandler OnStopBrimstoneFireed;

        protected override void Start()
        {
            base.Start();

            // The target finder is registered here only when nothing has registered it yet; it is
            // then fetched either way.
            if (!ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }

            _combatTargetFindingAi = ServiceLocator.GetInstance<CombatTargetFindingAi>();
            _cockroachCallUpBehviour = GetComponent<CockroachCallUpBehviour>();
            _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            StartCoroutine(OperateNeedleCortoutine());

            OnBuildNeedleed += (s, t) =>
            {
                // Each build request starts a new needle volley; any volley still running
                // continues, and the field points at the newest.
                _bulidNeedleCortoutine = BulidNeedleCortoutine();
                StartCoroutine(_bulidNeedleCortoutine);
            };

            OnPlayBrimstoneFireed += (s, t) =>
            {
                // The furnace object is created once and reused; later plays only reactivate its
                // particle system.
                CreteBirmFire();
                _curParticleSystem.gameObject.SetActive(true);
            };

            OnStopBrimstoneFireed += (s, t) =>
            {
                _curParticleSystem.gameObject.SetActive(false);
                // Stopping the fire is the point at which CockroachCallUpBehviour is told it may
                // summon again.
                _cockroachCallUpBehviour.OnCanCallUpedEvent();
            };
            
            _enemyDamageBehaviour.OnPreviewDestroy += (s, t) =>
            {
                // Runs on OnPreviewDestroy, ahead of destruction, to remove the fire object if
                // present and record the Bishop defeat, prop and achievement.
                if(_curBirmFireObj != null)
                    Destroy(_curBirmFireObj);
                GameInfo.Instance.DefeatBishop();
                GamePropsManager.Instance.UnlockProp("1162");
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_B_119);
            };
        }

        /// <summary>
        /// 创建岩浆火炉
        /// </summary>
        private void CreteBirmFire()
        {
            // A furnace is instantiated only when a prefab is assigned and none exists yet, and it
            // is parented to the boss so it moves with it.
            if (BirmStoneFire && _curBirmStoneFire == null)
            {
                _curBirmStoneFire = Instantiate(BirmStoneFire, transform.position, Quaternion.identity) as GameObject;
                _curBirmStoneFire.transform.SetParent(transform);
            }

            _curParticleSystem = _curBirmStoneFire.GetComponent<ParticleSystem>();
            if (_curParticleSystem)
            {
                // The particles get a world rotation of 90° about x and sit at BirmOffset relative
                // to the boss, their parent.
                _curParticleSystem.transform.rotation = Quaternion.Euler(new Vector3(90f, 0f, 0f));
                _curParticleSystem.transform.localPosition = new Vector3(0, 0, 0) + BirmOffset;
            }
        }

        /// <summary>
        /// 进行投针操作
        /// </summary>
        private IEnumerator OperateNeedleCortoutine()
        {

            // Each cycle waits 5, 6 or 7 seconds (the integer Random.Range excludes 8), raises the
            // needle event, waits 2 seconds and raises the fire event. One cycle lasts 7 to 9
            // seconds.
            while (enabled)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds(Random.Range(5, 8)));
                OnNeedleAttackeedEvent();

                yield return StartCoroutine(UtilHelper.WaitForSeconds(2f));
                OnBrimstoneFireAttackedEvent();
            }
        }

        /// <summary>
        /// 冶炼针投针攻击
        /// </summary>
        private IEnumerator BulidNeedleCortoutine()
        {
            // The target position is read once, so the whole volley lands around where the target
            // stood when it began, even if it moves.
            _lastTargetPosition = _combatTargetFindingAi.TargetTransform.Position;
            // Picks one of three modes, 0, 1 or 2, for the whole volley.
            int rand = Random.Range(0, 3);
            float offset = 0;
            for (int i = 0; i < NeedleCount; i++)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds(0.25f));

                switch (rand)
                {
                    case 0:
                        offset = (float)(i * RandomHelper.NextDouble());
                        break;
                    case 1:
                        offset = 0;
                        break;
                    case 2:
                        offset = -(float)(i * RandomHelper.NextDouble());
                        break;
                }

                // Needles are spaced 1.5 units apart starting 2 units left of the target, at its
                // height. With NeedleCount 5 they fall at x offsets -2, -0.5, 1, 2.5 and 4, one
                // every 0.25 s, and each is destroyed 2 s after it appears.
                Object instance = Instantiate(NeedlePrefab,
                    new Vector3(_lastTargetPosition.x - 2 + i * 1.5f, _lastTargetPosition.y),
                    Quaternion.identity);
                Destroy(instance, 2f);
            }

            StopCoroutine(_bulidNeedleCortoutine);
        }

        #region Frame
        /// <summary>
        /// 针子攻击事件函数
        /// </summary>
        private void OnNeedleAttackeedEvent()
        {
            // Each raiser does nothing without subscribers and passes the boss GameObject as
            // sender.
            if (OnNeedleAttackeed != null)
                OnNeedleAttackeed(gameObject, System.EventArgs.Empty);
        }

        /// <summary>
        /// 冶炼针攻击事件函数
        /// </summary>
        public void OnBuildNeedleedEvent()
        {
            if (OnBuildNeedleed != null)
                OnBuildNeedleed(gameObject, System.EventArgs.Empty);
        }

        /// <summary>
        /// 岩浆火炉攻击事件函数
        /// </summary>
        private void OnBrimstoneFireAttackedEvent()
        {
            if (OnBrimstoneFireAttacked != null)
                OnBrimstoneFireAttacked(gameObject, System.EventArgs.Empty);
        }
        
        /// <summary>
        /// 播放岩浆火炉事件函数
        /// </summary>
        public void OnPlayBrimstoneFireedEvent()
        {
            if (OnPlayBrimstoneFireed != null)
                OnPlayBrimstoneFireed(gameObject, EventArgs.Empty);

        }
        /// <summary>
        /// 停止岩浆火炉事件函数
        /// </summary>
        public void OnStopBrimstoneFireedEvent()
        {
            if (OnStopBrimstoneFireed != null)
                OnStopBrimstoneFireed(gameObject, EventArgs.Empty);

        }
        #endregion
    }
}
