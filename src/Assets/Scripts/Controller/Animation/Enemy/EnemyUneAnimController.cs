/*
 * Animation controller for an enemy whose behaviour raises awake, first-stage and second-stage
 * events, on top of the usual ready-to-fire attack from the range combat service. Each stage picks
 * a numbered idle clip, Idle1 or Idle2, and death plays Death1 or Death2 depending on whether the
 * second stage is active. Without the behaviour component it falls back to the base idle/walk
 * update.
 */
using Brivenex.AC.Extension;
using Brivenex.AC.Service.RangeCombat;
using System;
using UnityEngine;

namespace Brivenex.AC.Controller.Animation.Enemy
{
    [RequireComponent(typeof(SkeletonAnimation))]
    public class EnemyUneAnimController : CharSpineAnimController
    {
        /// <summary>
        /// 觉醒的动画名字
        /// </summary>
        protected const string AwakeAnimationName = "Awake";

        private EnemyUneBehaviour _enemyUneBehaviour;
        private bool _isDead;

        private EnemyNormalCombatService _enemyNormalCombatService;

        protected override void Start()
        {
            base.Start();

            if (RangeCombatService != null)
            {
                _enemyNormalCombatService = RangeCombatService as EnemyNormalCombatService;
                _enemyNormalCombatService.OnReadyFired += OnReadyFire;
            }
        }

        /// <summary>
        /// The stage handlers are subscribed in Awake, so they are attached earlier than the
        /// Start-based combat subscription.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _enemyUneBehaviour = GetComponentInParent<EnemyUneBehaviour>();
            if (_enemyUneBehaviour != null)
            {
                _enemyUneBehaviour.OnEnemyAwaked += _enemyUneBehaviour_OnEnemyAwaked;
                _enemyUneBehaviour.OnEnemyFirstStageed += _enemyUneBehaviour_OnEnemyFirstStageed;
                _enemyUneBehaviour.OnEnemySecondStageed += _enemyUneBehaviour_OnEnemySecondStageed;
            }
        }

        protected void OnReadyFire(object sender, System.EventArgs e)
        {
            if (_isDead)
                return;

            // Attack loops at level 5. Its Complete handler drops the level to 1 after each cycle,
            // and the Attack event fires the service's shot on each cycle.
            var entry = SetAnimationName(AttackAnimationName, true, animLevel: 5);
            if (entry != null)
                entry.Event += Track_Event;
        }

        private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
        {
            if (e.ToString() == AttackAnimationName)
            {
                _enemyNormalCombatService.OnEnemyRangeComFireedEvent();
            }
        }
        protected override void OnPreviewDestroy(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            if (_enemyUneBehaviour == null || !_enemyUneBehaviour.IsInsecondStage)
            {
                // Int concatenation builds Death1 when there is no behaviour or the second stage
                // is not active, and Death2 otherwise. Level 7 outranks every clip this class
                // plays.
                SetAnimationName(DeathAnimationName + 1, false, animLevel: 7);
            }
            else
            {
                SetAnimationName(DeathAnimationName + 2, false, animLevel: 7);
            }
            _isDead = true;
        }

        /// <summary>
        /// 第一阶段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _enemyUneBehaviour_OnEnemyFirstStageed(object sender, System.EventArgs e)
        {
            // Idle1 at level 6 sits above Attack at 5, so attack requests are refused while it
            // holds the level. Because it loops, the level falls back to 1 after one cycle.
            SetAnimationName(IdleAnimationName + 1, true, animLevel: 6);
        }

        /// <summary>
        /// 第二阶段
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _enemyUneBehaviour_OnEnemySecondStageed(object sender, System.EventArgs e)
        {
            // Requested at level 1, so it waits behind any higher clip; Update keeps asking for it
            // every frame while the second stage lasts.
            SetAnimationName(IdleAnimationName + 2, true);
        }

        private void _enemyUneBehaviour_OnEnemyAwaked(object sender, System.EventArgs e)
        {
            if (_isDead)
                return;

            // The non-looping Awake clip at level 6 blocks attack and idle requests until it
            // completes.
            SetAnimationName(AwakeAnimationName, false, animLevel: 6);
        }

        protected override void Update()
        {
            if (_isDead)
                return;
            // With the behaviour present, Update only maintains Idle2 during the second stage.
            // Before that it requests nothing, leaving Idle1 or Awake to the events.
            if (_enemyUneBehaviour != null)
            {
                if (_enemyUneBehaviour.IsInsecondStage)
                {
                    SetAnimationName(IdleAnimationName + 2, true);
                }
            }
            else
            {
                base.Update();
            }
        }
    }
}
