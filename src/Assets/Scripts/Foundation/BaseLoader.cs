/*
 * Loads prefabs by name from the Resources folder under Prefabs/AsyLoader through a shared
 * instance. The loading is synchronous, but it is wrapped in an IEnumerator, so nothing happens
 * until the caller runs it, typically as a coroutine.
 */
using System;
using System.Collections;
using Brivenex.AC.Extension;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brivenex.AC.Foundation
{
    /// <summary>
    /// 按名字加载Resources/Prefabs/AsyLoader下的预制体
    /// </summary>
    public class BaseLoader
    {
        private const string LoadPath = "Prefabs/AsyLoader/";

        private static readonly BaseLoader _instance = new BaseLoader();

        public static BaseLoader Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Resources.Load returns null for a missing path; in that case a warning is logged, the
        /// callback is skipped and the iteration ends.
        /// </summary>
        public IEnumerator Load(string name, Action<GameObject> onLoaded)
        {
            var prefab = Resources.Load<GameObject>(LoadPath + name);
            if (prefab == null)
            {
                LoggerEx.LogWarningFormat(this, "Can't load prefab {0}", name);
                yield break;
            }
            onLoaded(prefab);
        }

        public IEnumerator Load(string name, Vector3 position)
        {
            // Not itself an iterator: it returns the inner iterator. The prefab is placed at the
            // position with identity rotation, ignoring the prefab's own rotation.
            return Load(name, prefab => Object.Instantiate(prefab, position, Quaternion.identity));
        }
    }
}
