/*
 * Plays a boss's idle loop and its two attack clips, and forwards each clip's timeline events to
 * the boss controller as damage calls. The _isAttackComplete flag starts true, which lets Update
 * keep requesting idle. Either controller attack event clears the flag and plays "{attack}0" or
 * "{attack}1", and that clip's completion sets it again. Idle events named Wing play a swing sound
 * through MasterAudio.
 */
using Assets.Scripts.Controller.Boss;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    /// <summary>
    /// 撒旦动画控制器
    /// </summary>
    public class LuciFerSpineAnimController : Brivenex.AC.Controller.Animation.CharSpineAnimController
    {
        /// <summary>
        /// 撒旦死亡声音类型
        /// </summary>
        private const string _deathSoundType = "BossDeath";
        /// <summary>
        /// 撒旦战斗动作声音 
        /// </summary>
        private const string _actionSoundType = "BossAction";

        /// <summary>
        /// Lucifer角色控制器
        /// </summary>
        private LuciferController _luciferController;
        /// <summary>
        /// 是否攻击完毕
        /// </summary>
        private bool _isAttackComplete = true;

        protected override void Start()
        {
            base.Start();

            _luciferController = GetComponentInParent<LuciferController>();

            _luciferController.OnCreateTheEndResulted += (s, t) =>
            {
                _isAttackComplete = false;
                //播放播发
                Spine.TrackEntry attackTrack = SetAnimationName(string.Format("{0}0", AttackAnimationName), false, 5);
                if (attackTrack != null)
                {
                    attackTrack.Event += TheEndresult_Event;
                    attackTrack.Complete += TheEndresult_Complete;
                }
            };

            _luciferController.OnCreateAurored += (s, t) =>
            {
                _isAttackComplete = false;
                //播放播发
                Spine.TrackEntry attackTrack = SetAnimationName(string.Format("{0}1", AttackAnimationName), false, 5);
                if (attackTrack != null)
                {
                    attackTrack.Event += Auror_Event;
                    attackTrack.Complete += Auror_Complete;
                }
            };
        }

        protected override void Update()
        {
            if (_isAttackComplete)
            {
                // Runs every frame while no attack is playing, and each returned track entry gets
                // IdleTrack_Event attached.
                Spine.TrackEntry idleTrack = SetAnimationName(IdleAnimationName, true, 1);
                if (idleTrack != null)
                {
                    idleTrack.Event += IdleTrack_Event;
                }
            }
        }

        private void IdleTrack_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == "Wing")
            {
                // Plays the Swing_To_Incite variation of the BossAction group at full volume, with
                // no pitch override and no delay.
                MasterAudio.PlaySound(_actionSoundType, 1.0f, null, 0, "Swing_To_Incite");
            }
        }

        private void TheEndresult_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            // Damage is applied at the key named like the attack animation, not at the start of
            // the clip.
            if (e.ToString() == AttackAnimationName)
            {
                _luciferController.OnTheEndResultDamageAttackedEvent();
            }
        }

        private void TheEndresult_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isAttackComplete = true;
        }

        private void Auror_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _luciferController.OnAurorDamageAttackedEvent();
            }
        }

        private void Auror_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isAttackComplete = true;
        }
        protected override void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            // Base OnPreviewDestroy is not called; only the non-looping death clip plays.
            SetAnimationName(DeathAnimationName, false, 7);
        }
    }
}
