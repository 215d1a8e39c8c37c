/*
 * Animates one segment of the she-worm. When its random-point AI reports a new point, the segment
 * enables the colliders on itself and its parents and plays the idle clip once. At the Spine event
 * named like the attack clip it fires the combat service's range attack, and when the clip
 * completes it disables the colliders. Update is empty, so these appearances drive all animation.
 * On destruction, the segment sets the worm behaviour's IsBody or IsTail according to the AI
 * object's name.
 */
using System;
using Brivenex.AC.Behaviour.AI.Enemy;
using Brivenex.AC.Behaviour.Enemy;
using Brivenex.AC.Behaviour.SkillBehaviorTree;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;
using Spine;
namespace Brivenex.AC.Controller.Animation.Enemy
{
    public class TheSheWormAnimController : CharSpineAnimController
    {
        private EnemyRandomPointAppearAI _enemyRandomPointAppearAI;
        private EnemyNormalCombatService _enemyNormalCombatService;
        private Collider[] _colliderSet;
        private EnemyTheSheWormBehaviour _enemyTheSheWormBehaviour;
        protected override void Start()
        {
            base.Start();
            _colliderSet = GetComponentsInParent<Collider>();
            _enemyRandomPointAppearAI = GetComponentInParent<EnemyRandomPointAppearAI>();
            // The worm behaviour is searched for above the AI's object, not above this one.
            _enemyTheSheWormBehaviour = _enemyRandomPointAppearAI.GetComponentInParent<EnemyTheSheWormBehaviour>();
            if (RangeCombatService != null)
            {
                // The as-cast leaves this null for other service types, and the attack event
                // handler needs it.
                _enemyNormalCombatService = RangeCombatService as EnemyNormalCombatService;
            }
            
            _enemyRandomPointAppearAI.OnGetRandomPointed += (s, t) =>
            {
                foreach (Collider item in _colliderSet)
                {
                    item.enabled = true;
                }
                // Plays idle once rather than looping, so its completion marks the end of the
                // appearance and switches the colliders off.
                var track = SetAnimationName(IdleAnimationName, false, 2, false, true);
                if(track!=null)
                {
                    track.Event += Track_Event;
                    track.Complete += Track_Complete;
                }
            };         
        }

        private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
        {
            foreach (Collider item in _colliderSet)
            {
                item.enabled = false;
            }
        }

        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _enemyNormalCombatService.OnEnemyRangeComFireedEvent();
            }
        }

        protected override void Update()
        {

        }


        protected override void OnPreviewDestroy(object sender, EventArgs.DestroyCharEventArgs e)
        {
            // Simply defers to the base handling.
            base.OnPreviewDestroy(sender, e);
            
            
        }

        void OnDestroy()
        {
            // Skips the marking when Start never found the AI.
            if (_enemyRandomPointAppearAI != null)
            {
                // The name check is case-sensitive: an AI object whose name contains Body marks
                // the body segment, and any other name marks the tail.
                if (_enemyRandomPointAppearAI.gameObject.name.Contains("Body"))
                    _enemyTheSheWormBehaviour.IsBody = true;
                else
                    _enemyTheSheWormBehaviour.IsTail = true;
            }
            
          
        }
    }
}
