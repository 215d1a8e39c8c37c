/*
 * Adds three defense to the player and registers Tail in the shared WerewolfData list, then calls
 * WerewolfData's Do. Undo subtracts the defense, calls WerewolfData's Undo and removes the entry.
 * The list entry acts as a guard, so a second Do while Tail is listed returns false without
 * changing defense.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.NewStatus;
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Common;

namespace Brivenex.AC.Prop
{
    [Serializable]
    public class TailData : GamePropPassive
    {
        public TailData()
        {

        }

        public override bool Do()
        {
            var isDo = base.Do();

            if (isDo)
            {

				if(!(WerewolfData.Instance.propList.Contains("Tail")))
				{
					WerewolfData.Instance.propList.Add("Tail");
				}
				else
				{
					return false;
				}


                var ply = GameObject.FindObjectOfType<PlayerController>();

                if(ply == null)
                {
                    return false;
                }

				var damageBehaviour = ply.GetComponent<PlayerDamageBehaviour>();
				if(damageBehaviour != null)
				{
					// For example, a defense of 2 becomes 5 here and returns to 2 in Undo.
					damageBehaviour.Defense += 3;
				}


				WerewolfData.Instance.Do();
            }

            return isDo;
        }

        public override void Undo()
        {
            var ply = GameObject.FindObjectOfType<PlayerController>();

            if(ply == null)
            {
                return;
            }
			var damageBehaviour = ply.GetComponent<PlayerDamageBehaviour>();
			if(damageBehaviour != null)
			{
				damageBehaviour.Defense -= 3;
			}

			WerewolfData.Instance.Undo();
			// Removing the entry lets a later Do apply again.
			WerewolfData.Instance.propList.Remove("Tail");
        }

		public override void serDo ()
		{
			base.serDo ();
			this.Do();
		}
    }
}
