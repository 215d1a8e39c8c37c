/*
 * Lets code outside MonoBehaviours start and stop coroutines on a single shared singleton
 * component.
 */
using System.Collections;
using Brivenex.AC.Common;
using UnityEngine;

namespace Brivenex.AC.Foundation
{
    /// <summary>
    /// 为非MonoBehaviour的类运行协程
    /// </summary>
    public class BrivenexCoroutine : SingletonMonoBehaviour<BrivenexCoroutine>
    {
        public static Coroutine StartIE(IEnumerator routine)
        {
            return Instance.StartCoroutine(routine);
        }

        public static void StopIE(IEnumerator routine)
        {
            // StopCoroutine only matches the same IEnumerator instance that was passed to StartIE.
            Instance.StopCoroutine(routine);
        }
    }
}
