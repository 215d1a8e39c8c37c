/*
 * Plays the single clip "animation" on this object's Spine skeleton each time the parent
 * SceneOrgansController's range combat service raises OnReadyFired. When that clip raises its
 * "Attack" event, the component asks the service to fire. Start must run before any ready signal
 * can be caught, since the service is found and subscribed there.
 */
using System;
using UnityEngine;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Common;
using Spine;

namespace Assets.Scripts.Controller.Animation.Other
{
	public class YellowDropBatteryAnimController : MonoBehaviour
	{
		#region Fields

		
		private const string AnimationName = "animation";
		
		private SkeletonAnimation _skeleton;
		private SceneOrgansController _sceneOrgansController;
		private IRangeCombatService _iRangeCombatService;
		private SceneOrgansCombatService _sceneOrgansCombatService;

		#endregion

		#region Methods

		private void Start()
		{
			_skeleton = GetComponent<SkeletonAnimation>();

			_sceneOrgansController = GetComponentInParent<SceneOrgansController>();
			_iRangeCombatService = _sceneOrgansController.ServiceLocator.GetInstance<IRangeCombatService>();
			_sceneOrgansCombatService = _iRangeCombatService as SceneOrgansCombatService;
			
			_sceneOrgansCombatService.OnReadyFired += _sceneOrgansCombatService_OnReadyFired;
		}

		private void _sceneOrgansCombatService_OnReadyFired(object sender, System.EventArgs e)
		{
			var track = _skeleton.state.SetAnimation(0, AnimationName, false);
			
			if (track != null)
			{
				// Each ready signal hooks a handler onto its own new track, so a shot comes from
				// that clip's Attack event.
				track.Event += Track_Event;
			}
		}

		//子弹处理发送器要发射子弹
		private void Track_Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
		{
			if (e.ToString() == "Attack")
			{
				_sceneOrgansCombatService.OnEnemyRangeComFireedEvent();
			}

		}


		#endregion
	}
}
