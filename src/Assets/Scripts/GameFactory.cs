/*
 * Spawns props, keys and souls from prefabs loaded through Resources. Each creator instantiates
 * the prefab at the given position with the prefab's own rotation, then configures a component on
 * it. That component must exist on the prefab.
 */
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Prop;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// 在场景中创建道具、钥匙和魂
    /// </summary>
    public static class GameFactory
    {
        private const string KeyPrefabPath = "Prefabs/Props/Key";

        private const string SoulPrefabPath = "Prefabs/Props/Soul";

        public static GameObject CreateGameProps(Vector3 position, GamePropBase data)
        {
            var go = Instantiate(data.PrefabPath, position);
            // The prefab path comes from the data itself, and the same data then initialises the
            // spawned prop.
            go.GetComponent<GameProp>().Initial(data);
            return go;
        }

        public static GameObject CreateKey(Vector3 position, KeyType type)
        {
            var go = Instantiate(KeyPrefabPath, position);
            go.GetComponent<KeyPropsBehaviour>().KeyType = type;
            return go;
        }

        public static GameObject CreateSoul(Vector3 position, SoulType type, int value)
        {
            var go = Instantiate(SoulPrefabPath, position);
            var soul = go.GetComponent<SoulController>();
            // The value and the soul type are set right after instantiation, before the soul's
            // next Update.
            soul.SoulValue = value;
            soul.Type = type;
            return go;
        }

        private static GameObject Instantiate(string prefabPath, Vector3 position)
        {
            var prefab = Resources.Load<GameObject>(prefabPath);
            // Uses the prefab's saved rotation rather than identity.
            return Object.Instantiate(prefab, position, prefab.transform.rotation) as GameObject;
        }
    }
}
