/*
 * Drives a servant's ranged aim from the right stick. Start fetches the range-combat service from
 * the servant's locator and enables it, then each frame writes the stick axes into its aim
 * direction.
 */
using Brivenex.AC.Behaviour.Config;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using UnityEngine;


namespace Brivenex.AC.Behaviour.Servant
{
	[RequireComponent(typeof(ServantController))]
	[RequireComponent(typeof(RangeConfig))]
	public class ServantFollowCombat : MonoBehaviour
	{
		private ServantController _servantCtrl;
		private IRangeCombatService _rangeCombatService;
		private void Start()
		{
			_servantCtrl = GetComponent<ServantController>();
			_rangeCombatService = _servantCtrl.ServiceLocator.GetInstance<IRangeCombatService>();
			_rangeCombatService.CanRun = true;
		}

		private void Update()
		{
			float horizontal = Input.GetAxis("Right-Horizontal");
			float vertical = Input.GetAxis("Right-Vertical");

			if (_rangeCombatService != null)
			{
				// The stick's horizontal maps to x and its vertical to y, with z fixed at zero.
				_rangeCombatService.AimDir = new Vector3(horizontal, vertical, 0);
			}
		}

	}
}
