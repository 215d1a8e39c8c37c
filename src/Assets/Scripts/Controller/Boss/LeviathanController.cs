/*
 * Runs a boss with a main state and a normal state, driven by a point AI component on the same
 * object. When that AI reports a rise, the boss swaps which child visuals are active. When it
 * reports an attack, the boss either fires a spinning particle burst (main) or places a light
 * marker on the combat target and raises a ready event (normal). The public
 * OnNormalAttackWateredEvent starts the normal attack itself, which plays the particles offset
 * toward the target and, after a short delay, turns them toward the marked position. Coroutines
 * stop the particles after one particle-system duration, and Update spins the main-state particles
 * faster as health drops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Behaviour.Ai.Boss;
using Brivenex.AC;
using Brivenex.AC.Service.AI;
using Brivenex.AC.Controller.Animation.Enemy;
using Brivenex.AC.Controller.Animation.Boss;
using Brivenex.AC.Manager;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Controller.Boss
{
    public class LeviathanController : BossController
    {

        public event EventHandler OnReadyAttackeed;

        public event EventHandler OnReadyMainStateed;

        public event EventHandler OnReadyMainAttackeed;

        public event EventHandler OnNormalAttackWatered;

        private ParticleSystem _particleSystem;

        /// <summary>
        /// Base spin rate in degrees per second for the main-state particles; Update raises it as
        /// health falls.
        /// </summary>
        private float _isMainSpeed = 150f;
        
        private CombatTargetFindingAi _combatTargetFindingAi;

        private LeviathanPointRandomAI _leviathanPointRandomAI;

        //停止playParticle的携程
        private IEnumerator _stopPlayCortouine;

        private IEnumerator _changeParticleSystemPosCoroutine;

        private WaterBallAnimController _waterBallAnimController;

        private WaterAnimController _waterAnimController;

        private LeviathanSpineAnimController _leviathanSpineAnimController;

        private EnemyDamageBehaviour _enemyDamageBehaviour;
		
        public GameObject LightPrefabs;

        /// <summary>
        /// Target position captured with z forced to -1 when the marker is placed; GetAngle aims
        /// the particles at it, so CreateLightPrefabs must run before
        /// ChangeParticleSystemPosCoroutine reads it.
        /// </summary>
        private Vector3 _lastTargetPos;

        /// <summary>
        /// Single light marker instance, created on the first normal attack and only moved on later
        /// attacks.
        /// </summary>
        private GameObject _curLight;

        protected override void Start()
        {
            base.Start();

            // Registers the shared target finder only when it is not already registered, so every
            // user of the locator gets the same instance.
            if (!ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = ServiceLocator.GetInstance<CombatTargetFindingAi>();

            _waterBallAnimController = GetComponentInChildren<WaterBallAnimController>();

            _waterAnimController = GetComponentInChildren<WaterAnimController>();

            _leviathanSpineAnimController = GetComponentInChildren<LeviathanSpineAnimController>();

            _particleSystem = GetComponentInChildren<ParticleSystem>();

            // Stopped at once so the effect shows only when an attack calls Play.
            _particleSystem.Stop();

            _leviathanPointRandomAI = GetComponent<LeviathanPointRandomAI>();

            _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();

            // Main state shows only the water ball child and announces the main state; normal
            // state hides the ball and shows the water and spine children, with no event.
            _leviathanPointRandomAI.OnTargetRisinged += (s, t) => 
            {
				
                //主状态
                if (_leviathanPointRandomAI.IsMain)
                {
                    _leviathanSpineAnimController.gameObject.SetActive(false);

                    _waterAnimController.gameObject.SetActive(false);

                    _waterBallAnimController.gameObject.SetActive(true);

                    OnReadyMainStateedEvent();
                }
                //普通状态
                else
                {
                    _waterBallAnimController.gameObject.SetActive(false);

                    _waterAnimController.gameObject.SetActive(true);

                    _leviathanSpineAnimController.gameObject.SetActive(true);
                }
            };

            // Main attacks fire the particles immediately; normal attacks only place and show the
            // marker and raise OnReadyAttackeed, leaving the particle effect to NormalAttack.
            _leviathanPointRandomAI.OnTargetAttacked += (s, t) =>
            {
                //如果是主状态
                if (_leviathanPointRandomAI.IsMain)
                {
                    IsMainAttack();
                }
                //如果是普通状态
                else
                {
                    CreateLightPrefabs();

                    _curLight.SetActive(true);

                    IsAttack();
                }
            };

            // NormalAttack runs only when OnNormalAttackWateredEvent is raised, so the marker is
            // visible before the water effect fires.
            OnNormalAttackWatered += (s, t) => 
            {
                NormalAttack();
            };

            //死亡的时候 销毁自己创建的子对象
            _enemyDamageBehaviour.OnPreviewDestroy += (s, t) => 
            {
                // Removes the particle and water children along with the boss, then records the
                // defeat, prop unlock and achievement.
                ClearSubObject();

                //添加到成就里面
                GameInfo.Instance.Defeat7Boss(6);

                GamePropsManager.Instance.UnlockProp("1094");

                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_L_114);
            };
        }

        //主状态攻击
        private bool IsMainAttack()
        {
            OnReadyMainAttackeedEvent();

            _particleSystem.Play();

            ChangeParticleSystemOriPosition();

            _stopPlayCortouine = StopPlayCortouine();

            StartCoroutine(_stopPlayCortouine);

            return true;
        }

        //普通状态攻击
        private bool IsAttack()
        {
            OnReadyAttackeedEvent();

            return true;
        }

        //普通攻击
        private void NormalAttack()
        {
            _curLight.SetActive(false);

            _particleSystem.Play();

            ChangeParticleSystemOriPosition();

            _changeParticleSystemPosCoroutine = ChangeParticleSystemPosCoroutine();

            StartCoroutine(_changeParticleSystemPosCoroutine);

            _stopPlayCortouine = StopPlayCortouine();

            StartCoroutine(_stopPlayCortouine);
        }

        //改变粒子的原愁位置
        private void ChangeParticleSystemOriPosition()
        {
            // Reset to the local origin first so the main state, which only sets rotation, does
            // not keep the offset from an earlier normal attack.
            _particleSystem.transform.localPosition = new Vector3(0, 0f, 0f);
            //如果是主状态
             if (_leviathanPointRandomAI.IsMain)
            {
				// Integer Random.Range excludes its maximum, so this is 0 or 1, giving a yaw of 90
				// or -90 with even odds.
				int CurEffRandomValue = UnityEngine.Random.Range(0, 2);
				
                if (CurEffRandomValue > 0)
                {
                  _particleSystem.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 0)); 
                }
                else
                {
                  _particleSystem.transform.rotation =Quaternion.Euler(new Vector3(0, -90, 0));
                }
            }
            //如果是普通状态
            else
            {
                // A target to the right (positive x) puts the emitter at the left offset; zero or
                // negative x puts it at the right offset.
                if (_combatTargetFindingAi.TargetDir.x > 0)
                {

                    _particleSystem.transform.localPosition = new Vector3(-5.2f, 3.8f, -0.1f);
                }
                else
                {
                    _particleSystem.transform.localPosition = new Vector3(5.39f, 3.8f, -0.1f);

                }
            }
        }

        protected override void Update()
        {
            base.Update();

            if (_leviathanPointRandomAI.IsMain)
            {
                // Spins about the local x axis at 150 × (2 − HealthPercent) degrees per second;
                // HealthPercent 1 gives 150, and 0.4 gives 150 + 150 × 0.6 = 240.
                _particleSystem.transform.Rotate(new Vector3(1, 0, 0), Time.deltaTime * (_isMainSpeed+ _isMainSpeed*(1-_leviathanPointRandomAI.M_enemyDamageBehaviour.HealthPercent) ));
            }
        }

        private IEnumerator StopPlayCortouine()
        {
            // Waits one particle-system duration, then hides the marker if there is one and stops
            // the particles; both attack kinds end their effect this way.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(_particleSystem.duration));

            if (_curLight != null)
            {
                _curLight.SetActive(false);
            }

            _particleSystem.Stop();

            StopCoroutine(_stopPlayCortouine);
        }

        //改变粒子的围绕方向
        private IEnumerator ChangeParticleSystemPosCoroutine()
        {
            // Rotation is zeroed first, then after 0.4 s replaced using the angle toward the last
            // marked target position.
            _particleSystem.transform.rotation = Quaternion.Euler(0, 0, 0);

            yield return StartCoroutine(UtilHelper.WaitForSeconds(0.4f));

            float zAngle = GetAngle();

            // The computed angle is passed as the first argument, with 90 as the second.
            _particleSystem.transform.SetEulerAngles(zAngle, 90f, 0);
        }

        private float GetAngle()
        {
            // Direction runs from the marked target to the emitter; the normalized vector is cut
            // to x and y, which Atan2 accepts without unit length.
            Vector3 dis = _particleSystem.transform.position - _lastTargetPos;

            Vector2 v2 = dis.normalized;

            float angle = Mathf.Atan2(v2.y, v2.x);

            // Atan2 returns radians in (−π, π]; negatives are shifted into [0, 2π) before
            // conversion to degrees.
            if (angle < 0)
            {
                angle += 2 * Mathf.PI;
            }

            angle = angle * 180 / Mathf.PI;

            // Mirrored result: emitter straight right of the target gives 0, then 180; straight
            // above gives 90, then 90; straight below gives 270, then −90.
            angle = 180 - angle;

            return angle;
        }

        //销毁子对象
        private void ClearSubObject()
        {
            // Each destroy is guarded so a child that is already gone does not throw.
            if (_particleSystem != null)
            {
                Destroy(_particleSystem.gameObject);
            }

            if (_waterAnimController != null)
            {
                Destroy(_waterAnimController.gameObject);
            }
        }

        //创建LightPrefabs的子对象
        private void CreateLightPrefabs()
        {
            // Does nothing when no prefab is assigned.
            if (LightPrefabs != null)
            {
                _lastTargetPos = new Vector3(_combatTargetFindingAi.TargetPosition.x, _combatTargetFindingAi.TargetPosition.y, -1f);

                if (_curLight == null)
                {
                    _curLight = GameObject.Instantiate(LightPrefabs, _lastTargetPos, LightPrefabs.transform.rotation) as GameObject;
                }

                _curLight.gameObject.transform.position = _lastTargetPos;
            }
        }


        //事件触发
        private void OnReadyMainStateedEvent()
        {
            if (OnReadyMainStateed != null)
            {
                OnReadyMainStateed(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnReadyAttackeedEvent()
        {
            if (OnReadyAttackeed != null)
            {
                OnReadyAttackeed(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnReadyMainAttackeedEvent()
        {
            if (OnReadyMainAttackeed != null)
            {
                OnReadyMainAttackeed(gameObject, System.EventArgs.Empty);
            }
        }

        public void OnNormalAttackWateredEvent()
        {
            if (OnNormalAttackWatered != null)
            {
                OnNormalAttackWatered(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
