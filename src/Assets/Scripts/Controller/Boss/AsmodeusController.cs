/*
 * Defines the Asmodeus boss, which adds only a defeat hook to the shared boss behaviour. When its
 * EnemyDamageBehaviour raises OnDestroyed, it passes 5 to Defeat7Boss and unlocks a game prop and
 * a Steam achievement.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    /// <summary>
    /// Boss—地狱王
    /// </summary>
    public class AsmodeusController : BossController
    {
        protected override void Start()
        {
            base.Start();
            EnemyDamageBehaviour enemyDamageBehaviour = gameObject.GetComponent<EnemyDamageBehaviour>();
            enemyDamageBehaviour.OnDestroyed += (s, t) =>
            {
                GameInfo.Instance.Defeat7Boss(5);
                GamePropsManager.Instance.UnlockProp("1092");
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_A_113);
            };
        }
    }
}
