/*
 * A character controller limited to one copy. A duplicate destroys itself on Start and returns
 * before the base start-up runs.
 */
using UnityEngine;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Manager;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Controller
{
    public class FriendlyPoisionFlyCharController : CharBasicController
    {
		
		protected override void Start ()
		{
			// The array includes this instance, so a length above 1 means another copy exists.
			if (FindObjectsOfType<FriendlyPoisionFlyCharController> ().Length > 1) {
				Destroy (gameObject);
				return;
			}
			base.Start ();
		}
	}
}
