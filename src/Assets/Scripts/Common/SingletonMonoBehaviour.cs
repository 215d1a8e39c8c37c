/*
 * Instance returns the cached T, or else the first active T found, or else adds T to a new
 * GameObject named after T and marks that object DontDestroyOnLoad; only a created object is
 * marked.
 */
using UnityEngine;

namespace Brivenex.AC.Common
{
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                    {
                        var go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        _instance = go.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }
    }
}
