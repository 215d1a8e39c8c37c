/*
 * An enemy that never dies. Destroy returns false, disables the controller and this component, and
 * starts a coroutine. After RecoveryDelay seconds, that coroutine raises OnRecoveryLifeUped,
 * re-enables both and refills health. Start waits one frame, then enables them and sets full
 * health. RecoveryDelay is exported through the PropertySet like the base soul settings.
 */
using System.Collections;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;

namespace Brivenex.AC
{
    [SupportSceneSerialize]
    public class EnemyDamageRecoveryBehaviour : EnemyDamageBehaviour
    {
        public event System.EventHandler OnRecoveryLifeUped;

        [HideInInspector, SerializeField]
        float _recoveryDelay = 5f;

        [ExposeProperty]
        public float RecoveryDelay
        {
            get { return _recoveryDelay; }
            // Unlike DestoryDelayTime in the base class, any value is stored here as given.
            set { _recoveryDelay = value; }
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(InitalData());
        }

        protected override bool Destroy()
        {
            // Disabling a MonoBehaviour does not stop its running coroutines, so Recovery still
            // completes after the next line.
            StartCoroutine(Recovery());
            CharBasicCtrl.Enabled = false;
            enabled = false;
            // base.Destroy is not called, so collider disabling, delayed destruction and drops all
            // are skipped.
            return false;
        }

        private IEnumerator Recovery()
        {
            yield return new WaitForSeconds(RecoveryDelay);
            // The event is raised before health is refilled, so handlers still see the health the
            // enemy had when it went down.
            OnRecoveryLifeUpedEvent();
            CharBasicCtrl.Enabled = true;
            enabled = true;
            CurrentHealth = MaxHealth;
        }

        private IEnumerator InitalData()
        {
            // Waiting one frame makes the enable and refill happen after the Start calls of that
            // frame.
            yield return null;
            CharBasicCtrl.Enabled = true;
            enabled = true;
            CurrentHealth = MaxHealth;
        }


        /// <summary>
        /// 触发恢复事件
        /// </summary>
        private void OnRecoveryLifeUpedEvent()
        {
            if (null != OnRecoveryLifeUped)
            {
                OnRecoveryLifeUped(gameObject, System.EventArgs.Empty);
            }
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new RecoveryDelayProperty("RecoveryDelay", RecoveryDelay));
            return propertySet;
        }
        public class RecoveryDelayProperty : PropertyData
        {
            public RecoveryDelayProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                EnemyDamageRecoveryBehaviour enemy = rece as EnemyDamageRecoveryBehaviour;
                if (enemy == null) return;
                if (bSerialize)
                {
                    ((EnemyDamageRecoveryBehaviour)rece).RecoveryDelay = ConverterHelper.getFloatJson(Value);
                }
                else
                {
                    ((EnemyDamageRecoveryBehaviour)rece).RecoveryDelay = (float)Value;
                }
            }
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.EnemyDamageRecoveryBehaviour";
        }
    }
}
