/*
 * Active prop data. Once the base Do succeeds, it gives the player's StatusManager a GodModeStatus
 * built with 10f. Undo reverses nothing.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.NewStatus;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [System.Serializable]
    public class GodModePropData : GamePropActive
    {
		public override bool Do()
		{
			bool	isSuccessful = base.Do();
			if(isSuccessful)
			{
				PlayerController player = GameObject.FindObjectOfType<PlayerController>();
				var status = player.gameObject.GetComponent<StatusManager>();
				if(status!=null)
				{
					status.AddStatus(new GodModeStatus(10f));
				}
			}
			return isSuccessful;
		}

		public override void Undo()
		{
		}
    }
}
