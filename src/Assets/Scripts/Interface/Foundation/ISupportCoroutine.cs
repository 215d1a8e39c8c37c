using System.Collections;
using UnityEngine;

namespace Brivenex.AC.Interface.Foundation
{
	/// <summary>
	/// 支持协程接口
	/// </summary>
	public interface ISupportCoroutine
	{
		/// <summary>
		/// 开始协程
		/// </summary>
		/// <param name="coroutineEnumerator">协程枚举器</param>
		/// <returns></returns>
		Coroutine StartCoroutine(IEnumerator coroutineEnumerator);
		/// <summary>
		/// 开始协程
		/// </summary>
		/// <param name="methodName"></param>
		/// <returns></returns>
		Coroutine StartCoroutine(string methodName);
		/// <summary>
		/// 停止协程
		/// </summary>
		/// <param name="methodName"></param>
		void StopCoroutine(string methodName);
		/// <summary>
		/// 停止协程
		/// </summary>
		/// <param name="routine">例行程序</param>
		void StopCoroutine(IEnumerator routine);
	}
}
