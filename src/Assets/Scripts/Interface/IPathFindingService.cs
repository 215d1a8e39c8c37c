using System;
using UnityEngine;

namespace Brivenex.AC.Interface
{
	/// <summary>
	/// 寻路服务
	/// </summary>
	public interface IPathFindingService
	{
		/// <summary>
		/// 到达目标位置时触发
		/// </summary>
		event EventHandler OnTargetArrived;

		/// <summary>  
		/// 获取当前到目标位置的朝向
		/// </summary>
		/// <returns></returns>
		Vector3 GetDirToTarget();
		/// <summary>
		/// 取消当前寻路导航
		/// </summary>
		void CancelCurrentNavigation();

		/// <summary>
		/// 进行寻路
		/// </summary>
		/// <param name="targetPosition"></param>
		void GoToPosition(Vector3 targetPosition);
		
	}
}
