/*
 * Gives one part of an object its own health, sized as a fraction of the health of a
 * ManagePartialDamageBehaviour found on this object or a parent. On Start it takes that fraction
 * of the manager's MaxHealth and subscribes to the manager's health changes. When linked to the
 * parent, it skips its own health reduction and forwards damage to the manager. Its CurrentHealth
 * then follows the manager's whenever the manager reports a change. When not linked, it loses
 * health on its own. Two nested property types carry both settings through the PropertySet for
 * saving and loading.
 */
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.EventArgs;
using UnityEngine;
using Brivenex.AC.Helper;
using Brivenex.AC.Common;

namespace Brivenex.AC.PartialDamage
{
    public class PartialDamageBehaviour : DamageBehaviour
    {
        private ManagePartialDamageBehaviour _managePartialDamage;
        /// <summary>
        /// 是否同生命关联（默认false）
        /// </summary>
        [HideInInspector, SerializeField]
        bool _isAssociateParent;
        /// <summary>
        /// 占据总血量的比率（默认0.2f）
        /// 范围【0，1】之间
        /// </summary>
        [SerializeField, HideInInspector]
        float _healthPercent = 0.2f;
        [ExposeProperty]
        public float HealthPercent
        {
            get { return _healthPercent; }
            // Clamps to the range [0, 1], so 1.5 is stored as 1 and -0.2 as 0.
            set
            {
                if (value <= 0)
                {
                    _healthPercent = 0;
                }
                else if (value >= 1)
                {
                    _healthPercent = 1;
                }
                else
                {
                    _healthPercent = value;
                }
            }
        }

        [ExposeProperty]
        public bool IsAssociateParent
        {
            get { return _isAssociateParent; }
            set { _isAssociateParent = value; }
        }

        protected override void Start()
        {
            base.Start();
            // GetComponentInParent also checks this GameObject. A manager must exist here, because
            // the next lines use it directly.
            _managePartialDamage = GetComponentInParent<ManagePartialDamageBehaviour>();
            // For example, a manager MaxHealth of 500 and a HealthPercent of 0.2 give 100, and the
            // part starts full at 100. The manager's MaxHealth is read once, at this moment.
            MaxHealth = _managePartialDamage.MaxHealth * HealthPercent;
            CurrentHealth = MaxHealth;
            _managePartialDamage.OnHealthChanged += _managePartialDamage_OnHealthChanged;
        }

        private void _managePartialDamage_OnHealthChanged(object sender, HealthEventArgs e)
        {
            if (IsAssociateParent)
            {
                // With a manager at 250 and 0.2, the part is set to 50. The part's health is reset
                // from the manager's, not reduced by itself.
                CurrentHealth = _managePartialDamage.CurrentHealth * HealthPercent;
            }
        }

        protected override void ReducedHealth(float attack, bool isPenetration = false)
        {
            // A linked part never reduces its own health here, because its health is driven only
            // by the handler above.
            if (!IsAssociateParent)
            {
                base.ReducedHealth(attack, isPenetration);
            }
        }

        public override void ApplyDamage(DamageData damageData)
        {
            base.ApplyDamage(damageData);
            if (IsAssociateParent)
            {
                // Forwarding lets the manager take the shared loss. The part then follows through
                // the OnHealthChanged handler if the manager raises it.
                _managePartialDamage.ApplyDamage(damageData);
            }
        }

        public override PropertySet GetPropertySet()
        {
            // The base call fills the shared propertySet field, which is then extended; its return
            // value is not needed.
            base.GetPropertySet();
            propertySet.addProperty(new HealthPercentProperty("HealthPercent", HealthPercent));
            propertySet.addProperty(new IsAssociateParentProperty("IsAssociateParent", IsAssociateParent));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.PartialDamage.PartialDamageBehaviour";
        }

        public class HealthPercentProperty : PropertyData
        {
            public HealthPercentProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                PartialDamageBehaviour enemy = rece as PartialDamageBehaviour;
                if (enemy == null) return;
                // When bSerialize is set, Value holds serialized data converted by
                // ConverterHelper; otherwise it is a boxed float. Either way the setter clamps it
                // again.
                if (bSerialize)
                {
                    ((PartialDamageBehaviour)rece).HealthPercent = ConverterHelper.getFloatJson(Value);
                }
                else
                {
                    ((PartialDamageBehaviour)rece).HealthPercent = (float)Value;
                }
            }
        }
        public class IsAssociateParentProperty : PropertyData
        {
            public IsAssociateParentProperty(string name, bool dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                PartialDamageBehaviour enemy = rece as PartialDamageBehaviour;
                if (enemy == null) return;
                // Mirrors HealthPercentProperty, with Value as serialized data or a boxed bool.
                if (bSerialize)
                {
                    ((PartialDamageBehaviour)rece).IsAssociateParent = ConverterHelper.getBoolJson(Value);
                }
                else
                {
                    ((PartialDamageBehaviour)rece).IsAssociateParent = (bool)Value;
                }
            }
        }
    }
}
