/*
 * Holds one hit's data and applies it to a GameObject. The hit is delivered to the object's
 * IDamage implementation, then to the damage type, then to the status components. Extra statuses
 * are split by runtime type: each StatusData goes to StatusBehaviour, and any other StatusBase
 * goes to StatusManager. So each status reaches at most one of the two.
 */
using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using UnityEngine;

namespace Brivenex.AC.Data
{
    public class DamageData
    {
        private ICharBasicController _damageMaker;

        private Vector3 _targetPosition=Vector3.zero;
        
        /// <summary>
        /// This initializer is always overwritten by the constructor. The static helper's default
        /// scale is Vector3.zero, not one.
        /// </summary>
        private Vector3 _scale = Vector3.one;
        
        public DamageData(ICharBasicController damageMaker,float attack,Vector3 force,Vector3 target,List<StatusBase> statusDatas,Vector3 scale,DamageTypeBase type)
        {
            _damageMaker = damageMaker;

            Attack = attack;

            Force = force;

            _targetPosition = target;

            AddtionStatusDatas = statusDatas;

            _DamageTypeBase = type;

            _scale = scale;
        }
        public Vector3 Force { get; set; }

        public ICharBasicController DamageMaker
        {
            get { return _damageMaker; }
        }

        public float Attack { get; set; }

        public List<StatusBase> AddtionStatusDatas;

        public Vector3 TargetPosition { get { return _targetPosition; } }

        public Vector3 Scale { get { return _scale; } }

        public DamageTypeBase _DamageTypeBase;


        public bool IsHandler { get; set; }

        public void ApplyDamage(GameObject obj)
        {
            // Without an IDamage the method returns early, so the damage type and the statuses are
            // skipped too and IsHandler stays false.
            var damage = obj.GetInterfaceIDamage();

            if (damage == null)
            {
                return;
            }

            // Damage is applied before the damage type processes the object and before any status
            // is added.
            damage.ApplyDamage(this);

            if (_DamageTypeBase != null)
            {
                _DamageTypeBase.ProcessDamage(obj);
            }

            // An empty or null status list also returns here, leaving IsHandler false even though
            // damage was applied.
            if (AddtionStatusDatas == null || !AddtionStatusDatas.Any())
                return;


            var statusTrigger = obj.GetComponent<StatusBehaviour>();
            if (statusTrigger != null)
            {
                foreach (var statusData in AddtionStatusDatas)
                {
                    var status = statusData as StatusData;

                    if (status != null)
                    {
                        statusTrigger.AddStatus(status);
                    }
                }
            }

            // Gets only the StatusBase entries that are not StatusData, the complement of the loop
            // above.
            var statusManger = obj.GetComponent<StatusManager>();
            if (statusManger != null)
            {
                foreach (var statusData in AddtionStatusDatas)
                {
                    var status = statusData as StatusData;

                    if (status == null)
                        statusManger.AddStatus(statusData);
                }
            }

            // Reached only when the status step ran.
            IsHandler = true;
        }

        /// <summary>
        /// Builds a DamageData from the arguments and applies it in one call. Omitted vectors
        /// default to zero and omitted statuses to null.
        /// </summary>
        public static void ApplyDamage(GameObject obj,ICharBasicController damageMaker, float attack,DamageTypeBase type,Vector3 force=default(Vector3),Vector3 target=default(Vector3), List<StatusBase> statusDatas=null,Vector3 scale=default(Vector3))
        {
            var dm = new DamageData(damageMaker, attack, force,target, statusDatas, scale,type);

            dm.ApplyDamage(obj);
        }
    }
}
