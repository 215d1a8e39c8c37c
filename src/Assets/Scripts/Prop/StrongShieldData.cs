/*
 * Sets the player damage behaviour to tell the LH fire damage type apart, adds a StrongShield
 * entry to the shared Bloodsucker prop list and then calls Bloodsucker's Do. Undo clears the flag
 * and calls Bloodsucker's Undo.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Interface;
using Brivenex.AC.Common;
using UnityEngine;
using Brivenex.AC.Data;

namespace Brivenex.AC.Prop
{
    [Serializable]
    public class StrongShieldData : GamePropPassive
    {
        public StrongShieldData()
        {

        }

        public override bool Do()
        {
            var isDo = base.Do();

            if (isDo)
            {
				// The list entry blocks a second activation: if StrongShield is already listed, Do
				// returns false and nothing else runs.
				if (!(Bloodsucker.Instance.propList.Contains("StrongShield")))
				{
					Bloodsucker.Instance.propList.Add("StrongShield");
				}
				else
				{
					return false;
				}


				PlayerDamageBehaviour ply = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
				if(ply != null)
				{
					ply.IsDistinguishLHFireDamageType = true;
				}

				// This runs only after the list entry is added, so Bloodsucker sees StrongShield
				// in its list.
				Bloodsucker.Instance.Do();
            }

            return isDo;
        }

        public override void Undo()
        {
			PlayerDamageBehaviour ply = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
			if(ply != null)
			{
				ply.IsDistinguishLHFireDamageType = false;
			}

			Bloodsucker.Instance.Undo();
        }

		public override void serDo ()
		{
			base.serDo ();
			this.Do();
		}
    }
}
