/*
 * On start, has the GamePropsController on the same object generate an unlocked prop for the
 * props-room place.
 */
using Brivenex.AC.Controller.Props;
using UnityEngine;

namespace Brivenex.AC.Behaviour.GameProps
{
	public class TreasureRoomPropsBehaviour : MonoBehaviour
	{
		// Use this for initialization
		private void Start()
		{
			GamePropsController gamePropsController = gameObject.GetComponent<GamePropsController>();
			gamePropsController.GenerateUnlockedPropByPlace(Common.PropsMakePlaceType.PropsRoom,true);
		}
	}
}
