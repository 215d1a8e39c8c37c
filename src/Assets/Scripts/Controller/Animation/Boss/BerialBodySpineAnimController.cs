/*
 * Adds the Berial boss's awake, ranged-attack and death animations on top of the enemy Spine
 * controller. Start wires three sources. The combat service's ready-to-fire event starts the
 * attack, the scene's BerialController triggers the awake animation and sound, and the
 * partial-damage manager triggers death. When the awake track completes, it calls back into
 * BerialController to begin combat. The attack's Spine event raises the fire event on the combat
 * service, so the shot is timed by the animation.
 */
using Brivenex.AC.Controller.Animation.Enemy;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.EventArgs;
using Brivenex.AC.PartialDamage;
using Brivenex.AC.Service.RangeCombat;
using Spine;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Boss
{
    public  class BerialBodySpineAnimController : EnemySpineAnimController
    {
       
        private ManagePartialDamageBehaviour _managePartialDamageBehaviour;
        private EnemyNormalCombatService _enemyNormalCombatService;
        private BerialController _berialController;
        private AudioSource _audioSource;

        /// <summary>
        /// Pairs the Awake name with track DefaultTrackID + 6 for SetAnimation. Reading the const
        /// declared below works because consts are resolved at compile time.
        /// </summary>
        protected static readonly KeyValuePair<string, int> AwakeAnimation = new KeyValuePair<string, int>(AwakeAnimationName, DefaultTrackID + 6);

        protected const string AwakeAnimationName = "Awake";

        protected override void Start()
        {
            base.Start();

            _berialController = FindObjectOfType<BerialController>();
    

            if (RangeCombatService != null)
            {
                _enemyNormalCombatService = RangeCombatService as EnemyNormalCombatService;
                _enemyNormalCombatService.OnReadyFired += OnReadyFire1;
            }

            _audioSource = GetComponent<AudioSource>();


            _berialController.OnAwakeed += delegate
            {

                var trackEntry = SetAnimation(AwakeAnimation, false, false, false);


                if (trackEntry != null)
                {

                    trackEntry.Complete += AwakeTrack_Complete;
                }

                if (_audioSource)
                {
                    _audioSource.Play();
                }
            };


            _managePartialDamageBehaviour = FindObjectOfType<ManagePartialDamageBehaviour>();
            _managePartialDamageBehaviour.OnPreviewDestroy += delegate
            {

                SetAnimation(DeathAnimation, false, false, false);

            };



        }

        private void AwakeTrack_Complete(global::Spine.AnimationState state, int trackIndex, int loopCount)
        {
            _berialController.OnBeginToCombatedEvent();
        }

        /// <summary>
        /// Left empty so the base class's per-frame animation logic does not run for this body.
        /// </summary>
        protected override void Update()
        {
           
        }

        private  void OnReadyFire1(object sender, System.EventArgs e)
        {

            var track = SetAnimation(AttackAnimation,true,false,true);

            if (track != null)
            {
                track.Event += Track_Event;
            }

        }

      
        private void Track_Event(global::Spine.AnimationState state, int trackIndex, global::Spine.Event e)
        {
            // Fires only for a Spine event whose string form equals AttackAnimationName; other
            // events on the attack track are ignored.
            if (e.ToString() == AttackAnimationName)
            {
                _enemyNormalCombatService.OnEnemyRangeComFireedEvent();
            }
        }

    }
}
