/*
 * Runs a single spike cycle on a Spine skeleton. After 0.1 seconds it plays Thorn_Up together with
 * the sound named by NeddleSoundName, then after another 1.5 seconds it plays Thorn_Down and
 * stops. Both components come from this same object.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Brivenex.AC.Helper;
using ABrivenex.AC.Manager;

namespace Assets.Scripts.Controller.Animation.Other
{
	public class NeedleAnimController : MonoBehaviour
	{
		#region Fields
		//针刺动画
		private const string ThornUpAnimationName = "Thorn_Up";
		private const string ThornDownAnimationName = "Thorn_Down";
		private SkeletonAnimation _skeleton;
		private SoundManager _soundManager;
		/// <summary>
		/// Name passed to SoundManager.PlaySound; it can be changed in the Inspector.
		/// </summary>
		public string NeddleSoundName = "Neddle_Up";

		#endregion

		#region Methods

		private void Start()
		{
			_skeleton = GetComponent<SkeletonAnimation>();
		    _soundManager = GetComponent<SoundManager>();

			StartCoroutine(SwitchNeddleCortoutine());
		}

		//切换针刺纹理
		private IEnumerator SwitchNeddleCortoutine()
		{
			yield return StartCoroutine(UtilHelper.WaitForSeconds(0.1f));

			//设置针刺往上弹的动画
			
			_skeleton.state.SetAnimation(0, ThornUpAnimationName, false);
		    _soundManager.PlaySound(NeddleSoundName, false);
            
			yield return StartCoroutine(UtilHelper.WaitForSeconds(1.5f));
			//设置针刺往下收的动画
			
			_skeleton.state.SetAnimation(0, ThornDownAnimationName, false);

		}

		#endregion
	}
}
