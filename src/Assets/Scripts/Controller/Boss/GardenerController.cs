/*
 * Boss controller that reports the gardener's kill to GameInfo when the EnemyDamageBehaviour on
 * its own object is destroyed.
 */
using Brivenex.AC.Common;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Manager;

namespace Brivenex.AC.Controller.Boss
{
    public class GardenerController : BossController
    {
        protected override void Start()
        {
            base.Start();
            
            EnemyDamageBehaviour damageBehaviour = GetComponent<EnemyDamageBehaviour>();

            damageBehaviour.OnDestroyed += delegate (object s, DestroyCharEventArgs t) {


                GameInfo.Instance.KillGardener();
            };
        }
    }
}
