/*
 * Tints the child skeleton red, then green, then blue at half intensity, switching every
 * _varifySpeedR seconds, until cancelled. The colour is captured in Start. UpdateColor begins a
 * chain of Invoke calls in which each colour step schedules the next. CancelUpdate stops the chain
 * and restores the captured colour.
 */
using UnityEngine;

namespace Brivenex.AC
{
	/// <summary>
	/// 无敌颜色变化（红绿蓝）
	/// </summary>
	public class PlayerGodModeBehaviour : MonoBehaviour
	{
		[SerializeField]
		private float _varifySpeedR = 0.05f;
		private SkeletonAnimation _skeleton;
		private Color _curColor;
		
		void Start () 
		{
			_skeleton = GetComponentInChildren<SkeletonAnimation>();
			// Captured only once, so CancelUpdate restores the tint the skeleton had at Start
			// rather than at the moment UpdateColor was called.
			_curColor = new Color(_skeleton.skeleton.r, _skeleton.skeleton.g,
				_skeleton.skeleton.b, _skeleton.skeleton.a);
		}

		/// <summary>
		/// 开始变色
		/// </summary>
		public void UpdateColor()
		{
			UpdateRed();
		}
		/// <summary>
		/// 结束变色
		/// </summary>
		public void CancelUpdate()
		{
			// CancelInvoke with no arguments cancels every pending Invoke on this behaviour, which
			// breaks the red-green-blue chain. Only r, g and b are restored; alpha is left as it
			// is.
			CancelInvoke();
			_skeleton.skeleton.r = _curColor.r;
			_skeleton.skeleton.g = _curColor.g;
			_skeleton.skeleton.b = _curColor.b;
		}
		private void UpdateRed()
		{
			_skeleton.skeleton.r = 0.5f;
			_skeleton.skeleton.g = 0.0f;
			_skeleton.skeleton.b = 0.0f;
			Invoke("UpdateGreen", _varifySpeedR);
		}
		private void UpdateGreen()
		{
			_skeleton.skeleton.r = 0.0f;
			_skeleton.skeleton.g = 0.5f;
			_skeleton.skeleton.b = 0.0f;
			Invoke("UpdateBlue", _varifySpeedR);
		}
		private void UpdateBlue()
		{
			_skeleton.skeleton.r = 0.0f;
			_skeleton.skeleton.g = 0.0f;
			_skeleton.skeleton.b = 0.5f;
			Invoke("UpdateRed", _varifySpeedR);
		}
	}
}
