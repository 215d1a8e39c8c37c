/*
 * Spreads Resources loads over frames. AddObj queues a request and returns its LoadObject. Each
 * Update takes the head of the queue, loads it with the synchronous Resources.Load into a cache
 * keyed by path unless it is already cached, and then raises that request's completion event. One
 * request is served per frame.
 */
using System;
using System.Collections.Generic;
using Brivenex.AC.EventArgs;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brivenex.AC.Common
{
    /// <summary>
    /// 异步加载Resources资源，每帧加载一个
    /// </summary>
    public class AsyLoad : SingletonMonoBehaviour<AsyLoad>
    {
        public class LoadObject
        {
            public LoadObject(string path, bool isNotify)
            {
                Path = path;
                IsNotify = isNotify;
            }

            public string Path { get; private set; }

            public bool IsNotify { get; private set; }

            public event EventHandler<AsyLoadEventArgs> OnLoadCompeleted;

            public void RaiseLoadCompeleted()
            {
                // With IsNotify false the event is never raised, even when handlers are attached.
                if (IsNotify && OnLoadCompeleted != null)
                {
                    OnLoadCompeleted(this, new AsyLoadEventArgs(Path));
                }
            }
        }

        private readonly List<LoadObject> _loadList = new List<LoadObject>();

        private readonly Dictionary<string, Object> _loadedDic = new Dictionary<string, Object>();

        /// <summary>
        /// 添加加载对象
        /// </summary>
        /// <param name="path">Resources路径</param>
        /// <param name="isPriority">是否优先加载</param>
        /// <param name="isNotify">加载完成后是否通知</param>
        public LoadObject AddObj(string path, bool isPriority, bool isNotify)
        {
            // Handlers attached right after this returns are always in time, because the request
            // is served in a later Update call.
            var loadObject = new LoadObject(path, isNotify);
            if (isPriority)
            {
                // Priority requests go to the head, so adding priority A and then B serves B
                // first.
                _loadList.Insert(0, loadObject);
            }
            else
            {
                _loadList.Add(loadObject);
            }
            return loadObject;
        }

        private void Update()
        {
            if (_loadList.Count == 0)
            {
                return;
            }
            var loadObject = _loadList[0];
            _loadList.RemoveAt(0);
            // A repeated path is loaded once, but every request for it is still notified; a null
            // result is cached as well and is not retried.
            if (!_loadedDic.ContainsKey(loadObject.Path))
            {
                _loadedDic.Add(loadObject.Path, Resources.Load(loadObject.Path));
            }
            loadObject.RaiseLoadCompeleted();
        }
    }
}
