/*
 * Runs a boss that, when EnemyPrefab is set, spawns one copy of it at the boss's position every
 * GenerateEnemyTime seconds while the component is enabled. It also unlocks a prop and an
 * achievement when its EnemyDamageBehaviour reports destruction.
 */
using Brivenex.AC.Common;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    public class SeaController : BossController
    {
        public float GenerateEnemyTime = 60f;
        public GameObject EnemyPrefab;

        protected override void Start()
        {
            base.Start();
            if (EnemyPrefab)
            {
                StartCoroutine(GnenerateEnemyCortoutine());
            }

            EnemyDamageBehaviour enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            enemyDamageBehaviour.OnDestroyed += (s, t) =>
            {
                GamePropsManager.Instance.UnlockProp("1190");
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_S_123);
            };
        }

        private System.Collections.IEnumerator GnenerateEnemyCortoutine()
        {
            // The wait comes first, so with the default of 60 the first enemy appears a minute
            // after Start.
            while (enabled)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds(GenerateEnemyTime));

                GameObject go = Instantiate(EnemyPrefab, transform.position, Quaternion.identity) as GameObject;
            }
        }
    }
}
