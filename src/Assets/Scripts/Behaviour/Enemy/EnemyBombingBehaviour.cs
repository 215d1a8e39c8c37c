/*
 * Spawns an explosion object at this enemy's position when its damage component raises
 * OnDestroyed, and hands the configured attack and range to that explosion. Start looks up
 * EnemyDamageBehaviour on the same object and subscribes to it. Without that component, no
 * explosion ever happens. The attack and range values are exposed as properties and published
 * through GetPropertySet. Its two nested property types write values back in LoadData, either
 * parsing JSON when bSerialize is set or unboxing the stored float.
 */
using Brivenex.AC.Behaviour.Enemy;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using System;
using UnityEngine;

namespace Brivenex.AC
{
    /// <summary>
    /// Bombing Explosion Event. if target dead would be explosion small area
    /// </summary>
    public class EnemyBombingBehaviour : PropertyReceiver
    {
        /// <summary>
        /// Set in Start, and stays null when the object has no EnemyDamageBehaviour.
        /// </summary>
        private EnemyDamageBehaviour _damageBehaviour;

        /// <summary>
        /// Must be assigned before the enemy is destroyed, because MakeExplosion clones it and
        /// reads its transform rotation.
        /// </summary>
        public GameObject ExplosionPrefab;

        /// <summary>
        /// Explosion Attack
        /// </summary>
        [SerializeField, HideInInspector]
        private float _explosionAttack = 12f;

        /// <summary>
        /// Explosion Range
        /// </summary>
        [SerializeField, HideInInspector]
        private float _explosionRange = 5f;
        
        [ExposeProperty]
        public float ExplosionAttack
        {
            get { return _explosionAttack; }
            set { _explosionAttack = value; }
        }
        
        [ExposeProperty]
        public float ExplosionRange
        {
            get { return _explosionRange; }
            set { _explosionRange = value; }
        }

        private void Start()
        {
            _damageBehaviour = gameObject.GetComponent<EnemyDamageBehaviour>();
            if (_damageBehaviour != null)
            {
                _damageBehaviour.OnDestroyed += _bombingEnemydamageBehaviour_OnDestroyed;
            }
        }

        private void _bombingEnemydamageBehaviour_OnDestroyed(object sender, System.EventArgs e)
        {
            MakeExplosion();
        }

        private void MakeExplosion()
        {
            // The clone is placed at this enemy's position but keeps the prefab's own rotation.
            // The `as GameObject` cast gives null for a non-GameObject result, and the check below
            // turns that into an exception.
            var bomb = Instantiate(ExplosionPrefab, transform.position, ExplosionPrefab.transform.rotation) as GameObject;

            if (bomb == null)
            {
                throw new Exception("Given Explosion Prefab is invalid");
            }

            // If the prefab has no ExplosionBehaviour, one is added. Attack and range are assigned
            // only after Instantiate returns, so any Awake on the explosion runs before they are
            // set.
            var behaviour = bomb.GetComponent<ExplosionBehaviour>();
            if (behaviour == null)
            {
                behaviour = bomb.AddComponent<ExplosionBehaviour>();
            }

            behaviour.Attack = ExplosionAttack;
            behaviour.ExplosionRange = ExplosionRange;
        }

        public override PropertySet GetPropertySet()
        {
            // The base call runs first, then the two entries are appended to the inherited
            // propertySet field, which is returned.
            base.GetPropertySet();

            propertySet.addProperty( new ExplosionAttackProperty( "ExplosionAttack" , ExplosionAttack ) );
            propertySet.addProperty( new ExplosionRangeProperty( "ExplosionRange" , ExplosionRange ) );

            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.EnemyBombingBehaviour";
        }


        //==============================================================
        public class ExplosionAttackProperty : PropertyData
        {
            /// <summary>
            /// The float parameter dirType carries the attack value and is stored boxed in Value.
            /// </summary>
            public ExplosionAttackProperty(string name,float dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                // If rece is not an EnemyBombingBehaviour, or is a destroyed Unity object, the
                // Unity bool conversion is false and nothing is written.
                var eb = rece as EnemyBombingBehaviour;
                if( eb )
                {
                    // With bSerialize set, Value is parsed by ConverterHelper.getFloatJson.
                    // Otherwise it is unboxed as float, which succeeds only if Value holds a boxed
                    // float.
                    if( bSerialize )
                    {
                        eb.ExplosionAttack = ConverterHelper.getFloatJson( Value );
                    }
                    else
                    {
                        eb.ExplosionAttack = (float)Value;
                    }
                }
            }
        }

        public class ExplosionRangeProperty : PropertyData
        {
            /// <summary>
            /// Same pattern as ExplosionAttackProperty, but the value goes to ExplosionRange.
            /// </summary>
            public ExplosionRangeProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var eb = rece as EnemyBombingBehaviour;
                if (eb)
                {
                    if (bSerialize)
                    {
                        eb.ExplosionRange = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        eb.ExplosionRange = (float)Value;
                    }
                }
            }
        }
    }

}
