/*
 * On activation, asks the player's coroutine runner to load the HolyLightMagic asset. When the
 * asset arrives, one copy is spawned five units from the player in a random cardinal direction.
 * The copy's MagicController becomes a stationary player-tagged attack that lasts this prop's
 * Duration, and its attack rises by half when the player's equipment reports double effect.
 * Loading is asynchronous, so OnLoaded looks up the player again instead of reusing the earlier
 * reference.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Magic;
using Brivenex.AC.Behaviour.Player;

namespace Brivenex.AC.Prop
{
    [Serializable]
    public class ShengGuangData : GamePropActive
    {
        public ShengGuangData()
        {

        }

        public override bool Do()
        {
            var isDo = base.Do();

            if (isDo)
            {
				var player = GameObject.FindObjectOfType<PlayerController>();
				if(player != null)
				{
					// The coroutine runs on the player object, so Unity stops it if that object is
					// disabled or destroyed before the load finishes.
					player.StartCoroutine(Foundation.BaseLoader.Instance.Load("HolyLightMagic", OnLoaded));
				}

                
            }

            return isDo;
        }

        private void OnLoaded(GameObject go)
        {
            var player = GameObject.FindObjectOfType<PlayerController>();
			if(player == null)
			{
				return;
			}

			// Range with int bounds excludes the upper bound, so random is 0 to 3 and every case
			// maps to one direction.
			int random = UnityEngine.Random.Range(0, 4);
			DirectionType dir = DirectionType.Down;
			switch(random)
			{
				case 0:
					{
						dir = DirectionType.Down;
					}
					break;
				
				case 1:
					{
						dir = DirectionType.Up;
					}
					break;

				case 2:
					{
						dir = DirectionType.Left;
					}
					break;

				case 3:
					{
						dir = DirectionType.Right;
					}
					break;

				default:
					break;
			}


			// The offset is the direction vector scaled by 5; Up, for example, puts the magic five
			// units along DirToVector3(Up) from the player.
			GameObject child = GameObject.Instantiate(go, player.gameObject.transform.position + ConverterHelper.DirToVector3(dir) * 5f, Quaternion.identity) as GameObject;
			MagicController magicController = child.GetComponent<MagicController>();
			if(magicController != null)
			{
				magicController.Attack = 20;
				magicController.Duration = this.Duration;
				magicController.Range = 7;
				magicController.Speed = 0;
				// Component.tag retags the object that carries the controller; the next line tags
				// the spawned root too, which covers a controller on a child.
				magicController.tag = "Player";
			}
			child.tag = "Player";


			PlayerEquipPropsBehaviour equip = player.GetComponent<PlayerEquipPropsBehaviour>();
			if(equip != null && equip.IsDoubleEffect && magicController != null)
			{							
				// This runs after Attack is set to 20, so double effect gives 30.
				magicController.Attack *= 1.5f;
			}
        }

        public override void Undo()
        {

        }
    }
}
