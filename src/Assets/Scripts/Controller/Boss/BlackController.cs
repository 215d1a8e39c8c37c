/*
 * Defines the Black boss, which adds only a defeat hook to the shared boss behaviour. When its
 * EnemyDamageBehaviour raises OnDestroyed, it unlocks a game prop and a Steam achievement by their
 * ids.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    /// <summary>
    /// Boss-Black
    /// </summary>
    public class BlackController : BossController
    {
        protected override void Start()
        {
            base.Start();

            EnemyDamageBehaviour enemyDamageBehaviour = gameObject.GetComponent<EnemyDamageBehaviour>();
            enemyDamageBehaviour.OnDestroyed += (s, t) =>
            {
                GamePropsManager.Instance.UnlockProp("1186");
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_B_121);
            };
        }
    }
}
