/*
 * Passive prop data. On base success, and only with a player present, Do loads
 * HunYuanUnbrellaFollow at the origin through a coroutine on the player. Undo destroys the first
 * HunYuanUnbrallerFollow found. serDo runs the base step and then Do.
 */
using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC.Prop
{
	[System.Serializable]
	public class HunYuanUnbrallerData : GamePropPassive
	{

		public override bool Do()
		{
			bool isSuccessful = base.Do();
			if (isSuccessful)
			{
				PlayerController player = GameObject.FindObjectOfType<PlayerController>();
				if (player != null)
				{
				   player.StartCoroutine(Brivenex.AC.Foundation.BaseLoader.Instance.Load("HunYuanUnbrellaFollow", default(Vector3)));
				}
			}
			return isSuccessful;
		}

		public override void Undo()
		{
			HunYuanUnbrallerFollow unbraller = GameObject.FindObjectOfType<HunYuanUnbrallerFollow>();
			if(unbraller!=null)
			{
				GameObject.Destroy(unbraller.gameObject);
			}
		}

		public override void serDo()
		{
			base.serDo();
			Do();
		}
	}
}
