/*
 * Drives a boss's Spine animations from its movement and from its ranged combat service. Start
 * casts the range combat service to the boss-specific type and subscribes to its ready-to-fire
 * event. It also makes sure a target-finding AI is registered in the character's service locator.
 * Each frame Update loops idle or walk, named by the current direction, while the ready-fire
 * handler and the public PlayAttack play attack clips and tell the combat service to fire. The
 * _isDead flag, set when destruction begins, stops the frame loop and both attack paths.
 */
using Brivenex.AC.Behaviour.Ai;
using System;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    /// <summary>
    /// 拉德克利夫神父动画控制器
    /// </summary>
    public class Father_RednaxelaAnimController : Brivenex.AC.Controller.Animation.CharSpineAnimController
    {
        /// <summary>
        /// 远程角色增加的普通攻击服务器
        /// </summary>
        private Brivenex.AC.Service.RangeCombat.FatherRednaxelaRangeCombatService _enemyNormalCombatService;
        /// <summary>
        /// 战斗目标查找AI
        /// </summary>
        private Brivenex.AC.Service.AI.CombatTargetFindingAi _combatTargetFindingAi;

        /// <summary>
        /// 死亡特效
        /// </summary>
        public GameObject DeadEffect;
        /// <summary>
        /// 死亡特效的偏移量
        /// </summary>
        public Vector3 Effectoffset = Vector3.zero;
        /// <summary>
        /// 是否死亡
        /// </summary>
        private bool _isDead;
        /// <summary>
        /// 是否攻击完毕
        /// </summary>
        private bool _isattackComplete;

        protected override void Start()
        {
            base.Start();

            // Without a range combat service the ready-fire event is never subscribed, so the
            // moving attack clip never plays.
            if (RangeCombatService != null)
            {
                _enemyNormalCombatService = RangeCombatService as Brivenex.AC.Service.RangeCombat.FatherRednaxelaRangeCombatService;

                _enemyNormalCombatService.OnReadyFired += _enemyNormalCombatService_OnReadyFired;
            }

            // Checking first avoids registering the same type twice when several characters share
            // this locator.
            if (!CharBasic.ServiceLocator.IsRegistered<Brivenex.AC.Service.AI.CombatTargetFindingAi>())
            {
                CharBasic.ServiceLocator.Register<Brivenex.AC.Service.AI.CombatTargetFindingAi, Brivenex.AC.Service.AI.CombatTargetFindingAi>(true);
            }

            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<Brivenex.AC.Service.AI.CombatTargetFindingAi>();
        }

        /// <summary>
        /// Base Update is not called. Each frame it requests the looping "{dir}_{idle}" clip when
        /// there is no move service or it reports no movement, and "{dir}_{walk}" otherwise.
        /// </summary>
        protected override void Update()
        {
            if (_isDead)
            {
                return;
            }
            else
            {
                if (MoveService == null || !MoveService.IsMove)
                {
                    SetAnimationName(GetAnimName(IdleAnimationName), true, 1, false, false);
                }
                else
                {
                    SetAnimationName(GetAnimName(WalkAnimationName), true, 1, false, false);
                }
            }
        }

        /// <summary>
        /// 远程角色普通攻击到时触发
        /// </summary>
        private void _enemyNormalCombatService_OnReadyFired(object sender, EventArgs e)
        {
            if (!_isDead)
            {
                // Builds the moving-attack name from facing, walk name, front/back and attack
                // name. For example, facing Left with MoveDir.x of 0.5 gives IsFront false, so the
                // name is "Left_{walk}_Back_{attack}". The fire call follows at once, without
                // waiting for any animation event.
                string animationName = String.Format("{0}_{1}_{2}_{3}", CharBasic.CurrentDir, WalkAnimationName, IsFront() ? "Front" : "Back", AttackAnimationName);
                Spine.TrackEntry attackTrack = SetAnimationName(animationName, true, 5);
                _enemyNormalCombatService.OnEnemyRangeComFireedEvent();
            }
        }

        /// <summary>
        /// 控制播放待机的攻击的动画
        /// </summary>
        public void PlayAttack()
        {
            // Despite its name, _isattackComplete is true while this idle attack is playing, and
            // it blocks re-entry until Attacktrack_Complete clears it.
            if (!_isattackComplete && !_isDead)
            {
                //设置正在攻击
                _isattackComplete = true;
                string animationName = String.Format("{0}_{1}_{2}", CharBasic.CurrentDir, IdleAnimationName, AttackAnimationName);
                Spine.TrackEntry attackTrack = SetAnimationName(animationName, false, 5);
                _enemyNormalCombatService.OnEnemyRangeComFireedEvent();
                if (attackTrack != null)
                {
                    // On completion the flag is reset and idle resumes; if no track entry comes
                    // back, nothing clears the flag and later PlayAttack calls do nothing.
                    attackTrack.Complete += Attacktrack_Complete;
                }
            }
        }

        /// <summary>
        /// 待机攻击完毕后取消正在攻击的标记
        /// </summary>
        private void Attacktrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isattackComplete = false;
            SetAnimationName(GetAnimName(IdleAnimationName), true);
        }

        /// <summary>
        /// 判断是否朝正面方向移动
        /// </summary>
        private bool IsFront()
        {
            // A boss that is not moving always counts as front-facing.
            if (!MoveService.IsMove)
            {
                return true;
            }

            bool isFront = true;

            // Front means the move vector does not point away from the facing. For example, facing
            // Up with MoveDir.y of -0.2 gives false (back). Zero components count as front, and
            // other direction values keep true.
            switch (CharBasic.CurrentDir)
            {
                case Brivenex.AC.Common.DirectionType.Down:
                    isFront = MoveService.MoveDir.y <= 0f;
                    break;
                case Brivenex.AC.Common.DirectionType.Left:
                    isFront = MoveService.MoveDir.x <= 0f;
                    break;
                case Brivenex.AC.Common.DirectionType.Right:
                    isFront = MoveService.MoveDir.x >= 0f;
                    break;
                case Brivenex.AC.Common.DirectionType.Up:
                    isFront = MoveService.MoveDir.y >= 0f;
                    break;
                default:
                    break;
            }

            return isFront;
        }

        /// <summary>
        /// 获取动作名称 前缀    左右
        /// </summary>
        protected string GetAnimName(string anim)
        {
            anim = String.Format("{0}_{1}", CharBasic.CurrentDir, anim);

            return anim;
        }

        /// <summary>
        /// 当角色死亡时触发销毁事件
        /// </summary>
        protected override void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            // Set before the base call so that Update and both attack paths stop at once.
            _isDead = true;
            base.OnPreviewDestroy(sender, e);

            //尸体腐蚀特效
            if (DeadEffect)
            {
                // The effect spawns at the body position plus Effectoffset with no rotation and is
                // removed after two seconds. A missing DeadEffect skips this step.
                GameObject effect = Instantiate(DeadEffect, transform.position + Effectoffset, Quaternion.identity) as GameObject;
                Destroy(effect, 2.0f);
            }
        }
    }
}
