/*
 * Drives a boss's claw attack: a child claw hitbox is switched on when an attack starts and placed
 * on the side facing the target. The hitbox is switched off again when the attack ends or the
 * flash AI returns to idle. Start caches the claw, its BoxCollider and a CombatTargetFindingAi
 * taken from the parent controller's service locator, registering it there first when absent. A
 * targeting event from WerewolfFlashToTargetAI consumes the ready and valid flags, and destruction
 * unlocks rewards only when at most one enemy is counted.
 */
using Brivenex.AC.Behaviour.Ai.Boss;
using Brivenex.AC.Common;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.AI;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    /// <summary>
    /// 狼人Boss控制器
    /// </summary>
    public class WerewolfController : BossController
    {
        private WerewolfFlashToTargetAI _werewolfFlashToTargetAI;
        private ClawDamageBehaviour _clawDamageBehaviour;
        private CharBasicController _charBasicController;
        private CombatTargetFindingAi _combatTargetFindingAi;
        /// <summary>
        /// The claw hitbox's BoxCollider; Start overwrites any assigned value with the one found on
        /// the claw child.
        /// </summary>
        public BoxCollider _collider;

        //准备攻击状态
        public event System.EventHandler OnReadyAttackStateed;
        //攻击开始
        public event System.EventHandler OnAttackStarted;
        //攻击结束
        public event System.EventHandler OnAttackEnded;
        //准备攻击标识
        public bool IsCompeteReadyAttack { get; set; }
        //目标有效 
        public bool Valid { get; set; }
        protected override void Start()
        {
            base.Start();
            _werewolfFlashToTargetAI = GetComponent<WerewolfFlashToTargetAI>();
            _clawDamageBehaviour = GetComponentInChildren<ClawDamageBehaviour>();
            _collider = _clawDamageBehaviour.gameObject.GetComponent<BoxCollider>();
            _charBasicController = GetComponentInParent<CharBasicController>();
            //如果服务管理器里面没有Ai计算类 那么就注册
            if (!_charBasicController.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                _charBasicController.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = _charBasicController.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            Valid = true;
            IsCompeteReadyAttack = true;
            // Each targeting event goes through IsAttack, so only the first one while
            // IsCompeteReadyAttack is true raises OnReadyAttackStateed.
            _werewolfFlashToTargetAI.OnAttackTargeted += (s, t) =>
            {
                IsAttack();
            };
            this.OnAttackStarted += (s, t) =>
            {
                _clawDamageBehaviour.gameObject.SetActive(true);
                MoveClawColliderPosition();
            };
            this.OnAttackEnded += (s, t) =>
            {
                _clawDamageBehaviour.gameObject.SetActive(false);
            };
            _werewolfFlashToTargetAI.OnReturnIdleted += (s, t) =>
            {
                _clawDamageBehaviour.gameObject.SetActive(false);
            };
            EnemyDamageBehaviour enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            enemyDamageBehaviour.OnDestroyed += (s, t) =>
            {
                // Rewards are granted only when EnemyManager counts one enemy or none at the
                // moment this boss is destroyed.
                if (EnemyManager.Instance.Count <= 1)
                {
                    GamePropsManager.Instance.UnlockProp("1152");
                    GamePropsManager.Instance.UnlockProp("1150");
                    GamePropsManager.Instance.UnlockProp("1166");
                    SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_W_116);
                }

            };
        }

        private void MoveClawColliderPosition()
        {
            // Only the sign of the target direction matters: an x of -1 puts the hitbox center at
            // x 2.5, and any x of zero or more puts it at -2.5. The y of 0.6 and z of -0.5 stay
            // the same either way.
            if (_combatTargetFindingAi.TargetDir.x < 0)
            {
                _collider.center = new Vector3(2.5F, 0.6F, -0.5F);
            }
            else
            {
                _collider.center = new Vector3(-2.5F, 0.6F, -0.5F);
            }
        }

        //是否攻击成功
        private bool IsAttack()
        {
            // Both flags are one-shot. The first call clears IsCompeteReadyAttack, raises the
            // ready event and returns true only if Valid was still set, clearing Valid as well.
            // Later calls return false until the flags are set true again.
            if (IsCompeteReadyAttack)
            {
                IsCompeteReadyAttack = false;
                OnReadyAttackStateedEvent();
                if (Valid)
                {
                    Valid = false;
                    return true;
                }
            }
            return false;
        }

        private void OnReadyAttackStateedEvent()
        {
            if (OnReadyAttackStateed != null)
            {
                OnReadyAttackStateed(gameObject, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Public raiser for the attack start; the handler from Start activates the claw and
        /// repositions its collider.
        /// </summary>
        public void OnAttackStartedEvent()
        {
            if (OnAttackStarted != null)
            {
                OnAttackStarted(gameObject, System.EventArgs.Empty);
            }
        }

        public void OnAttackEndedEvent()
        {
            if (OnAttackEnded != null)
            {
                OnAttackEnded(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
