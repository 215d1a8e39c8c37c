/*
 * Shared base for the boss controllers; it adds nothing to EnemyController, and its Start only
 * calls the base Start.
 */
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.AI;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    /// <summary>
    /// Boss通用控制器
    /// </summary>
    public class BossController : EnemyController
    {
        protected override void Start()
        {
            base.Start();
        }
    }
}
