/*
 * Keeps a treasure's Spine skeleton in step with its parent TreasureBehaviour. A type change sets
 * the skin named after the type's string form, and an open-state change plays Open or Idle once.
 * The subscriptions are made in Awake, so changes raised from other components' Start are already
 * heard.
 */
using UnityEngine;
using Brivenex.AC.Behaviour.GameProps;

namespace Brivenex.AC.Controller.Animation.Props
{
    [ExecuteInEditMode]
	[RequireComponent(typeof(SkeletonAnimation))]
	public class TreasureAnimController : MonoBehaviour
	{
		#region Fields

		private SkeletonAnimation _skeleton;
		private TreasureBehaviour _treasure;
		#endregion

		#region Methods

		private void Awake()
		{
			_skeleton = GetComponent<SkeletonAnimation>();
			_treasure = GetComponentInParent<TreasureBehaviour>();
			_treasure.OnTreasureOpenChanged += _treasure_OnTreasureOpenChanged;
			_treasure.OnTreasureTypeChanged += _treasure_OnTreasureTypeChanged;
		}

		void _treasure_OnTreasureTypeChanged(object sender, System.EventArgs e)
		{
			_skeleton.skeleton.SetSkin(_treasure.Type.ToString());
		}

		private void _treasure_OnTreasureOpenChanged(object sender, System.EventArgs e)
		{
			
			
			if (_treasure.IsOpened)
			{
				_skeleton.state.SetAnimation(0, "Open", false);
			}
			else
			{
				_skeleton.state.SetAnimation(0, "Idle", false);
			} 
		}

		#endregion
	}
}
