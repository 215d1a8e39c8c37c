/*
 * Plays a directional Attack animation on a Spine skeleton each time a firing source signals it is
 * ready. When that clip raises its "Attack" event, it calls back into the same source so the shot
 * lines up with the animation. Start picks the source from IsSytx: the range combat service of the
 * parent SceneOrgansController, or a parent OrgansBrimStoneFireBehaviour. Each ready signal starts
 * a new non-looping clip on track 0 and hooks an event handler to that track.
 */
using System;
using UnityEngine;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Common;
using Spine;
using Assets.Scripts.Other.Scene;

namespace Assets.Scripts.Controller.Animation.Other
{
	public class DropBatteryAnimController : MonoBehaviour
	{
		#region Fields

		/// <summary>
		/// Prefixes the clip name; with the default Left, the clip played is "Left_Attack".
		/// </summary>
		public DirectionType AnimDir = DirectionType.Left;
		/// <summary>
		/// Read once in Start: true listens to a parent OrgansBrimStoneFireBehaviour, false to the
		/// scene combat service.
		/// </summary>
		public bool IsSytx;

		private SkeletonAnimation _skeleton;
		private SceneOrgansController _sceneOrgansController;
		private IRangeCombatService _iRangeCombatService;
		private SceneOrgansCombatService _sceneOrgansCombatService;

		private OrgansBrimStoneFireBehaviour _organsBrimStoneFireBehaviour;

		#endregion

		#region Methods

		private void Start()
		{
			_skeleton = GetComponent<SkeletonAnimation>();

			if (!IsSytx)
			{
				_sceneOrgansController = GetComponentInParent<SceneOrgansController>();
				_iRangeCombatService = _sceneOrgansController.ServiceLocator.GetInstance<IRangeCombatService>();
				_sceneOrgansCombatService = _iRangeCombatService as SceneOrgansCombatService;
				_sceneOrgansCombatService.OnReadyFired += _sceneOrgansCombatService_OnReadyFired;

			}
			else
			{
				_organsBrimStoneFireBehaviour = GetComponentInParent<OrgansBrimStoneFireBehaviour>();
				// Unity's object-to-bool test skips the subscription when no such parent exists,
				// and then this object never plays its attack.
				if (_organsBrimStoneFireBehaviour)
				{
					_organsBrimStoneFireBehaviour.OnReadyFired += (s, t) => {
						var track = _skeleton.state.SetAnimation(0, string.Format("{0}_Attack", AnimDir), false);


						if (track != null)
						{
							// The handler is attached to the newly returned track, so it reacts to
							// the events of this playthrough of the clip.
							track.Event += Track_Event_Sytx;
						}
					};
				}

			}

		}

		private void Track_Event_Sytx(Spine.AnimationState state, int trackIndex, Spine.Event e)
		{
			if (e.ToString() == "Attack")
			{
				_organsBrimStoneFireBehaviour.OnPlayBirmFiredEvent();
			}
		}

		private void _sceneOrgansCombatService_OnReadyFired(object sender, System.EventArgs e)
		{
			var track = _skeleton.state.SetAnimation(0, string.Format("{0}_Attack", AnimDir), false);


			if (track != null)
			{
				track.Event += Track_Event;
			}
		}

		private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
		{
			// The event is matched by its string form, so the Spine event must be named exactly
			// "Attack".
			if (e.ToString() == "Attack")
			{
				_sceneOrgansCombatService.OnEnemyRangeComFireedEvent();
			}

		}

		#endregion
	}
}
