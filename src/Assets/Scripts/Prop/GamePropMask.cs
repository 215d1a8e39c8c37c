/*
 * Gives a prop a cooldown-gated mask effect. Do refuses while the cooldown runs; otherwise it
 * stamps the fire time, shows the effect and, when Duration is positive, schedules Undo for
 * Duration seconds later. The effect object is loaded and instantiated by a coroutine through
 * BaseLoader on first use. Later calls reuse it by toggling it off and on and replaying its Spine
 * animation. LastFireTime is the state every cooldown query reads, and zero means nothing has
 * fired yet.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Foundation;
using Brivenex.AC.Manager;
using Spine.Unity;
using UnityEngine;

namespace Brivenex.AC.Prop
{
	[System.Serializable]
	public class GamePropMask : GamePropBase
	{
		[UnityEngine.SerializeField]
		private float _cooldownTime = 6f;
		private GameObject _maskEffect;
		private float LastFireTime;

		/// <summary>
		/// 冷却时间
		/// </summary>
		public float CooldownTime
		{
			get { return _cooldownTime; }
			set { _cooldownTime = value; }
		}

		/// <summary>
		/// Example: a cooldown of 6 and a fire at time 10 give true until time 16. A zero cooldown
		/// or an unset fire time gives false.
		/// </summary>
		public bool IsCooldowning()
		{
			return CooldownTime > 0 && LastFireTime != 0 && (Time.time - LastFireTime) < CooldownTime;
		}

		public float GetCooldownRemainTime()
		{
			return CooldownTime - (Time.time - LastFireTime);
		}

		public float GetCooldownTime()
		{
			return Time.time - LastFireTime;
		}

		/// <summary>
		/// 获取技能剩余动画进度
		/// </summary>
		public float GetCooldownRemainPercent()
		{
			return (CooldownTime - (Time.time - LastFireTime)) / CooldownTime;
		}

		/// <summary>
		/// 重置技能CD(测试用)
		/// </summary>
		private void ResetSkill()
		{
			LastFireTime = 0;
		}

		public override bool Do()
		{
			if (IsCooldowning())
				return false;
			// Stamped before the effect is loaded, so another Do while the load runs is already
			// blocked by the cooldown.
			LastFireTime = Time.time;
			if (_maskEffect == null)
			{
				BrivenexCoroutine.StartIE(BaseLoader.Instance.Load("MaskEffect", OnLoaded));
			}
			else
			{
				_maskEffect.SetActive(false);
				_maskEffect.SetActive(true);
				if (_maskEffect != null)
				{
					var codeAnimation = _maskEffect.GetComponentInChildren<SkeletonAnimation>();
					codeAnimation.skeleton.SetSkin(this.TextureId);
					codeAnimation.state.SetAnimation(0, "animation", false);
				}
			}
			if(Duration>0)
				BrivenexCoroutine.StartIE(UndoEnum());
			 return true;
		}

		void OnLoaded(GameObject go)
		{
			var player = GameObject.FindObjectOfType<PlayerController>();
			if (player != null)
			{
				_maskEffect = GameObject.Instantiate(go);
			}
			if (_maskEffect != null)
			{
				var codeAnimation = _maskEffect.GetComponentInChildren<SkeletonAnimation>();
				codeAnimation.skeleton.SetSkin(this.TextureId);
			}
		}


		public override void Undo()
		{
			base.Undo();
		}

		System.Collections.IEnumerator UndoEnum()
		{
			yield return new WaitForSeconds(Duration);
			Undo();
		}
	}
}
