/*
 * Plays a soul pickup's appear animation with its collider off, then loops the matching clip and
 * enables the collider. SoulType.MP selects the "Soul" clips and any other type selects "Heart".
 * For example, MP plays "Appear_Soul" and then loops "Soul".
 */
using UnityEngine;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Extension;

namespace Brivenex.AC.Controller.Animation.Props
{
	public class SoulAnimController : MonoBehaviour
	{
		#region Fields

		private SoulController _soul;
		private SkeletonAnimation _skeleton;
		private Collider _collider;

		#endregion

		#region Methods

		private void Start()
		{
			_soul = GetComponent<SoulController>();

			if (_soul == null)
			{
				LoggerEx.LogError(this, "did't add SoulController");
				// Without a SoulController the clip names can't be chosen, so no animation is set
				// and the collider is left untouched.
				return;
			}

			_collider = GetComponent<Collider>();
			_skeleton = GetComponentInChildren<SkeletonAnimation>();
			var track = _skeleton.state.SetAnimation(0, string.Format("{0}_{1}", "Appear", (_soul.Type ==  Common.SoulType.MP ? "Soul" : "Heart")), false);

			track.Complete += Track_Complete;
			_collider.enabled = false;
		}

		private void Track_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
		{
			_skeleton.state.SetAnimation(0, _soul.Type == Common.SoulType.MP ? "Soul" : "Heart", true);
			_collider.enabled = true;
		}

		#endregion
	}
}
