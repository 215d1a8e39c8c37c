/*
 * Animates a boss with three attack kinds plus a fourth-stage variant, and tells the boss
 * controller when each attack's key frame and end arrive. Start finds the controller anywhere in
 * the scene and subscribes to its spell, bat, BirFire, second-stage and fourth-stage events. Each
 * attack sets its own busy flag, plays a non-looping clip and hooks Event and Complete handlers on
 * the returned track. Update plays the idle loop only while no busy flag and no death flag is set.
 * The first BirFire attack also stops the parent follow behaviour until its clip ends.
 */
using Assets.Scripts.Behaviour.Enemy;
using Assets.Scripts.Controller.Boss;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.EventArgs;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    /// <summary>
    /// 先知动画控制器
    /// </summary>
    public class ProphetSpineAnimController : Brivenex.AC.Controller.Animation.CharSpineAnimController
    {
        /// <summary>
        /// 播放放下魔方的攻击动作
        /// </summary>
        private const string BirFireAttack = "Down_Attack2";

        /// <summary>
        /// Prophet角色控制器
        /// </summary>
        private ProphetController _prophetController;

        /// <summary>
        /// 是否喷发毒雾攻击
        /// </summary>
        private bool _isSpellAttack = false;

        /// <summary>
        /// 是否召唤蝙蝠攻击
        /// </summary>
        private bool _isBatSkillAttack = false;

        /// <summary>
        /// 是否放下魔方攻击
        /// </summary>
        private bool _isBirFireAttack = false;

        /// <summary>
        /// 敌人跟随角色行为
        /// </summary>
        private EnemyFollowCharBehaviour _enemyFollowCharBehaviour;

        /// <summary>
        /// 是否移动
        /// </summary>
        private bool _isMoving = false;

        /// <summary>
        /// 是否死亡
        /// </summary>
        private bool _isDead = false;

        /// <summary>
        /// 声音管理器组件
        /// </summary>
        private ABrivenex.AC.Manager.SoundManager _soundManager;

        /// <summary>
        /// 死亡声音
        /// </summary>
        private string _soundDeathName = "Prophet_Death";

        protected override void Start()
        {
            base.Start();

            // The controller is looked up across the whole scene, not among the parents. If none
            // is found, no handlers are attached and only the idle loop plays.
            _prophetController = FindObjectOfType<ProphetController>();
            _soundManager = GetComponent<ABrivenex.AC.Manager.SoundManager>();

            if (_prophetController != null)
            {
                //是否正在喷发毒雾状态
                _prophetController.OnSpellMagicAttacked += (s, t) =>
                {
                    if (!_isDead)
                    {
                        _isSpellAttack = true;
                        // Spell and bat clips are named from the facing plus the attack name with
                        // suffix 0 or 1, e.g. "Down_{attack}0" when facing Down.
                        Spine.TrackEntry attackTrack = SetAnimationName(string.Format("{0}0", GetAnimtionName(AttackAnimationName)), false, 5, false, true);
                        if (attackTrack != null)
                        {
                            attackTrack.Complete += SpellTrack_Complete;
                        }
                    }
                };

                //是否正在召唤蝙蝠技能
                _prophetController.OnBatSkillAttacked += (s, t) =>
                {
                    if (!_isDead)
                    {
                        _isBatSkillAttack = true;
                        // The controller's IsBatAttacking mirrors the local flag and is cleared
                        // again in IsBatSkillTrack_Complete.
                        _prophetController.IsBatAttacking = true;

                        Spine.TrackEntry attackTrack = SetAnimationName(string.Format("{0}1", GetAnimtionName(AttackAnimationName)), false, 5, false, true);
                        if (attackTrack != null)
                        {
                            attackTrack.Event += IsBatSkillTrack_Event;
                            attackTrack.Complete += IsBatSkillTrack_Complete;
                        }
                    }
                };

                //是否正在放下魔方状态
                _prophetController.OnBirFireAttacked += (s, t) =>
                {
                    if (!_isDead)
                    {
                        _isBirFireAttack = true;

                        _prophetController.IsAttackBirFire = true;

                        // The follow behaviour is fetched from the parents at this point. Setting
                        // CanRun to false keeps the boss still until IsBirFirelTrack_Complete
                        // restores it.
                        _enemyFollowCharBehaviour = gameObject.GetComponentInParent<EnemyFollowCharBehaviour>();
                        if (_enemyFollowCharBehaviour != null)
                        {
                            _enemyFollowCharBehaviour.CanRun = false;
                        }

                        // Uses the fixed BirFireAttack name, so this clip ignores the current
                        // facing.
                        Spine.TrackEntry attackTrack = SetAnimationName(BirFireAttack, false, 5, false, true);
                        if (attackTrack != null)
                        {
                            attackTrack.Event += IsBirFirelTrack_Event;
                            attackTrack.Complete += IsBirFirelTrack_Complete;
                        }
                    }

                };

                //大师开始追赶过来
                _prophetController.OnStageSeconded += (s, t) =>
                {
                    if (!_isDead)
                    {
                        // Only caches the parent follow behaviour; no animation changes here.
                        _enemyFollowCharBehaviour = gameObject.GetComponentInParent<EnemyFollowCharBehaviour>();
                    }
                };

                //第四阶段召唤杯
                _prophetController.OnFourthBirFireAttacked += (s, t) =>
                {
                    if (!_isDead)
                    {
                        _isBirFireAttack = true;

                        // Unlike the first BirFire path, this one leaves IsAttackBirFire and the
                        // follow behaviour untouched and requests no idle on completion. Update
                        // returns to idle once the flag clears.
                        Spine.TrackEntry attackTrack = SetAnimationName(BirFireAttack, false, 5, false, false);
                        if (attackTrack != null)
                        {
                            attackTrack.Event += IsFourthBirFirelTrack_Event;
                            attackTrack.Complete += IsFourthBirFirelTrack_Complete;
                        }
                    }

                };

            }
        }

        /// <summary>
        /// 第四阶段召唤杯完毕执行逻辑
        /// </summary>
        private void IsFourthBirFirelTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isBirFireAttack = false;
            // The flag is cleared before the controller is notified, so the next frame's Update
            // can request idle again.
            _prophetController.OnFourthBirFireAttackCompleteedEvent();
        }

        /// <summary>
        /// 魔方第几个动画播放事件
        /// </summary>
        private void IsFourthBirFirelTrack_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _prophetController.OnFourthSprinkleBirFireAttackedEvent();
            }
        }

        /// <summary>
        /// 魔方第几个动画播放事件
        /// </summary>
        private void IsBirFirelTrack_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {

            if (e.ToString() == AttackAnimationName)
            {
                _prophetController.OnSprinkleBirFireAttackedEvent();
            }
        }

        /// <summary>
        /// 是否放下魔方攻击
        /// </summary>
        private void IsBirFirelTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isBirFireAttack = false;
            // Order on completion: local flag, then the controller's completion event, then the
            // controller flag, then following resumes and idle starts.
            _prophetController.OnBirFireAttackCompleteedEvent();
            _prophetController.IsAttackBirFire = false;

            if (_enemyFollowCharBehaviour != null)
            {
                _enemyFollowCharBehaviour.CanRun = true;
            }

            SetAnimationName(GetAnimtionName(IdleAnimationName), true, 1);
        }

        /// <summary>
        /// 是否召唤动作
        /// </summary>
        private void IsBatSkillTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isBatSkillAttack = false;
            _prophetController.IsBatAttacking = false;
            SetAnimationName(GetAnimtionName(IdleAnimationName), true, 1);
        }

        /// <summary>
        /// 播放召唤动作事件
        /// </summary>
        private void IsBatSkillTrack_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            // The bat summon happens at the key named like the attack, partway through the clip.
            if (e.ToString() == AttackAnimationName)
            {
                _prophetController.OnGenerateBatSkillEffectedEvent();//召唤蝙蝠
            }
        }

        /// <summary>
        /// 喷发轨迹结束
        /// </summary>
        private void SpellTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isSpellAttack = false;
            SetAnimationName(GetAnimtionName(IdleAnimationName), true, 1);
        }

        /// <summary>
        /// 死亡时执行 父定义好的逻辑
        /// </summary>
        protected override void OnPreviewDestroy(object sender, DestroyCharEventArgs e)
        {
            // Set before the base call so that Update and every attack handler stop immediately.
            // The death sound plays only if a SoundManager sits on this same object.
            _isDead = true;
            base.OnPreviewDestroy(sender, e);

            if (_soundManager != null)
            {
                _soundManager.PlaySound(_soundDeathName, false);
            }
        }

        protected override void Update()
        {
            // Any active attack or death leaves the current clip alone. Otherwise idle for the
            // current facing is requested every frame.
            if (_isSpellAttack || _isBatSkillAttack || _isBirFireAttack || _isDead)
            {
                return;
            }

            SetAnimationName(GetAnimtionName(IdleAnimationName), true, 1);
        }

        /// <summary>
        /// 获取动画状态 new
        /// </summary>
        private string GetAnimtionName(string anim)
        {
            anim = string.Format("{0}_{1}", CharBasic.CurrentDir, anim);
            return anim;
        }

        /// <summary>
        /// 播放Idle动作
        /// </summary>
        public void PlayIdle()
        {
            // Public entry for other components; it does not check the busy or death flags.
            SetAnimationName(GetAnimtionName(IdleAnimationName), true, 1);
        }
    }
}
