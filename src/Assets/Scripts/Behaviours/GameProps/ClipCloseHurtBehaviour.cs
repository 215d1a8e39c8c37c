/*
 * Deals contact damage when another root collider enters this object's trigger. A Player-tagged
 * object only hurts Enemy or Boss objects, and any other object only hurts Player objects. Damage
 * ignores defense and carries status data that is built from the distinct entries of AttachStatus
 * and cached between hits. Attack is also exposed as a property, saved by GetPropertySet and
 * restored by AttackProperty.LoadData.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Brivenex.AC.Extension;
using Brivenex.AC.Request;
using Brivenex.AC.Data;
using Brivenex.AC.Interface;
using Brivenex.AC.Helper;
using Brivenex.AC.Common;
using Brivenex.AC.Dialog;
using Brivenex.AC.Manager;
using Brivenex.AC.Map;
using Brivenex.AC.UI;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Foundation.Attribute;

namespace Brivenex.AC.Behaviour.GameProps
{
    [RequireComponent(typeof(BoxCollider))]
    public class ClipCloseHurtBehaviour : PropertyReceiver
    {
        //全屏伤害，上次伤害的时间点
        private float _lastDamageTime;
        private List<StatusBase> _statusDatas;
        [HideInInspector]
        [SerializeField]
        private float _attack = 2f;
        public List<StatusType> AttachStatus = new List<StatusType>();
        public float TickTime = 0.5f;
        public bool CanCloseDamage = true;

        [ExposeProperty]
        public float Attack
        {
            get
            {
                return _attack;
            }
            set
            {
                _attack = value;
            }
        }

        private void Awake()
        {
        }

        protected virtual void OnTriggerEnter(Collider other)
        {
            if (!CanCloseDamage) return;//角色是否可以造成伤害
            if (other.transform.parent != null)//如果是装饰则忽略
            {
                return;
            }
            //是玩家则只能与敌人、敌人子弹及BOSS交互
            if (CompareTag("Player"))
            {
                if (!other.tag.Equals("Enemy") && !other.tag.Equals("Boss"))
                {
                    return;
                }
            }
            //是敌人及敌人子弹及BOSS则只能与玩家交互
            else if (!other.tag.Equals("Player"))
            {
                return;
            }
            // The cached list is rebuilt when it is null or its length no longer matches the
            // distinct count. For example, AttachStatus of A, A, B gives two entries, one per
            // distinct type.
            if (_statusDatas == null || _statusDatas.Count != AttachStatus.Distinct().Count())
            {
                _statusDatas = AttachStatus.Distinct().Select((StatusType statusEnumType) =>
                    StatusHelper.GetStatusData(statusEnumType)).ToList();
            }
            // With zero or negative Attack no damage is applied, so the statuses are not applied
            // either.
            if (Attack > 0f)
            {
                DamageData.ApplyDamage(other.gameObject, null, Attack, new DamageTypeIgnoreDefense(), statusDatas: _statusDatas);
            }

        }

        public override PropertySet GetPropertySet()
        {
            // After the base call, Attack is appended to the inherited propertySet, and that same
            // set is returned.
            base.GetPropertySet();
            propertySet.addProperty(new AttackProperty("Attack", Attack));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.GameProps.ClipCloseHurtBehaviour";
        }

        public class AttackProperty : PropertyData
{
            /// <summary>
            /// The dirType argument carries the attack amount, which is stored as Value.
            /// </summary>
            public AttackProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                // Only a ClipCloseHurtBehaviour receiver is updated; any other receiver is left
                // unchanged.
                ClipCloseHurtBehaviour cb = rece as ClipCloseHurtBehaviour;
                if (cb)
                {
                    // When bSerialize is set, Value is parsed from its JSON form; otherwise it is
                    // cast directly to float.
                    if (bSerialize)
                        cb.Attack = ConverterHelper.getFloatJson(this.Value);
                    else
                        cb.Attack = (float)this.Value;
                }
            }
        }
    }
}
