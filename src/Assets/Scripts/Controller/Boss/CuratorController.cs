/*
 * Defines the Curator boss, which adds only a defeat hook to the shared boss behaviour. When its
 * EnemyDamageBehaviour raises OnDestroyed, it unlocks a game prop and a Steam achievement by their
 * ids.
 */
using Brivenex.AC;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Boss;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Assets.Scripts.Controller.Boss
{
    /// <summary>
    /// Boss—守墓人
    /// </summary>
    public class CuratorController : BossController
    {
        protected override void Start()
        {
            base.Start();

            EnemyDamageBehaviour enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            enemyDamageBehaviour.OnDestroyed += (s, t) =>
            {
                GamePropsManager.Instance.UnlockProp("1168");
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_C_117);
            };
        }
    }
}
