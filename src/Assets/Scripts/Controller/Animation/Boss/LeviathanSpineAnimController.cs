/*
 * Drives the boss's Spine clips, its colliders and a water shader value from events raised by its
 * point-random AI and its controller. Start gets the combat target finder from the service
 * locator, finds the related components, then subscribes one handler per event: appear on rising,
 * disappear on drop, attack on ready, and a looping idle on return to idle. GetAnimName adds a
 * Left or Right prefix to clip names from the target direction. Each LateUpdate writes a value
 * based on camera height into the first material.
 */
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.Ai.Boss;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Service.AI;
using Brivenex.AC.Utility;
using System;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Boss
{
    /// <summary>
    /// 海神动画控制器
    /// </summary>
    public class LeviathanSpineAnimController : CharSpineAnimController
    {
        /// <summary>
        /// 战斗目标查找AI
        /// </summary>
        private CombatTargetFindingAi _combatTargetFindingAi;
        /// <summary>
        /// 角色冒头AI
        /// </summary>
        private LeviathanPointRandomAI _leviathanPointRandomAI;
        /// <summary>
        /// 角色控制器
        /// </summary>
        private LeviathanController _leviathanController;
        /// <summary>
        /// 碰撞器组件
        /// </summary>
        private Collider[] _colliderSet;
        /// <summary>
        /// 网格渲染组件
        /// </summary>
        private MeshRenderer _meshRenderer;
        /// <summary>
        /// 摄像机跟随组件
        /// </summary>
        private CameraFollowBehaviour _cameraFollowBehaviour;
        /// <summary>
        /// 水的上下偏移量
        /// </summary>
        public float Pos_Y = 300f;
        /// <summary>
        /// Pro参数名称
        /// </summary>
        private string _shaderproName = "posy";

        protected override void Start()
        {
            base.Start();

            // Registering before GetInstance ensures the lookup below can resolve the service even
            // when no other component registered it first.
            if (!CharBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                CharBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }

            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            _leviathanPointRandomAI = GetComponentInParent<LeviathanPointRandomAI>();
            _colliderSet = GetComponentsInParent<Collider>();
            _meshRenderer = GetComponent<MeshRenderer>();
            _leviathanController = GetComponentInParent<LeviathanController>();
            // These lookups must run before the subscriptions below, because every handler
            // dereferences these fields.
            _cameraFollowBehaviour = FindObjectOfType<CameraFollowBehaviour>();

            //冒出事件
            _leviathanPointRandomAI.OnTargetRisinged += (s, t) =>
            {
                // Colliders are re-enabled on rising only when IsMain is false; the drop handler
                // disables them unconditionally.
                if (!_leviathanPointRandomAI.IsMain)
                {
                    foreach (Collider collider in _colliderSet)
                    {
                        collider.enabled = true;
                    }
                }

                // Randomvalue 0 or 2 selects the Right appear clip, 1 or 3 the Left one; any other
                // value plays nothing.
                if (_leviathanPointRandomAI.Randomvalue == 0 || _leviathanPointRandomAI.Randomvalue == 2)
                {
                    SetAnimationName(string.Format("{0}_Appear", DirectionType.Right), false, 4);
                }
                else if (_leviathanPointRandomAI.Randomvalue == 1 || _leviathanPointRandomAI.Randomvalue == 3)
                {
                    SetAnimationName(string.Format("{0}_Appear", DirectionType.Left), false, 4);
                }
            };

            //回去事件
            _leviathanPointRandomAI.OnTargetDroped += (s, t) =>
            {
                foreach (Collider collider in _colliderSet)
                {
                    collider.enabled = false;
                }

                SetAnimationName(GetAnimName("Disappear"), false, 4);
            };

            _leviathanController.OnReadyAttackeed += (s, t) =>
                {
                    // The handler is attached to the returned track entry, so it only hears events
                    // from this attack playback; a null entry means nothing is attached.
                    Spine.TrackEntry attackTrack = SetAnimationName(GetAnimName(AttackAnimationName), false, 5);
                    if (attackTrack != null)
                    {
                        attackTrack.Event += Track_Event;
                    }
                };

            //如果远程AI回到IDLE状态那执行idle动画
            _leviathanPointRandomAI.OnReturnIdleed += (s, t) =>
                 {
                     SetAnimationName(GetAnimName(IdleAnimationName), true, 1);
                 };
        }

        /// <summary>
        /// 播放海神攻击动画Key结果
        /// </summary>
        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            // Fires the controller's water attack when the event's string form equals the attack
            // animation name.
            if (e.ToString() == AttackAnimationName)
            {
                //事件
                _leviathanController.OnNormalAttackWateredEvent();
            }
        }

        /// <summary>
        /// The empty override means the base class Update logic does not run for this character.
        /// </summary>
        protected override void Update()
        {
        }

        void LateUpdate()
        {
            GetPos_Y();
        }

        private void GetPos_Y()
        {
            // For Randomvalue outside 0 to 3 Pos_Y keeps its previous value.
            if (_leviathanPointRandomAI.Randomvalue == 0 || _leviathanPointRandomAI.Randomvalue == 1)
            {
                Pos_Y = 300f;
            }
            else if (_leviathanPointRandomAI.Randomvalue == 2 || _leviathanPointRandomAI.Randomvalue == 3)
            {
                Pos_Y = 1100f;
            }

            // Example: camera y of 10 with Pos_Y 300 gives 10 * 30.84 + 300 = 608.4.
            var value = _cameraFollowBehaviour.gameObject.transform.position.y * 30.84f + Pos_Y;

            _meshRenderer.materials[0].SetFloat(_shaderproName, value);
        }

        private string GetAnimName(string anim)
        {
            // The prefix is opposite to the sign: a negative x, such as -0.5 with "Disappear",
            // gives "Right_Disappear", and a positive x gives Left.
            if (_combatTargetFindingAi.TargetDir.x < 0)
            {
                anim = String.Format("{0}_{1}", DirectionType.Right, anim);
            }
            else if (_combatTargetFindingAi.TargetDir.x > 0)
            {
                anim = String.Format("{0}_{1}", DirectionType.Left, anim);
            }
            else
            {
                // With x exactly zero, a Left or Right CurrentDir is reused; any other direction
                // falls back to Right.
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

        /// <summary>
        /// 角色死亡时不删除刚体
        /// </summary>
        protected override void OnPreviewDestroy(object sender, EventArgs.DestroyCharEventArgs e)
        {
            // The base implementation is not called; only the direction-prefixed death clip is
            // played, once, on track 7.
            SetAnimationName(GetAnimName(DeathAnimationName), false, 7);
        }
    }
}
