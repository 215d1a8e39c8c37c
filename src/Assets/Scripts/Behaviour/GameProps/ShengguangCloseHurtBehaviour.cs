/*
 * Works as a trigger zone that, while a collider stays inside its box collider, damages it at most
 * once per TickTime through DamageTypeIgnoreDefense and attaches the statuses in AttachStatus.
 * Unlike the poison variant, it skips the parent and Player immunity checks: the only filters are
 * CanCloseDamage, the per-collider cooldown and tag-based sides. The nested AttackProperty saves
 * and restores Attack through a PropertySet.
 */
using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.Base;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Brivenex.AC.Behaviour.GameProps
{
    /// <summary>
    /// 魔灵系的光
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class ShengguangCloseHurtBehaviour : CharBasicBehaviour
    {
        [SerializeField, HideInInspector]
        private float _attack = 2;


        /// <summary>
        /// 附带的状态
        /// </summary>
        public List<StatusType> AttachStatus = new List<StatusType>();

        /// <summary>
        /// 状态叠加的间隔时间
        /// </summary>
        public float TickTime = 0.5f;

        /// <summary>
        /// 是否可以产生近战伤害
        /// </summary>
        public bool CanCloseDamage = true;

        private float _lastDamageTime;
        private readonly Dictionary<Collider, float> _lastDamageTimes = new Dictionary<Collider, float>();

        //缓存状态数据
        private List<StatusBase> _statusDatas;


        public override BasicBehaviourType BehaviourType
        {
            get { return BasicBehaviourType.CloseCombat; }
        }

        /// <summary>
        /// 攻击力
        /// </summary>
        [ExposeProperty]
        public float Attack
        {
            get { return _attack; }
            set { _attack = value; }
        }
        protected void Awake()
        {

        }

        protected virtual void OnTriggerStay(Collider other)
        {
            if (!CanCloseDamage) return;
            float lastTime;
            // The cooldown is checked before the tags, so a collider on the wrong side is still
            // looked up here but never gets an entry in the dictionary.
            if (_lastDamageTimes.TryGetValue(other, out lastTime) && Time.time - lastTime < TickTime) return;
            // A zone tagged Player hits Enemy and Boss colliders; any other zone hits only Player
            // colliders.
            if (CompareTag("Player"))
            {
                if (!other.tag.Equals("Enemy") && !other.tag.Equals("Boss")) return;
            }
            else if (!other.tag.Equals("Player")) return;



            _lastDamageTime = Time.time;
            // The time is recorded even if Attack is zero or less, so the cooldown still restarts.
            _lastDamageTimes[other] = Time.time;
            // The status list is rebuilt only when the count of distinct AttachStatus entries
            // changes, so duplicates collapse to one entry.
            if (_statusDatas == null || _statusDatas.Count != AttachStatus.Distinct().Count())
                _statusDatas = AttachStatus.Distinct().Select(statusEnumType => StatusHelper.GetStatusData(statusEnumType)).ToList();
            // When Attack is zero or less, neither damage nor statuses are applied, because the
            // statuses go only through this call.
            if (Attack > 0)
                DamageData.ApplyDamage(other.gameObject, null, Attack, new DamageTypeIgnoreDefense(), Vector3.zero, Vector3.zero, _statusDatas);


        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new AttackProperty("Attack", Attack));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.GameProps.ShengguangCloseHurtBehaviour";
        }


        public class AttackProperty : PropertyData
        {
            public AttackProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// Restores Attack on the ShengguangCloseHurtBehaviour in rece, parsing JSON when
            /// bSerialize is set and otherwise casting the boxed float.
            /// </summary>
            public override void LoadData()
            {
                ShengguangCloseHurtBehaviour obj = rece as ShengguangCloseHurtBehaviour;
                if (obj)
                {
                    if (bSerialize)
                    {
                        obj.Attack = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        obj.Attack = (float)Value;
                    }
                }
            }
        }





    }
}
