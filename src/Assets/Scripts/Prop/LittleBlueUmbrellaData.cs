/*
 * Passive prop data that loads a FriendlyPoisionFly at the player and keeps one alive across scene
 * loads. Do also subscribes to SceneManager's level-loaded event. Its handler recreates the fly
 * after 0.2 seconds when none is found. Undo unsubscribes and destroys the fly it finds.
 */
using System.Collections;
using Brivenex.AC.Controller;
using UnityEngine;

namespace Brivenex.AC.Prop
{
	[System.Serializable]
	public class LittleBlueUmbrellaData : GamePropPassive
	{

		public override bool Do()
		{
			bool isSuccessful = base.Do();
			if (isSuccessful)
			{
				PlayerController player = GameObject.FindObjectOfType<PlayerController>();
				if (player != null)
				{
					player.StartCoroutine(Brivenex.AC.Foundation.BaseLoader.Instance.Load("FriendlyPoisionFly", player.transform.position));
				}
				// Each Do adds another subscription, while each Undo removes one.
				Manager.SceneManager.Instance.OnSceneLevelLoaded += SceneLoadedEvent;
			}
			return isSuccessful;
		}
		private void SceneLoadedEvent(object sender, System.EventArgs e)
		{
			FriendlyPoisionFlyCharController flyController = GameObject.FindObjectOfType<FriendlyPoisionFlyCharController>();
			if(flyController == null)
			{
				// Runs on BrivenexCoroutine rather than on a player, and the player lookup happens
				// only after the wait.
				Foundation.BrivenexCoroutine.StartIE(DelayCreate());
			}
		}
		public override void Undo()
		{
			Manager.SceneManager.Instance.OnSceneLevelLoaded -= SceneLoadedEvent;
			FriendlyPoisionFlyCharController flyController = GameObject.FindObjectOfType<FriendlyPoisionFlyCharController>();
			if(flyController != null)
			{
				GameObject.Destroy(flyController.gameObject);
			}
		}

		public override void serDo()
		{
			base.serDo();
			Do();
		}

		IEnumerator DelayCreate()
		{
			yield return new WaitForSeconds(0.2f);
			PlayerController player = GameObject.FindObjectOfType<PlayerController>();
			if (player != null)
			{
				player.StartCoroutine(Brivenex.AC.Foundation.BaseLoader.Instance.Load("FriendlyPoisionFly", player.transform.position));
			}
		}
	}
}
