/*
 * Reads item data from a scene object's GameProp component, and spawns dropped items from a prefab
 * that carries that data.
 */
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Behaviour.IProperty;
using Brivenex.AC.Common;
using Brivenex.AC.Manager;
using Brivenex.AC.Prop;
using UnityEngine;

namespace Brivenex.AC.Helper
{
    public static class PropsHelper
    {
        /// <summary>
        /// 获取物品道具的数据结构
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static GamePropBase GetProps(GameObject obj)
        {
            // A missing component returns null without logging, while an uninitialized component
            // or null data logs an error and then returns null, so callers must check for null in
            // every case.
            GameProp golProb = obj.GetComponent<GameProp>();
            if (golProb == null)
            {
                return null;
            }
            else
            {
                if (!golProb.IsInit)
                {
                    Debug.LogError("该道具未初始化,请使用GamePropsController或者GameFactory来创建道具 ");
                    return null;
                }
                GamePropBase props = golProb.GetData();
                if (props == null)
                {
                    Debug.LogError("道具数据为空 ");
                    return null;
                }
                return props;
            }
        }

        public static void DropGameProps(Prop.GamePropBase props, Vector3 position)
        {
            // The prefab is loaded from Resources on every drop and is instantiated at the given
            // position with the prefab's own rotation.
            GameObject obj = Resources.Load<GameObject>("Prefabs/Props/Foundation/DropProps");
            GameObject drop = (GameObject)GameObject.Instantiate(obj, position, obj.transform.rotation);
            drop.GetComponent<DropPropsBehaviour>().Data = props;
        }
    }
}
