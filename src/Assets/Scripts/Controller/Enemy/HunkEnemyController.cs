/*
 * Controller for one kind of enemy. Once the EnemyController base has started, it adds a handler
 * to the EnemyDamageBehaviour's OnDestroyed event that calls GameInfo's AddKillDaoCaoRenCount. Its
 * name override returns a fixed fully qualified type string.
 */
using Brivenex.AC.EventArgs;
using Brivenex.AC.Manager;
namespace Brivenex.AC.Controller.Enemy
{
    using UnityEngine; 
    using Brivenex.AC; 
    using Brivenex.AC.Behaviour; 
    using Brivenex.AC.Common; 
    using Brivenex.AC.Controller; 
    using Brivenex.AC.Controller.Animation; 
    using Brivenex.AC.Controller.Enemy; 
    using Brivenex.AC.Data; 
    using Brivenex.AC.Facility; 
    using Brivenex.AC.Foundation; 
    using Brivenex.AC.Foundation.Attribute; 
    using Brivenex.AC.Foundation.Instruction; 
    using Brivenex.AC.Foundation.Instruction.Instructions; 
    using Brivenex.AC.Foundation.Performance; 
    using Brivenex.AC.Helper; 
    using Brivenex.AC.Interface; 
    using Brivenex.AC.Interface.Foundation; 
    using Brivenex.AC.Service; 
    using LawSoft.Ioc; 
    using LawSoft.Ioc.Interface; 
    using Pathfinding; 
    using Behaviour; 
    
    /// <summary>
    /// Because of ExecuteInEditMode, this Start, and so the subscription, also runs in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class HunkEnemyController : EnemyController
    { 
        protected override void Start()
        {
            // Runs the base Start before the counter handler is attached.
            base.Start();
            // Needs an EnemyDamageBehaviour on this GameObject. If it is missing, the subscription
            // fails.
            var damageBehaviour = GetComponent<EnemyDamageBehaviour>();
            damageBehaviour.OnDestroyed += delegate
            {
                GameInfo.Instance.AddKillDaoCaoRenCount();
            };
        }
        public override string GetFullName()
        {
            // Must stay equal to this class's namespace and name.
            return  "Brivenex.AC.Controller.Enemy.HunkEnemyController";
        }
    }
}
