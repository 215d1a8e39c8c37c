/*
 * When this object's DamageBehaviour raises OnPreviewDestroy, it waits GeneratePropTime seconds
 * and asks AsyLoad for the BossProps prefab. When the load completes, it instantiates the prefab
 * at the world origin plus Offset and gives its BossPropsBehaviour this object's _propNameList.
 */
using System.Collections;
using System.Collections.Generic;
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
    public class SpecifyPropsDropBehaviour : PropertyReceiver
    {
        private DamageBehaviour _damageBehaviour;

        //产生偏移
        public Vector3 Offset;

        [SerializeField]
        private List<string> _propNameList;

        //产生道具时长
        public float GeneratePropTime = 1.5f;

        // Use this for initialization
        private void Start()
        {
            _damageBehaviour = GetComponent<DamageBehaviour>();
            _damageBehaviour.OnPreviewDestroy += (s, t) => StartCoroutine(GeneratePropCortoutine());
        }

        /// <summary>
        ///     协程
        /// </summary>
        private IEnumerator GeneratePropCortoutine()
        {
            yield return new WaitForSeconds(GeneratePropTime);
            // This path must match the one passed to Resources.Load below.
            AsyLoad.Instance.AddObj("Prefabs/Props/BossProps", true, true).OnLoadCompeleted += (s, t) =>
            {
                // The prefab is fetched again by path with Resources.Load; nothing from the
                // completion event is used.
                GameObject obj = Instantiate(Resources.Load("Prefabs/Props/BossProps"), Vector3.zero + Offset, Quaternion.identity) as GameObject;
                BossPropsBehaviour bossBhv = obj.GetComponent<BossPropsBehaviour>();
                // The list is shared by reference, not copied.
                bossBhv._propNameList = _propNameList;
            };
        }
    }
}
