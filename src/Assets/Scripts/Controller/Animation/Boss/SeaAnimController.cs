/*
 * Keeps a boss on its idle loop and plays its Hit clip whenever any jar in the scene raises its
 * magic-to-boss event.
 */
using Brivenex.AC.Behaviour.Boss.Sea;
using Brivenex.AC.Controller.Animation;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    /// <summary>
    /// 海神动画控制器
    /// </summary>
    public class SeaAnimController : CharSpineAnimController
    {
        /// <summary>
        /// 海神被命中动作
        /// </summary>
        protected const string HitAnimationName = "Hit";

        /// <summary>
        /// 水瓶破碎行为
        /// </summary>
        private JarBreakUpBehaviour[] _jarBreakUpBehaviourSet;

        protected override void Start()
        {
            base.Start();

            // Jars are collected once at start, so only jars present then are subscribed, each
            // with its own handler.
            _jarBreakUpBehaviourSet = FindObjectsOfType<JarBreakUpBehaviour>();

            if (_jarBreakUpBehaviourSet != null)
            {
                foreach (JarBreakUpBehaviour jarBreakUpBehaviour in _jarBreakUpBehaviourSet)
                {
                    jarBreakUpBehaviour.OnMagicToBossed += (s, t) =>
                    {
                        //Hit
                        SetAnimationName(HitAnimationName, false, 6);
                    };
                }
            }
        }

        protected override void Update()
        {
            // Base Update is not called; idle is requested every frame.
            SetAnimationName(IdleAnimationName, true, 1);
        }
    }
}
