/*
 * Passive prop data. On base success, Do loads ZekeFriendly at the origin through a coroutine on
 * the player, if one exists, and then sets the lion-claw flag and achievement check in GameInfo.
 * Undo destroys the first LionZhuaDamageBehaviour's GameObject.
 */
using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC.Prop
{
	[System.Serializable]
	public class LionZhuaData : GamePropPassive
	{

		public override bool Do()
		{
			bool isSuccessful = base.Do();
			if (isSuccessful)
			{
				PlayerController player = GameObject.FindObjectOfType<PlayerController>();
				if (player != null)
				{
					player.StartCoroutine(Brivenex.AC.Foundation.BaseLoader.Instance.Load("ZekeFriendly", default(Vector3)));
				}
				Manager.GameInfo.Instance.bGetLionZhua = true;
				Manager.GameInfo.Instance.UnlockAchLvYeXianZong();
			}
			return isSuccessful;
		}

		public override void Undo()
		{
			LionZhuaDamageBehaviour zhua = GameObject.FindObjectOfType<LionZhuaDamageBehaviour>();
			if (zhua != null)
			{
				GameObject.Destroy(zhua.gameObject);
			}
		}

		public override void serDo()
		{
			base.serDo();
			Do();
		}
	}
}
