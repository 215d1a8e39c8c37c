/*
 * While held, this raises the player's move speed by one and makes each NeedleDamageBehaviour in
 * the scene harmless. Scene loads bring in new needle objects, so Do also subscribes NerverDamage
 * to the scene-loaded event, and each new level gets the same flag. Undo lowers the speed, clears
 * the flag on the current needles and unsubscribes. serDo runs the base restore and then applies
 * everything again.
 */
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using Brivenex.AC.Service;
using Brivenex.AC.Manager;
using Brivenex.AC.Other.Scene;
using UnityEngine;

namespace Brivenex.AC.Prop
{
	[Serializable]
	public class SkateboardData : GamePropPassive
	{
		public SkateboardData()
		{
		
		}

		public override bool Do ()
		{
			var isDo = base.Do();

            if(isDo)
            {
                var ply = GameObject.FindObjectOfType<PlayerController>();
                if (ply != null)
                {
                    var moveService = ply.ServiceLocator.GetInstance<IMoveService>();
                    // The move service is used without a null check, so the player must have one
                    // registered.
                    moveService.Data.MoveSpeed += 1;
                }

				// Do and Undo must pair: each Do adds one subscription and each Undo removes one.
				SceneManager.Instance.OnSceneLevelLoaded +=NerverDamage;

				NeedleDamageBehaviour[] behaviours = GameObject.FindObjectsOfType<NeedleDamageBehaviour>();
				for(int i=0;i<behaviours.Length; i++)
				{
					behaviours[i].NeverDamage = true;
				}

            }
			return isDo;
		}

		/// <summary>
		/// Runs after each scene load while subscribed and flags the needles present at that
		/// moment.
		/// </summary>
		void NerverDamage(System.Object sender, System.EventArgs e)
		{
			NeedleDamageBehaviour[] behaviours = GameObject.FindObjectsOfType<NeedleDamageBehaviour>();
			for(int i=0;i<behaviours.Length; i++)
			{
				behaviours[i].NeverDamage = true;
			}
		}

		public override void Undo ()
		{
            var ply = GameObject.FindObjectOfType<PlayerController>();
            if (ply != null)
            {
                var moveService = ply.ServiceLocator.GetInstance<IMoveService>();
                // For example, a base speed of 5 becomes 6 in Do and returns to 5 here.
                moveService.Data.MoveSpeed -= 1;
            }

			NeedleDamageBehaviour[] behaviours = GameObject.FindObjectsOfType<NeedleDamageBehaviour>();
			for(int i=0;i<behaviours.Length; i++)
			{
				behaviours[i].NeverDamage = false;
			}

			SceneManager.Instance.OnSceneLevelLoaded -= NerverDamage;
		}
			
		public override void serDo ()
		{
			base.serDo ();
			this.Do();
		}
	}
}
