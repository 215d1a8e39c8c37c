/*
 * Looks up this object's SkeletonAnimation in Awake and the nearest LevelIndicateBehaviour up the
 * hierarchy in Start, and keeps both in private fields.
 */
using UnityEngine;
using Brivenex.AC.Controller.Animation;
using Brivenex.AC.Controller.Player;
using Brivenex.AC.Manager.Level;

namespace Brivenex.AC.Controller.Animation.Scene
{
	public class HallCenterWithScopeAnimController : MonoBehaviour
	{
		#region Fields

		private SkeletonAnimation _skeleton;
		private LevelIndicateBehaviour _levelIndicateBehaviour;
		#endregion

		#region Methods

		void Awake()
		{
			_skeleton = GetComponent<SkeletonAnimation>();
		}
		
		void Start()
		{
			_levelIndicateBehaviour = GetComponentInParent<LevelIndicateBehaviour>();
		}


		#endregion
	}
}
