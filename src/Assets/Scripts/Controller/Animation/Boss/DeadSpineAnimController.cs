/*
 * Animates the Death boss through its idle, state-change, flash and death animations and toggles
 * the parent colliders around the transitions. Events from the scene's DeathController drive it. A
 * state change and a flash hide both disable every collider, and completion of the Change or
 * Flash_Forward track enables them again. After the state change, Update swaps to the second idle
 * on its own track, and death stops Update altogether.
 */
using Assets.Scripts.Controller.Boss;
using Brivenex.AC.Controller;
using Brivenex.AC.EventArgs;
using Brivenex.AC.PartialDamage;
using Spine;
using UnityEngine;

namespace Assets.Scripts.Controller.Animation.Boss
{
    class  DeadSpineAnimController : Brivenex.AC.Controller.Animation.CharSpineAnimController
    {
        protected const string FlashAnimationName = "Flash";
        protected const string ChangeStateAnimationName = "Change";
        protected const string DisappearAnimationName = "disappear";

        private DeathController _deathController;
        private bool _isChangState;
        private bool _isDead;
        private Collider[] _collider;

        protected override void Start()
        {
            base.Start();

            _deathController = FindObjectOfType<DeathController>();
            // GetComponentsInParent also includes colliders on this object itself.
            _collider = GetComponentsInParent<Collider>();

            _deathController.OnStateChangeed += delegate
            {
                foreach (var item in _collider)
                {
                    item.enabled = false;
                }

                var track = SetAnimationName(ChangeStateAnimationName, false, DefaultTrackID + 8, false, false);

                if(track !=null)
                {
                    track.Complete += ChangeTrack_Complete;
                }
                // Set after the Change track starts and never cleared, so the switch to the second
                // idle is one-way.
                _isChangState = true;
            };

            _deathController.OnFlashHideed += delegate
            {
                foreach (var item in _collider)
                {
                    item.enabled = false;
                }

                // Flash_Stop has no completion handler, so colliders stay off until the next
                // Flash_Forward or Change completes.
                SetAnimationName(FlashAnimationName+"_Stop", false, DefaultTrackID + 6, false, false);
                
            };

            _deathController.OnFlashShowed += delegate
            {
                var track = SetAnimationName(FlashAnimationName + "_Forward", false, DefaultTrackID + 6, false, false);

                if (track !=null)
                {
                    track.Complete += FlashForTrack_Complete;
                }
            };


        }

        private void FlashForTrack_Complete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
            foreach (var item in _collider)
            {
                item.enabled = true;
            }
        }

        private void ChangeTrack_Complete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
            foreach (var item in _collider)
            {
                item.enabled = true;
            }
        }

        protected override void Update()
        {
            if (_isDead)
            {
                return;
            }

            // Each idle has its own track: DefaultTrackID + 1 before the change and DefaultTrackID
            // + 2 after. The second idle is IdleAnimationName with 2 appended.
            if(!_isChangState)
            {
                SetAnimationName(IdleAnimationName, true, DefaultTrackID + 1, false, false);
            }
            else
            {
                SetAnimationName(IdleAnimationName + "2", true, DefaultTrackID + 2, false, false);
            }



        }

        protected override void OnPreviewDestroy(object sender, DestroyCharEventArgs e)
        {
            
            // Death plays on DefaultTrackID + 9, a higher track index than any other used here.
            SetAnimationName(DeathAnimationName, false, DefaultTrackID + 9, false, false);
            _isDead = true;
        }
    }
}
