/*
 * General enemy animation controller that plays idle, walk, attack and death clips. Each clip name
 * gets a direction prefix chosen by DirectionSupport from the facing, the last move direction or
 * the combat target direction. Facing changes also shift the mesh's sorting order around its
 * starting value. When the range combat service is ready to fire, the Attack clip plays and its
 * Attack event tells the service to fire; with IsNoAttackEvent the shot is marked valid without
 * any clip.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Service.AI;
using Brivenex.AC.Service.RangeCombat;
using System;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class EnemySpineAnimController : CharSpineAnimController
    {
        /// <summary>
        /// Chooses how GetAnimationName prefixes clip names; any value outside the handled cases
        /// throws.
        /// </summary>
        public AnimationDirectionType DirectionSupport;
        /// <summary>
        /// When true, Update requests nothing and leaves clip changes to events.
        /// </summary>
        public bool NoUpdateAnim;
        /// <summary>
        /// When true, a moving enemy still shows Idle instead of Walk.
        /// </summary>
        public bool IsAlwayIdle;
        public bool SupportTriggerFire;
        /// <summary>
        /// When true, OnReadyFire sets Valid directly and plays no attack clip.
        /// </summary>
        public bool IsNoAttackEvent;
        private bool _isDead;

        private MeshRenderer _meshRenderer;
        private int _oriLayer;
        private EnemyNormalCombatService _enemyNormalCombatService;
        private CombatTargetFindingAi _combatTargetFindingAi;

        protected override void Start()
        {
            base.Start();

            _meshRenderer = GetComponentInChildren<MeshRenderer>();
            // Baseline sorting order, recorded once, so direction changes offset from it rather
            // than accumulating.
            _oriLayer = _meshRenderer.sortingOrder;

            CharBasic.OnDirectionChanged += CharBasic_OnDirectionChanged;
            if (RangeCombatService != null)
            {
                _enemyNormalCombatService = RangeCombatService as EnemyNormalCombatService;
                _enemyNormalCombatService.OnReadyFired += OnReadyFire;
                _enemyNormalCombatService.IsSupportAnimationTrigger = SupportTriggerFire;
            }

            if (!CharBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                CharBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();

        }

        private void CharBasic_OnDirectionChanged(object sender, System.EventArgs e)
        {
            // Facing down draws one below the baseline and facing up one above; for example, a
            // baseline of 10 gives 9 or 11, and left or right restores 10. Any other direction
            // value throws.
            switch (CharBasic.CurrentDir)
            {
                case DirectionType.Down:
                    _meshRenderer.sortingOrder = _oriLayer - 1;
                    break;
                case DirectionType.Left:
                    _meshRenderer.sortingOrder = _oriLayer;
                    break;
                case DirectionType.Right:
                    _meshRenderer.sortingOrder = _oriLayer;
                    break;
                case DirectionType.Up:
                    _meshRenderer.sortingOrder = _oriLayer + 1;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void Update()
        {
            if (_isDead)
                return;
            if (NoUpdateAnim)
                return;
            if (MoveService == null || !MoveService.IsMove)
            {
                SetAnimation(IdleAnimation, true);
            }
            else
            {
                if (IsAlwayIdle)
                {
                    SetAnimation(IdleAnimation, true);
                }
                else
                {
                    SetAnimation(WalkAnimation, true);
                }
            }
        }

        protected void OnReadyFire(object sender, System.EventArgs e)
        {
            if (IsNoAttackEvent)
            {
                _enemyNormalCombatService.Valid = true;
            }
            else
            {
                // Attack at level 5 outranks the per-frame idle/walk requests until it completes;
                // a null entry means no Attack event handler is attached for this request.
                var entry = SetAnimation(AttackAnimation, false);
                if (entry != null)
                    entry.Event += Track_Event;
            }
        }

        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            // Fires the service's shot when the clip reaches the Spine event named Attack.
            if (e.ToString() == AttackAnimationName)
            {
                _enemyNormalCombatService.OnEnemyRangeComFireedEvent();
            }
        }
        protected override void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            // Death starts before the flag is set, and from then on Update stops issuing idle or
            // walk requests.
            SetAnimation(DeathAnimation, false);
            _isDead = true;
        }

        protected override string GetAnimationName(string anim)
        {
            switch (DirectionSupport)
            {
                // Example: facing Down turns Idle into Down_Idle.
                case AnimationDirectionType.All:
                    anim = string.Format("{0}_{1}", CharBasic.CurrentDir, anim);
                    break;
                case AnimationDirectionType.None:
                    break;
                case AnimationDirectionType.Horizontal:
                    // The sign of the last move's x wins: x > 0 gives Right_Walk and x < 0 gives
                    // Left_Walk. With no move service or x == 0, the facing is used if it is Left
                    // or Right, and Right otherwise.
                    if (MoveService != null && MoveService.LastMoveDir.x > 0)
                    {
                        anim = string.Format("{0}_{1}", DirectionType.Right, anim);
                    }
                    else if (MoveService != null && MoveService.LastMoveDir.x < 0)
                    {
                        anim = string.Format("{0}_{1}", DirectionType.Left, anim);
                    }
                    else
                    {
                        if (CharBasic.CurrentDir == DirectionType.Left || CharBasic.CurrentDir == DirectionType.Right)
                        {
                            return string.Format("{0}_{1}", CharBasic.CurrentDir, anim);
                        }
                        return string.Format("{0}_{1}", DirectionType.Right, anim);
                    }
                    break;

                case AnimationDirectionType.Vertical:
                    // Needs a move service. y > 0 gives the Up_ prefix, and anything else, 0
                    // included, gives Down_.
                    if (MoveService.LastMoveDir.y > 0)
                    {
                        anim = string.Format("{0}_{1}", DirectionType.Up, anim);
                    }
                    else
                    {
                        anim = string.Format("{0}_{1}", DirectionType.Down, anim);
                    }
                    break;
                // Follows the combat target: a negative TargetDir.x gives Right_ and any other
                // value gives Left_. Without a target-finding AI the prefix is Left_.
                case AnimationDirectionType.CombatHorizontal:
                    if (_combatTargetFindingAi != null)
                    {
                        if (_combatTargetFindingAi.TargetDir.x < 0)
                        {
                            anim = string.Format("{0}_{1}", DirectionType.Right, anim);
                        }
                        else
                        {
                            anim = string.Format("{0}_{1}", DirectionType.Left, anim);
                        }
                    }
                    else
                    {
                        anim = string.Format("{0}_{1}", DirectionType.Left, anim);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return anim;
        }


    }
}
