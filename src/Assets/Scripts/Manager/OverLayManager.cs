/*
 * Sorts the registered overlay objects every LateUpdate by world y plus LocalHorizon and writes
 * each one's OrderInOverLay; Add ignores an object already listed, so none gets two orders.
 */
using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;

namespace Brivenex.AC.Manager
{
    /// <summary>
    /// OverLay层的遮挡排序：越靠下（地平线越低）的物体越靠前
    /// </summary>
    public class OverLayManager : SingletonMonoBehaviour<OverLayManager>
    {
        /// <summary>
        /// 相邻物体的层级间隔，中间留给子弹
        /// </summary>
        private const int OrderSpace = 3;

        private readonly List<OverLayBehaviour> _overLayList = new List<OverLayBehaviour>();

        public void Add(OverLayBehaviour overLay)
        {
            if (!_overLayList.Contains(overLay))
            {
                _overLayList.Add(overLay);
            }
        }

        public void Remove(OverLayBehaviour overLay)
        {
            _overLayList.Remove(overLay);
        }

        private void LateUpdate()
        {
            // Highest sum comes first: sums 4, 1 and -2 give orders 0, 3 and 6, so the lowest
            // object gets the largest order.
            var sortList = _overLayList.OrderByDescending(a => a.transform.position.y + a.LocalHorizon).ToList();
            for (var i = 0; i < sortList.Count; i++)
            {
                sortList[i].OrderInOverLay = i * OrderSpace;
            }
        }
    }
}
