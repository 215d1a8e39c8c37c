/*
 * Boss controller that, when the EnemyDamageBehaviour on its own object reports destruction,
 * unlocks four props and one achievement.
 */
using Brivenex.AC.Common;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Manager;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Controller.Boss
{
    public class ElexanderController : BossController
    {
        protected override void Start()
        {
            base.Start();

            EnemyDamageBehaviour damageBehaviour = gameObject.GetComponent<EnemyDamageBehaviour>();
            // Start needs that component on the same object; the handler unlocks props 1154, 1156,
            // 1158 and 1160 in that order, then the achievement.
            damageBehaviour.OnDestroyed += delegate (object s, DestroyCharEventArgs t) {
                //Prop 
                GamePropsManager.Instance.UnlockProp("1154");
                GamePropsManager.Instance.UnlockProp("1156");
                GamePropsManager.Instance.UnlockProp("1158");
                GamePropsManager.Instance.UnlockProp("1160");
                //Ach
                SteamStatsAndAchievements.Instance.UnlockAch(AchievementType.BC_ACH_E_125);
            };
        }
    }
}
