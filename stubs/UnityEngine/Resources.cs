// Stand-in for Unity's UnityEngine.Resources: loads from the Resources folder the host set (see EngineHost.Assets.cs).
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return EngineHost.LoadResource(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return EngineHost.LoadResource(path, systemTypeInstance);
        }

        public static T Load<T>(string path) where T : Object
        {
            return EngineHost.LoadResource(path, typeof(T)) as T;
        }

        /// <summary>
        /// Both unload methods do nothing in this stub, unlike Unity, which frees the assets'
        /// memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
