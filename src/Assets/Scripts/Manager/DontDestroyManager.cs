/*
 * Tracks objects kept across scene loads so that they can all be destroyed together.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.Manager
{
    /// <summary>
    /// 管理跨关卡保留的物体，重新开始游戏时统一销毁
    /// </summary>
    public class DontDestroyManager
    {
        private static readonly DontDestroyManager _instance = new DontDestroyManager();

        private readonly List<GameObject> _objList = new List<GameObject>();

        private DontDestroyManager()
        {
        }

        public static DontDestroyManager Instance
        {
            get { return _instance; }
        }

        public void Add(GameObject obj)
        {
            // Duplicates are ignored, so each object is added and marked DontDestroyOnLoad at most
            // once.
            if (_objList.Contains(obj))
            {
                return;
            }
            Object.DontDestroyOnLoad(obj);
            _objList.Add(obj);
        }

        public void Clear()
        {
            foreach (var obj in _objList)
            {
                // Objects already destroyed elsewhere compare equal to null in Unity and are
                // skipped.
                if (obj != null)
                {
                    Object.Destroy(obj);
                }
            }
            // The list is emptied even for skipped entries, so later Adds start fresh.
            _objList.Clear();
        }
    }
}
