/*
 * LabDisplay stores a prop's name and description in two serialized fields, replacing the last
 * pair; this code draws nothing itself.
 */
using UnityEngine;

namespace Brivenex.AC.UI
{
    /// <summary>
    /// 拾取道具时显示道具名字和描述
    /// </summary>
    public class UIProp : MonoBehaviour
    {
        [SerializeField]
        private string _propName;

        [SerializeField]
        private string _propDescription;

        public void LabDisplay(string propName, string description)
        {
            _propName = propName;
            _propDescription = description;
        }
    }
}
