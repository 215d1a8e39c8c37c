/*
 * Holds back the Beelzebub boss's ranged attacks for 3.5 seconds after it starts. In play mode,
 * Start takes IRangeCombatService from the ServiceLocator and clears CanRun, then
 * InitalDataCoroutine sets it back after the wait. On defeat it passes 1 to Defeat7Boss and
 * unlocks a prop and an achievement.
 */
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    /// <summary>
    /// Boss—别西卜
    /// </summary>
    public class BeelzebubController : BossController
    {
        private IRangeCombatService _rangeCombatService;
        protected override void Start()
        {
            base.Start();
            if (Application.isPlaying)
            {
                _rangeCombatService = ServiceLocator.GetInstance<IRangeCombatService>();
                _rangeCombatService.CanRun = false;
            }
            StartCoroutine(InitalDataCoroutine());
            DamageBehaviour enemyDamageBehaviour = gameObject.GetComponent<DamageBehaviour>();
            enemyDamageBehaviour.OnDestroyed += (s, t) =>
            {
                GameInfo.Instance.Defeat7Boss(1);
                GamePropsManager.Instance.UnlockProp("1084");
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_B_109);
            };
        }

        private IEnumerator InitalDataCoroutine()
        {
            // The 3.5-second wait is measured from Start, since the coroutine is started there.
            yield return new WaitForSeconds(3.5f);
            _rangeCombatService.CanRun = true;
        }

    }
}
