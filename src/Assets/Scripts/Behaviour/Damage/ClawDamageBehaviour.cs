/*
 * Deals contact damage. When a trigger collider tagged "Player" enters, it applies the Attack
 * amount with a Hurt damage type through DamageData.ApplyDamage. Attack is exposed, and it is
 * saved and restored through AttackProperty in the property system.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Brivenex.AC
{
    public class ClawDamageBehaviour : PropertyReceiver
    {
        [SerializeField]
        [HideInInspector]
        private float _attack = 5f;

        [ExposeProperty]
        public float Attack
        {
            get { return _attack; }
            set { _attack = value; }
        }

        private void OnTriggerEnter(Collider other)
        {
            // Colliders that share this object's tag are ignored entirely.
            if (other.tag.Equals(tag))
                return;

            if (other.gameObject.CompareTag("Player"))
            {
                // Damage is applied once per trigger entry, not per frame of contact; both vector
                // arguments are zero.
                Data.DamageData.ApplyDamage(other.gameObject, null, _attack, new DamageTypeHurt(), new Vector3(),
                    new Vector3());
            }
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new AttackProperty("Attack", Attack));

            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.ClawDamageBehaviour";
        }

        public class AttackProperty : PropertyData
        {
            public AttackProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                ClawDamageBehaviour eb = rece as ClawDamageBehaviour;
                if (eb)
                {
                    if (bSerialize)
                    {
                        // Saved data goes through the JSON float converter.
                        eb.Attack = Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        // Unboxing needs the boxed value to be exactly a float; a boxed int or
                        // double would throw InvalidCastException.
                        eb.Attack = (float) this.Value;
                    }
                }
            }
        }
    }
}
