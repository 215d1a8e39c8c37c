/*
 * Animates a boss through sleep, awakening, ranged attacks and death, using flags to decide when
 * the frame loop may play idle. The parent boss controller's sleep and awake events play Sleep and
 * Awake, and the combat service's ready-fire event plays the attack. Timeline events named like
 * the attack tell the combat service to fire, and the end of the Awake clip tells the controller
 * to start firing. Update stays silent while the boss has never woken, is still in its awake
 * phase, is attacking or is dead.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Service.RangeCombat;
using System;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Boss
{
    /// <summary>
    /// RequireComponent makes Unity add a SkeletonAnimation alongside this component if one is
    /// missing.
    /// </summary>
    [RequireComponent(typeof(SkeletonAnimation))]
    /// <summary>
    /// 萨麦尔动画控制器
    /// </summary>
    public class SamaelSpineAnimController : CharSpineAnimController
    {
        /// <summary>
        /// 战鬼醒过来状态动作
        /// </summary>
        protected const string AwakeAnimationName = "Awake";

        /// <summary>
        /// 战鬼睡眠状态动作
        /// </summary>
        protected const string SleepAnimationName = "Sleep";

        /// <summary>
        /// samael城控制器
        /// </summary>
        private SamaelController _samaelController;

        /// <summary>
        /// 远程角色增加的普通攻击服务器
        /// </summary>
        private BossNormalCombatService _bossNormalCombatService;

        /// <summary>
        /// 记录是否从睡眠转入正常状态
        /// </summary>
        private bool _isAwake = false;

        /// <summary>
        /// 记录是否正在攻击中
        /// </summary>
        private bool _isAttacking = false;

        /// <summary>
        /// 记录是否死亡
        /// </summary>
        private bool _isDead = false;

        /// <summary>
        /// 是否总睡着
        /// </summary>
        private bool _isAlwaySleep = true;

        /// <summary>
        /// 是否攻击完毕
        /// </summary>
        private bool _isAttackCompleted = true;

        protected override void Start()
        {
            base.Start();

            _samaelController = GetComponentInParent<SamaelController>();

            // Without a parent controller, neither the sleep/awake events nor the fire event are
            // subscribed, so _isAlwaySleep stays true and Update never requests idle.
            if (_samaelController != null)
            {
                _samaelController.OnBossSleep += SamelControllerOnSamelSleep;
                _samaelController.OnBossAwaked += SamelControllerOnSamelAwaked;

                _bossNormalCombatService = RangeCombatService as BossNormalCombatService;

                if (_bossNormalCombatService != null)
                {
                    _bossNormalCombatService.OnReadyFired += OnReadyFire;
                }
            }
        }

        /// <summary>
        /// 播放模拟睡眠
        /// </summary>
        private void SamelControllerOnSamelSleep(object sender, System.EventArgs e)
        {
            SetAnimationName(SleepAnimationName, true, 6);
        }

        /// <summary>
        /// 远程角色普通攻击到时触发
        /// </summary>
        protected void OnReadyFire(object sender, System.EventArgs e)
        {
            // Clearing _isAwake here is what ends the awake phase, so after waking, idle resumes
            // only once the first attack has completed.
            _isAttacking = true;
            _isAwake = false;
            Spine.TrackEntry attackTrack = SetAnimationName(GetAnimName(AttackAnimationName), false, 5);

            if (attackTrack != null)
            {
                attackTrack.Event += Track_Event;
                attackTrack.Complete += Track_Complete;
            }
        }

        /// <summary>
        /// 播放萨麦尔普通攻击动画Key结果
        /// </summary>
        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _bossNormalCombatService.OnBossRangeComFireedEvent();
            }
        }

        /// <summary>
        /// 动画播放完成事件
        /// </summary>
        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isAttacking = false;
        }

        /// <summary>
        /// 返回从睡眠状态转正常状态
        /// </summary>
        private void SamelControllerOnSamelAwaked(object sender, System.EventArgs e)
        {
            // _isAlwaySleep is cleared only here, so Update does nothing until the first awake
            // event.
            _isAlwaySleep = false;
            _isAwake = true;
            Spine.TrackEntry awakeTrack = SetAnimationName(AwakeAnimationName, false, 6);

            if (awakeTrack != null)
            {
                awakeTrack.Event += awakeTrack_Event;
                awakeTrack.Complete += AwakeTrack_Complete;
            }
        }

        /// <summary>
        /// 播放萨麦尔激活动画Key结果
        /// </summary>
        private void awakeTrack_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _bossNormalCombatService.OnBossAwakeRangeComFireedEvent();
            }
        }

        /// <summary>
        /// 动画播放完成事件
        /// </summary>
        private void AwakeTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            // The controller is told to start firing only after the whole Awake clip has finished.
            _samaelController.OnStartAwakeRangeComFireedEvent();
        }

        /// <summary>
        /// 角色死亡时不删除刚体
        /// </summary>
        protected override void OnPreviewDestroy(object sender, EventArgs.DestroyCharEventArgs e)
        {
             // Base handling is not called. The flag is set after the death clip is requested, so
             // Update then leaves it playing.
             SetAnimationName(GetAnimName(DeathAnimationName), false, 7);
            _isDead = true;
        }

        protected override void Update()
        {
            if (_isAlwaySleep || _isAwake || _isAttacking || _isDead)
            {
                return;
            }
            else if (MoveService != null || MoveService.IsMove)
            {
                SetAnimationName(GetAnimName(IdleAnimationName), true, 1);
            }
        }

        /// <summary>
        /// The prefix follows the last horizontal movement: a LastMoveDir.x of 0.3 gives
        /// "Right_{anim}" and -0.3 gives "Left_{anim}". At zero a Left or Right facing is kept, and
        /// any other facing falls back to Right.
        /// </summary>
        private string GetAnimName(string anim)
        {
            if (MoveService.LastMoveDir.x > 0)
            {
                anim = String.Format("{0}_{1}", DirectionType.Right, anim);
            }
            else if (MoveService.LastMoveDir.x < 0)
            {
                anim = String.Format("{0}_{1}", DirectionType.Left, anim);
            }
            else
            {
                if (CharBasic.CurrentDir == DirectionType.Left || CharBasic.CurrentDir == DirectionType.Right)
                {
                    return String.Format("{0}_{1}", CharBasic.CurrentDir, anim);
                }
                else
                {
                    return String.Format("{0}_{1}", DirectionType.Right, anim);
                }
            }

            return anim;
        }
    }
}
