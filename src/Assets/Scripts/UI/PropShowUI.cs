/*
 * Keeps a serialized list of prop id strings, adding each id only once, so picking up the same
 * prop twice leaves one entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.UI
{
    /// <summary>
    /// 暂停界面里已拾取道具的列表
    /// </summary>
    public class PropShowUI : MonoBehaviour
    {
        [SerializeField]
        private List<string> _propIdList = new List<string>();

        public void AddPropID(string id)
        {
            if (!_propIdList.Contains(id))
            {
                _propIdList.Add(id);
            }
        }
    }
}
