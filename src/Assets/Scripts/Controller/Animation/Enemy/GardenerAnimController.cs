/*
 * Drives a gardener enemy's Spine animations. Each frame it picks a looping idle or walk clip. An
 * event from the plant behaviour found alongside the enemy switches to an attack clip. The
 * preview-destroy hook plays death once and sets a flag that stops the per-frame switching.
 * GetAnimName prefixes every clip name with Left or Right, and the side chosen for the attack is
 * written back to the plant behaviour.
 */
using System;
using UnityEngine;
using Brivenex.AC.Common;
using Spine;
using Brivenex.AC.Controller.Enemy;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class GardenerAnimController : CharSpineAnimController
    {
        private EnemyPlantBehaviour _enemyPlantBehaviour;
        private bool _isDead;

        protected override void Start()
        {
            base.Start();
            // Finds the EnemyController above this object, then searches that controller's whole
            // hierarchy for the plant behaviour. If none is found, the attack event is never
            // subscribed.
            _enemyPlantBehaviour = GetComponentInParent<EnemyController>().gameObject.GetComponentInChildren<EnemyPlantBehaviour>();
            if (_enemyPlantBehaviour != null)
                _enemyPlantBehaviour.OnPlantTargeted += OnPlantTargeted;
        }

        void OnPlantTargeted(object sender, System.EventArgs e)
        {
            SetAnimationName(GetAnimName(AttackAnimationName), true, 5);
            // IsLeftPlant follows the side chosen for the attack clip: a name such as Left_X sets
            // it true, and Right_X sets it false.
            if (GetAnimName(AttackAnimationName).Contains(DirectionType.Left.ToString()))
                _enemyPlantBehaviour.IsLeftPlant = true;
            else
                _enemyPlantBehaviour.IsLeftPlant = false; 
        }

        protected override void Update()
        {                      
            if (_isDead)
                return;
            // A missing MoveService counts as standing, so idle plays.
            if (MoveService == null || !MoveService.IsMove)
            {
                SetAnimationName(GetAnimName(IdleAnimationName), true, 1);
            }
            else
            {
                SetAnimationName(GetAnimName(WalkAnimationName), true, 1);
            }
        }

        protected override void OnPreviewDestroy(object sender, EventArgs.DestroyCharEventArgs e)
        {
            // Set before the death clip so that the next Update returns early instead of replacing
            // death with idle or walk.
            _isDead = true;
            SetAnimationName(GetAnimName(DeathAnimationName), false, 7);
        }

        private string GetAnimName(string anim)
        {

            // The sign of the last horizontal move decides the side. Only when it is exactly zero
            // does the facing in CharBasic decide, and any facing other than Left or Right, for
            // instance Up, falls back to Right. Example: LastMoveDir.x = -0.2 turns X into Left_X.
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
    }
}
