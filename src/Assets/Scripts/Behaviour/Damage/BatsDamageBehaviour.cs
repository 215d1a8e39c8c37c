/*
 * Applies status effects to the player when this object's particles hit it, and exposes an
 * editable attack value through the property system. Start caches the player's StatusBehaviour.
 * OnParticleCollision filters hits by tag and layer, builds a distinct list of status data, then
 * adds each attached status to the cached behaviour. GetPropertySet publishes Attack as an
 * AttackProperty, whose LoadData writes the value back into the owning behaviour.
 */
using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Data;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;

namespace  Assets.Scripts.Behaviour.Damage
{
    public class BatsDamageBehaviour : PropertyReceiver
    {
        public class AttackProperty : PropertyData
        {
            public AttackProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                // If rece is not a BatsDamageBehaviour, the cast yields null and nothing is
                // loaded.
                BatsDamageBehaviour eb = rece as BatsDamageBehaviour;
                if (eb)
                {
                    // Serialized values go through ConverterHelper.getFloatJson; otherwise Value
                    // is cast straight to float.
                    if (bSerialize)
                    {
                        eb.Attack = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        eb.Attack = (float) this.Value;
                    }
                }
            }
        }

        private const string _bulletName = "Bullet";

        [SerializeField]
        [HideInInspector]
        private float _attack = 5f;

        private GameObject Target;

        private float _durationTime = 5f;
        private StatusBehaviour _statusBehaviour;

        [ExposeProperty]
        public float Attack{
            get { return _attack;}
            set { _attack = value; }
        }

        public List<StatusType> AttachStatus = new List<StatusType>();
        private List<StatusBase> _statusDatas;

        private void Start()
        {
            // If no PlayerController exists, _statusBehaviour stays null and every collision
            // returns before adding any status.
            var player = FindObjectOfType<PlayerController>();
            if (player != null)
            {
                Target = player.gameObject;
            }
            if (Target != null)
            {
                _statusBehaviour = Target.GetComponent<StatusBehaviour>();
            }
        }

        private bool _isAddStatus = false;
        private void OnParticleCollision(GameObject other)
        {
            // Particles hitting an object with this object's own tag are ignored.
            if (other.tag.Equals(tag))
                return;

            if (other.gameObject.tag.Equals("Player")&& other.gameObject.layer == 17)
            {
                // Separate is appended only on the first qualifying hit, because _statusDatas is
                // assigned just after and is never reset.
                if (_statusDatas == null)
                {
                    AttachStatus.Add(StatusType.Separate);
                }

                // Rebuilds when the number of distinct types changes; for example, {A, A,
                // Separate} gives two entries.
                if (_statusDatas == null || _statusDatas.Count != AttachStatus.Distinct().Count())
                {
                    _statusDatas = AttachStatus.Distinct().Select(statusEnumType =>
                        StatusHelper.GetStatusData(statusEnumType)).ToList();
                }

                if (_statusBehaviour == null) return;

                if (AttachStatus.Count > 0)
                {
                    _isAddStatus = true;
                    // Iterates the raw list, so a type listed twice is added twice per hit.
                    foreach (var status1 in AttachStatus)
                    {
                        _statusBehaviour.AddStatus(StatusHelper.GetStatusData(status1) as StatusData);
                    }
                }
            }
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // Attack is added to the propertySet field after the base call, and that field is
            // returned.
            propertySet.addProperty(new AttackProperty("Attack", Attack));

            return propertySet;
        }

        public override string GetFullName()
        {
            return "Assets.Scripts.Behaviour.Damage.BatsDamageBehaviour";
        }
    }
}
