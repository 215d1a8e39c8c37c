/*
 * When the base activation succeeds, this puts a three-second slow status on each object tagged
 * Enemy or Boss. Objects without a StatusManager are skipped.
 */
using UnityEngine;
using Brivenex.AC.NewStatus;

namespace Brivenex.AC.Prop
{
	[System.Serializable]
	public class Sands_of_TimeData:GamePropActive
		
	{
		public Sands_of_TimeData()
		{

		}

		public override bool Do()
		{
			bool isDo = base.Do();

			// Effects run only when base.Do reports success, and the same flag goes back to the
			// caller.
			if (isDo)
			{ 
				GameObject[] lisEnemy = GameObject.FindGameObjectsWithTag("Enemy");
				foreach(var e in lisEnemy)
				{
					StatusManager sm = e.gameObject.GetComponent<StatusManager>();
					if (sm != null)
					{
						sm.AddStatus(new SlowStatus(3f));
					}
				}

				GameObject[] bossEnemy = GameObject.FindGameObjectsWithTag("Boss");
				foreach(var e in bossEnemy)
				{
					StatusManager sm = e.gameObject.GetComponent<StatusManager>();
					if (sm != null)
					{
						sm.AddStatus(new SlowStatus(3f));
					}
				}
					
			}
				
			return isDo;
		}

		public override void Undo ()
		{

		}

	}
}
