/*
 * Keeps a boss on its idle loop and plays its Skill clip each time a rotation behaviour raises its
 * turntable event. The rotation behaviour is looked up on the object that holds the scene's
 * ChangeTextureBehaviour; if either one is absent, the Skill clip never plays.
 */
using Assets.Scripts.Behaviour.Boss.Red;
using Brivenex.AC.Controller.Animation;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    /// <summary>
    /// 死厌魔王动画控制器
    /// </summary>
    public class RedAnimController : CharSpineAnimController
    {
        /// <summary>
        /// 死厌转盘动作
        /// </summary>
        protected const string SkillAnimationName = "Skill";

        /// <summary>
        /// 改变纹理行为
        /// </summary>
        private ChangeTextureBehaviour _changeTextureBehaviour;

        protected override void Start()
        {
            base.Start();

            _changeTextureBehaviour = FindObjectOfType<ChangeTextureBehaviour>();

            if (_changeTextureBehaviour != null)
            {
                //旋转自身行为
                var rotationBySeftBehaviour = _changeTextureBehaviour.GetComponent<RotationBySeftBehaviour>();

                if (rotationBySeftBehaviour != null)
                {
                    rotationBySeftBehaviour.OnTurntableed += (s, t) =>
                    {
                        //Skill
                        Spine.TrackEntry atttrack1 = SetAnimationName(SkillAnimationName, false, 4);
                    };
                }
            }
        }

        protected override void Update()
        {
            // Base Update is not called; idle is requested anew every frame.
            SetAnimationName(IdleAnimationName, true);
        }
    }
}
