/*
 * Keeps every instance it has created, grouped by prefab, and hands out inactive ones again before
 * instantiating new ones. GetGameObject purges destroyed entries, then reuses the first inactive
 * instance or creates one, and reports which through isNew. ReleaseGameObject deactivates an
 * instance for reuse, or, with destroy, drops it from all lists and destroys it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.Common
{
    /// <summary>
    /// 子弹、特效的对象池
    /// </summary>
    public class BulletObjectPool : SingletonMonoBehaviour<BulletObjectPool>
    {
        private readonly Dictionary<Object, List<GameObject>> _poolDic = new Dictionary<Object, List<GameObject>>();

        public GameObject GetGameObject(Object prefab, Vector3 position, Quaternion rotation)
        {
            // The short overload discards isNew.
            bool isNew = false;
            return GetGameObject(prefab, position, rotation, ref isNew);
        }

        public GameObject GetGameObject(Object prefab, Vector3 position, Quaternion rotation, ref bool isNew, bool forceInstantiate = false)
        {
            if (prefab == null)
            {
                return null;
            }
            List<GameObject> goList;
            if (!_poolDic.TryGetValue(prefab, out goList))
            {
                goList = new List<GameObject>();
                _poolDic.Add(prefab, goList);
            }
            //切换场景后被销毁的物体
            goList.RemoveAll(a => a == null);

            GameObject go = null;
            if (!forceInstantiate)
            {
                // Any instance whose own active flag is off counts as free, however it was
                // deactivated.
                go = goList.Find(a => !a.activeSelf);
            }
            if (go == null)
            {
                // forceInstantiate skips reuse, but the new instance still joins the pool for
                // later calls.
                go = Instantiate(prefab, position, rotation) as GameObject;
                goList.Add(go);
                isNew = true;
            }
            else
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
                // Placed before activation so that enable callbacks already see the new position
                // and rotation.
                go.SetActive(true);
                isNew = false;
            }
            return go;
        }

        public void ReleaseGameObject(GameObject go, bool destroy = false)
        {
            if (go == null)
            {
                return;
            }
            if (destroy)
            {
                foreach (var goList in _poolDic.Values)
                {
                    goList.Remove(go);
                }
                Destroy(go);
                return;
            }
            // The object stays in its list and becomes a candidate for the next request for its
            // prefab.
            go.SetActive(false);
        }
    }
}
