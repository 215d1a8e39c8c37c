/*
 * Sets up the Berial boss so it stays out of ranged combat until told to fight. Initial registers
 * the child BerialHandAi list, CombatTargetFindingAi and BerialAi in the ServiceLocator. Start
 * wires the defeat rewards and turns off the range-combat service of the child marked with
 * MarkBehaviour. It then starts a delay that raises OnAwakeed after DelayCombatTime. Raising
 * OnBeginToCombated through its public raiser turns ranged combat back on.
 */
using Assets.Scripts.Behaviour.Other;
using Brivenex.AC.Behaviour.Ai.Boss;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.AI;
using Brivenex.AC.Service.AI.Boss;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    /// <summary>
    /// Boss—贝里亚尔
    /// </summary>
    public class BerialController : BossController
    {
        private IRangeCombatService _iRangeCombatService;
        private IEnumerator _delayCombatCoroutine;
        public float DelayCombatTime = 1f;
        public event EventHandler OnAwakeed;
        public event EventHandler OnBeginToCombated;
        
        public void OnBeginToCombatedEvent()
        {
            if (this.OnBeginToCombated != null)
                this.OnBeginToCombated(this.gameObject, System.EventArgs.Empty);
        }
        
        protected override void Initial()
        {
            base.Initial();
            // The hand list is copied from the children present at registration time.
            ServiceLocator.Register(new List<BerialHandAi>(GetComponentsInChildren<BerialHandAi>()))
                .Register<CombatTargetFindingAi, CombatTargetFindingAi>()
                .Register<BerialAi, BerialAi>();
        }

        protected override void Start()
        {
            DamageBehaviour damageBehaviour = this.gameObject.GetComponent<DamageBehaviour>();
            damageBehaviour.OnDestroyed += (s, t)=>
            {
                // On defeat, passes 3 to Defeat7Boss and unlocks a prop and a Steam achievement.
                GameInfo.Instance.Defeat7Boss(3);
                GamePropsManager.Instance.UnlockProp("1088");
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_B_111);
            };

            // This service comes from the ServiceLocator of the child CharBasicController found
            // through MarkBehaviour, not from the boss's own locator.
            _iRangeCombatService = gameObject.GetComponentInChildren<MarkBehaviour>().GetComponent<CharBasicController>().ServiceLocator.GetInstance<IRangeCombatService>();
            if (_iRangeCombatService != null)
            {
                _iRangeCombatService.CanRun = false;
            }

            _delayCombatCoroutine = DelayCombatCoroutine();
            StartCoroutine(_delayCombatCoroutine);

            OnBeginToCombated += (s, t) =>
            {
                _iRangeCombatService.CanRun = true;
            };

            OnAwakeed += (s, t) =>
            {

            };
            // The base Start runs only after the hooks above and the disabled combat state are in
            // place.
            base.Start();
        }

        private IEnumerator CombatCoroutine()
        {
            // Waits one second longer than the awake delay before re-enabling ranged combat.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(DelayCombatTime + 1f));
            _iRangeCombatService.CanRun = true;
        }

        private IEnumerator DelayCombatCoroutine()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(DelayCombatTime));
            OnAwakeedEvent();
            StopCoroutine(_delayCombatCoroutine);
        }

        private void OnAwakeedEvent()
        {
            if (this.OnAwakeed != null)
                this.OnAwakeed(this.gameObject, System.EventArgs.Empty);

        }

    }
}
