/*
 * Applies status effects to the player when something tagged PlayerBullet enters this trigger.
 * Start finds the PlayerController's object and caches its StatusBehaviour. On the first bullet
 * hit, Separate is appended to AttachStatus. Each entry is then added as a status to the cached
 * StatusBehaviour. _statusDatas holds the resolved statuses and is rebuilt only when the distinct
 * count of AttachStatus changes. Attack is exported through the PropertySet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.NewStatus;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Damage
{
    class FractureDamageBehaviour : PropertyReceiver
    {
        [HideInInspector, SerializeField]
        float _attack = 5f;

        float _durationTime = 5f;

        [ExposeProperty]
        public float Attack
        {
            get { return _attack; }
            set { _attack = value; }
        }

        const string _bulletName = "Bullet";

        #region 关联状态

        private GameObject Target;
        /// <summary>
        /// 状态管理行为
        /// </summary>
        private StatusBehaviour _statusBehaviour;

        /// <summary>
        /// 状态集合
        /// </summary>
        private List<StatusBase> _statusDatas;

        /// <summary>
        /// 状态是否已附加
        /// </summary>
        private bool _isAddStatus;
        /// <summary>
        /// 附加状态
        /// </summary>
        public List<StatusType> AttachStatus = new List<StatusType>();

        #endregion

        void Start()
        {
            // The target is located once, as the scene's PlayerController object.
            Target = FindObjectOfType<PlayerController>().gameObject;
            //获取目标的状态管理行为
            if (Target != null)
            {
                _statusBehaviour = Target.GetComponent<StatusBehaviour>();
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Colliders sharing this object's tag are ignored.
            if (other.tag.Equals(tag))
            {
                return;
            }

            // Player-tagged objects on layer 17 are ignored.
            if (other.gameObject.tag.Equals("Player") && other.gameObject.layer == 17)
            {
                return;
            }


            if (string.Format(other.gameObject.tag).Equals("PlayerBullet"))
            {
                // _statusDatas is assigned just below, before the StatusBehaviour check, so
                // Separate is appended only on the first bullet hit.
                if (_statusDatas == null)
                {
                    AttachStatus.Add(StatusType.Separate);
                }


                // The cache is rebuilt when missing or when the distinct count differs. For
                // example, two equal entries plus Separate give a distinct count of 2 and a
                // two-item list.
                if (_statusDatas == null || _statusDatas.Count != AttachStatus.Distinct().Count())
                {
                    //此处赋值只为了查找方便
                    _statusDatas = AttachStatus.Distinct().Select((statusEnumType) => StatusHelper.GetStatusData(statusEnumType)).ToList();
                }

                //为角色挂载状态
                if (_statusBehaviour == null)
                {
                    // Without a StatusBehaviour nothing is applied, though Separate and the cache
                    // have already been updated.
                    return;
                }

                if (AttachStatus.Count > 0) //AttachStatus.Count >0 表示此子弹想攻击目标添加不止此种状态
                {
                    _isAddStatus = true; //修改状态添加状态标记
                    // Iteration goes over AttachStatus itself, not the distinct cache, so a
                    // duplicated entry is added twice. Each status is fetched afresh from
                    // StatusHelper.
                    foreach (StatusType statusEnumType in AttachStatus)
                    {
                        _statusBehaviour.AddStatus(StatusHelper.GetStatusData(statusEnumType) as StatusData);
                    }
                }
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
                // LoadData returns early for any receiver that is not a FractureDamageBehaviour,
                // and bSerialize selects JSON conversion over a direct cast.
                FractureDamageBehaviour enemy = rece as FractureDamageBehaviour;
                if (enemy == null) return;
                if (bSerialize)
                {
                    ((FractureDamageBehaviour)rece).Attack = ConverterHelper.getFloatJson(Value);
                }
                else
                {
                    ((FractureDamageBehaviour)rece).Attack = (float)Value;
                }
            }
        }
        public override string GetFullName()
        {
            return "Assets.Scripts.Behaviour.Damage.FractureDamageBehaviour";
        }

    }
}
