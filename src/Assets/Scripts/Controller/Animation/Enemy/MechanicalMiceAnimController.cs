/*
 * Animates the mechanical mouse. Each frame it loops idle facing its last horizontal movement. An
 * alarm event plays a sound and a one-shot warning facing the combat target. An explosion event
 * sets the death flag and plays the death clip facing the target. It registers
 * CombatTargetFindingAi in the character's service locator when absent and reads its TargetDir for
 * the target-facing names. Death comes only from the explosion event, because the preview-destroy
 * hook is left empty.
 */
using Brivenex.AC.Behaviour.Enemy;
using Brivenex.AC.Common;
using Brivenex.AC.Service.AI;
using UnityEngine;


namespace Brivenex.AC.Controller.Animation.Enemy
{

    public class MechanicalMiceAnimController : CharSpineAnimController
    {
        /// <summary>
        /// Base name of the alarm clip; ByCombatGetAnimName adds the direction prefix.
        /// </summary>
        protected const string WarningAnimationName = "Warning";
        private CombatTargetFindingAi _combatTargetFindingAi;
        private EnemyMechanicalMiceBehaviour _enemyMechanicalMiceBehaviour;
        private bool _isDead;
        private Interface.IMoveService _iMoveService;
        private AudioSource _audioSource;


        protected override void Start()
        {
            base.Start();
            if (!CharBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                CharBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            _enemyMechanicalMiceBehaviour = GetComponentInParent<EnemyMechanicalMiceBehaviour>();
            // The AudioSource must sit on this same object, since the alarm handler plays it.
            _audioSource = GetComponent<AudioSource>();

            _enemyMechanicalMiceBehaviour.OnRaiseAlarmed += (s, t) =>
            {
                _audioSource.Play();
                SetAnimationName(ByCombatGetAnimName(WarningAnimationName), false, 4);
            };
            _enemyMechanicalMiceBehaviour.OnExplosionDestoryed += (s, t) =>
            {
                // Set before the death clip so that Update stops looping idle over it.
                _isDead = true;
                SetAnimationName(ByCombatGetAnimName(DeathAnimationName), false, 7);
            };
        }

        protected override void Update()
        {
            if (_isDead)
                return;

            // Idle is set every frame, even while moving; no walk clip is ever chosen.
            SetAnimationName(GetAnimName(IdleAnimationName), true, 1);
        }

        /// <summary>
        /// Empty override, so the base preview-destroy handling is not run for this enemy.
        /// </summary>
        protected override void OnPreviewDestroy(object sender, EventArgs.DestroyCharEventArgs e)
        {



        }


        private string GetAnimName(string anim)
        {

            // The sign of LastMoveDir.x decides the side. At zero, a Left or Right CurrentDir is
            // used, and any other facing falls back to Right.
            if (MoveService.LastMoveDir.x > 0)
            {
                anim = string.Format("{0}_{1}", DirectionType.Right, anim);
            }
            else if (MoveService.LastMoveDir.x < 0)
            {
                anim = string.Format("{0}_{1}", DirectionType.Left, anim);
            }
            else
            {
                if (CharBasic.CurrentDir == DirectionType.Left || CharBasic.CurrentDir == DirectionType.Right)
                {
                    anim = string.Format("{0}_{1}", CharBasic.CurrentDir, anim);
                    return anim;
                }
                else
                {
                    anim = string.Format("{0}_{1}", DirectionType.Right, anim);
                }

            }
            return anim;
        }

        private string ByCombatGetAnimName(string anim)
        {
            // The mapping is mirrored: a target to the left (x < 0) gives Right_, and any other x,
            // zero included, gives Left_. Example: TargetDir.x = 0.7 turns Warning into
            // Left_Warning.
            if (_combatTargetFindingAi.TargetDir.x < 0)
            {
                anim = string.Format("{0}_{1}", DirectionType.Right, anim);
            }
            else
            {
                anim = string.Format("{0}_{1}", DirectionType.Left, anim);
            }
            return anim;
        }
    }
}
