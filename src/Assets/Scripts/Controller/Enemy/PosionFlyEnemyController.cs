/*
 * An enemy controller that adds one to GameInfo's poison-fly kill count each time its damage
 * behaviour raises OnDestroyed. GetFullName returns its fixed type name.
 */
using UnityEngine;
using Brivenex.AC.Manager;
using Brivenex.AC.EventArgs;

namespace Brivenex.AC.Controller.Enemy
{
	[ExecuteInEditMode]
	public class PosionFlyEnemyController : EnemyController
	{
		protected override void Start ()
		{
			base.Start ();
			var _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
			//Die Event
			_enemyDamageBehaviour.OnDestroyed += (s,t) => {
				GameInfo.Instance.AddKillPosionFlyCount ();
			};
		}
		
		public override string GetFullName()
		{
			return "Brivenex.AC.Controller.Enemy.PosionFlyEnemyController";
		}
	}
}
