/*
 * An enemy controller that adds one to GameInfo's lion kill count whenever its damage behaviour
 * raises OnDestroyed. GetFullName returns its fixed type name.
 */
using Brivenex.AC.Manager;
using Brivenex.AC.EventArgs;
using UnityEngine;

namespace Brivenex.AC.Controller.Enemy
{
	[ExecuteInEditMode]
    public class ZekeEnemyController : EnemyController
    {
		protected override void Start ()
		{
			base.Start ();
			var _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
			//Die Event
			_enemyDamageBehaviour.OnDestroyed += (s,t) => {
				GameInfo.Instance.AddKillLionCount ();
			};
		}
		
		public override string GetFullName()
		{
			return "Brivenex.AC.Controller.Enemy.ZekeEnemyController";
		}
    }
}
