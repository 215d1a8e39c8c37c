/*
 * Serializable damage settings: prefab references for a death effect and a random drop, plus
 * maximum health, defense and a life-up count.
 */
using System;
using UnityEngine;

namespace Brivenex.AC.Model
{
    [Serializable]
    public class DamageModel
    {
        public GameObject FXDeathPrefab;
        public GameObject RandomDrop;
        /// <summary>
        /// Unity serializes these private fields but hides them from the default inspector; they
        /// are reached through the ExposeProperty-marked properties, which store values unchecked.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private float _maxHealth = 10F;
        [SerializeField, HideInInspector]
        private float _defense = 1;
        [SerializeField, HideInInspector]
        private int _lifeUp = 1;
        [Foundation.Attribute.ExposeProperty]
        public float MaxHealth
        {
            get { return _maxHealth; }
            set { _maxHealth = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float Defense
        {
            get { return _defense; }
            set { _defense = value; }
        }


        [Foundation.Attribute.ExposeProperty]
        public int LifeUp
        {
            get { return _lifeUp; }
            set { _lifeUp = value; }
        }
    }
}
