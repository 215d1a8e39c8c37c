/*
 * Burns a character. Each ExceStatus call deals 5 damage through DamageData.ApplyDamage with a
 * DamageTypeIgnoreDefense type, makes sure a burning effect is loaded and attached, and tints the
 * owner red with false. Undo runs the TickStatus cleanup first, then destroys the effect and calls
 * SetColor with the same red and true.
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
    [Serializable]
    public class FireStatus : TickStatus
    {
        #region Fields
        private GameObject EffectPrefab;
        private Vector3 OffsetPosition = new Vector3(0f, 3, 0f);
        Color _Color = Color.red;

        private float _damage = 5;

        #endregion

        #region Override Methods
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="duration">持续时间</param>
        public FireStatus(float duration)
        {
            Probability = 20;
            this.Duration = duration;
            this.StatusType = StatusType.Fire;

            _tick = 1;
        }
        /// <summary>
        /// 着火，会持续造成伤害
        /// </summary>
        public override void ExceStatus()
        {
            // ExceStatus does nothing until SetOwner has supplied a controller.
            if (_charBasicCtrl == null)
            {
                return;
            }
            DamageData.ApplyDamage(_charBasicCtrl.gameObject, null, _damage, new DamageTypeIgnoreDefense(), Vector3.zero, Vector3.zero);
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
            // Only a missing effect triggers a load, so once OnLoaded has stored the effect,
            // repeated calls reuse that one attached effect.
            if (EffectPrefab == null)
            {
                _charBasicCtrl.StartCoroutine(BaseLoader.Instance.Load("Zhuoshangxiaoguo", OnLoaded));
            }
        }

        private void OnLoaded(GameObject go)
        {
            EffectPrefab = GameObject.Instantiate(go);
            EffectPrefab.transform.SetParent((_charBasicCtrl as MonoBehaviour).transform, false);
            // The offset is set after parenting, so (0, 3, 0) is local to the owner rather than a
            // world position.
            EffectPrefab.transform.localPosition = OffsetPosition;
        }

    }
}
