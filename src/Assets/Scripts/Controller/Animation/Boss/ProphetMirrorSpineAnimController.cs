/*
 * Animates the mirrored Prophet boss. Every frame it sets an idle animation named after the
 * character's current direction, except while the cube-dropping attack plays. The first
 * ProphetController in the scene raises OnBirFireAttacked, which sets _isBirFireAttack and starts
 * Down_Attack2. The Complete handler on that track clears the flag, so Update returns to idle.
 */
using Assets.Scripts.Controller.Boss;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.EventArgs;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    /// <summary>
    /// 镜像大天师动画控制器
    /// </summary>
    public class ProphetMirrorSpineAnimController : CharSpineAnimController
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
        /// 是否放下魔方攻击
        /// </summary>
        private bool _isBirFireAttack = false;

        protected override void Start()
        {
            base.Start();

            // FindObjectOfType searches the whole scene rather than the parent chain and returns
            // the first active match it finds.
            _prophetController = FindObjectOfType<ProphetController>();


            //是否正在放下魔方状态
            _prophetController.OnBirFireAttacked += (s, t) =>
                {
                    // The flag is raised before the attack starts, so Update stops re-setting idle
                    // from the next frame on.
                    _isBirFireAttack = true;
                    Spine.TrackEntry attackTrack = SetAnimationName(BirFireAttack, false, 5, false, true);
                    if (attackTrack != null)
                    {
                        // Clearing the flag depends on this handler, which is attached only when a
                        // track entry came back.
                        attackTrack.Complete += IsBirFirelTrack_Complete;
                    }
                };
        }

        /// <summary>
        /// 是否放下魔方攻击
        /// </summary>
        private void IsBirFirelTrack_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _isBirFireAttack = false;
        }

        /// <summary>
        /// Overrides Update without calling the base version, so all per-frame animation choice
        /// happens here.
        /// </summary>
        protected override void Update()
        {
            if (_isBirFireAttack)
            {
                return;
            }

            // For instance, a direction of Left with an idle name of Idle gives Left_Idle.
            SetAnimationName(GetAnimtionName(IdleAnimationName), true, 1);
        }

        /// <summary>
        /// 获取动画状态 new
        /// </summary>
        private string GetAnimtionName(string anim)
        {
            // Joins direction and animation with an underscore, so the Spine data must contain
            // names in the Direction_Anim form.
            anim = string.Format("{0}_{1}", CharBasic.CurrentDir, anim);
            return anim;
        }

    }
}
