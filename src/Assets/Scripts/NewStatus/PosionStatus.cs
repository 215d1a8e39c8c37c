/*
 * Poisons a character for six seconds. Each ExceStatus call either deals 5 defense-ignoring damage
 * to the owner or, when the owner's PlayerEquipPropsBehaviour reports IsContainBableMask, adds the
 * same 5 to a player's health instead. It then keeps a poison effect attached and tints the owner
 * green with false. Undo runs the TickStatus cleanup, destroys the effect and calls SetColor with
 * the green and true.
 */
using UnityEngine;
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using Brivenex.AC.Foundation;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Behaviour.Player;

namespace Brivenex.AC.NewStatus
{
    #region 中毒状态
    [Serializable]
    public class PosionStatus : TickStatus
    {
        #region Fields
        private GameObject EffectPrefab;
        private string effectPrefabPath = "Prefabs/Status/Status_Poison";
        private Vector3 OffsetPosition = new Vector3(0f, 3, 0f);
        Color _Color = Color.green;

        private float _damage = 5;
        #endregion

        #region Override Methods
        /// <summary>
        /// 构造函数
        /// </summary>
        public PosionStatus()
        {
            this.Duration = 6f;
            this.StatusType = StatusType.Poison;

            _tick = 1;

        }
        /// <summary>
        /// 中毒，会持续掉血
        /// </summary>
        public override void ExceStatus()
        {
            if (_charBasicCtrl == null)
            {
                return;
            }
            // Owners without this component count as unmasked and take the damage.
            PlayerEquipPropsBehaviour component = _charBasicCtrl.GetComponent<PlayerEquipPropsBehaviour>();
            bool isWearMask = false;
            if (component != null)
            {
                isWearMask = component.IsContainBableMask();
            }
            // The heal goes to the first PlayerDamageBehaviour the scene search returns, which is
            // not necessarily one on the owner. With no such component, the tick leaves health
            // unchanged.
            if (isWearMask)
            {
                PlayerDamageBehaviour behaviour = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
                if (behaviour != null)
                {
                    behaviour.CurrentHealth += _damage;
                }
            }
            else
            {
                DamageData.ApplyDamage(_charBasicCtrl.gameObject, null, _damage, new DamageTypeIgnoreDefense(), Vector3.zero, Vector3.zero);
            }
            AttachAppearancePrefab();
            _charBasicCtrl.SetColor(_Color, false);
        }

        public override void Undo()
        {
            base.Undo();
            if (EffectPrefab != null)
            {
                GameObject.Destroy(EffectPrefab);
            }
            if (_charBasicCtrl != null)
            {
                _charBasicCtrl.SetColor(_Color, true);
            }
        }
        #endregion

        private void AttachAppearancePrefab()
        {
            if (_charBasicCtrl == null)
            {
                return;
            }

            // A load starts only while no effect is stored. Because loading is asynchronous,
            // EffectPrefab stays null until OnLoaded runs.
            if (EffectPrefab == null)
            {
                _charBasicCtrl.StartCoroutine(BaseLoader.Instance.Load("Status_Poison", OnLoaded));
            }
        }

        private void OnLoaded(GameObject go)
        {
            EffectPrefab = GameObject.Instantiate(go);
            EffectPrefab.transform.SetParent((_charBasicCtrl as MonoBehaviour).transform, false);
            // The offset is applied after parenting, so (0, 3, 0) is relative to the owner.
            EffectPrefab.transform.localPosition = OffsetPosition;
        }

    }
    #endregion
}
