/*
 * Damages the Player when particles from this system collide with it, using Attack and
 * DamageTypeLHFire. Hits are throttled to one per _tickTime seconds across all collisions. Attack
 * is exported and reloaded through the PropertySet.
 */
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Common;
using UnityEngine;
using Brivenex.AC.Helper;

namespace Brivenex.AC
{
    public class PartialSystemDamageBehaviour : PropertyReceiver
    {
        [HideInInspector, SerializeField]
        float _attack = 5f;
        [ExposeProperty]
        public float Attack
        {
            get { return _attack; }
            set { _attack = value; }
        }

        [SerializeField]
        float _tickTime = 0.5f;//伤害间隔时间
        public float TickTime
        {
            get { return _tickTime; }
            set { _tickTime = value; }
        }

        float _lastTickTime;

        private void OnParticleCollision(GameObject other)
        {
            // The throttle is shared by every collision. With a 0.5 s tick and the last tick at
            // 10.0, a hit at 10.3 is dropped and one at 10.5 passes. _lastTickTime starts at 0, so
            // collisions in the first 0.5 s of game time are dropped.
            if (Time.time - _lastTickTime < _tickTime)
            {
                return;
            }
            if (other.tag.Equals(tag))
            {
                return;
            }
            // The timestamp updates before the Player check, so a non-player collision also uses
            // up the tick.
            _lastTickTime = Time.time;
            if (other.gameObject.CompareTag("Player"))
            {
                DamageData.ApplyDamage(other, null, _attack, new DamageTypeLHFire(), Vector3.zero, Vector3.zero);
            }
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new AttackProperty("Attack", Attack));
            return propertySet;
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
                // LoadData returns early unless the receiver is a PartialSystemDamageBehaviour,
                // and bSerialize selects JSON conversion over a direct cast.
                PartialSystemDamageBehaviour enemy = rece as PartialSystemDamageBehaviour;
                if (enemy == null) return;
                if (bSerialize)
                {
                    ((PartialSystemDamageBehaviour)rece).Attack = ConverterHelper.getFloatJson(Value);
                }
                else
                {
                    ((PartialSystemDamageBehaviour)rece).Attack = (float)Value;
                }
            }
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.PartialSystemDamageBehaviour";
        }
    }
}
