/*
 * When this object's DamageBehaviour raises OnDestroyed, it waits GeneratePropTime seconds. It
 * then spawns RandomDropProps at the world origin plus Offset and sets the spawned
 * AnyPropsBehaviour's PropName to _propName.
 */
using System.Collections;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Enums;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Other
{
    public class FinalKeyPropsDropBehaviour : PropertyReceiver
    {
        private DamageBehaviour _damageBehaviour;

        //掉落道具预制件
        public GameObject RandomDropProps;

        //产生偏移
        public Vector3 Offset;

        [SerializeField]
        private string _propName;

        //产生道具时长
        public float GeneratePropTime = 1.5f;

        // Use this for initialization
        private void Start()
        {
            _damageBehaviour = GetComponent<DamageBehaviour>();
            // The coroutine belongs to this component, so it only finishes if this object is still
            // active after GeneratePropTime.
            _damageBehaviour.OnDestroyed += (s, t) => StartCoroutine(GeneratePropCortoutine());
        }

        /// <summary>
        ///     协程
        /// </summary>
        private IEnumerator GeneratePropCortoutine()
        {
            yield return new WaitForSeconds(GeneratePropTime);
            // The position ignores this object's transform, and the prefab's own rotation is kept.
            GameObject obj = Instantiate(RandomDropProps, Vector3.zero + Offset, RandomDropProps.transform.rotation) as GameObject;
            // The prefab must carry an AnyPropsBehaviour.
            obj.GetComponent<AnyPropsBehaviour>().PropName = _propName;
        }
    }
}
