/*
 * Base for passive skills, holding one serialized flag, IsCanReDo, that defaults to true.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Data;

using UnityEngine;

namespace Brivenex.AC.Prop
{
	/// <summary>
	/// 被动技能类
	/// </summary>
	[System.Serializable]
	public class GamePropPassive : GamePropBase
	{
		[SerializeField]
		private bool isCanReDo = true;

		public bool IsCanReDo
		{
			get
			{
				return isCanReDo;
			}

			set
			{
				isCanReDo = value;
			}
		}
	}
}
