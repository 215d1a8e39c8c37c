/*
 * Holds BetweenDelay and HomingAngleRange values for homing shots in hidden serialized fields,
 * exposed through ExposeProperty-marked properties that store values unchecked.
 */
using System;
using UnityEngine;
namespace Brivenex.AC.Model.ShotModel
{
    public class HomingShotExtraModel
    {
        [SerializeField]
        [HideInInspector]
        private float _betweenDelay = 0.1F;
        [SerializeField]
        [HideInInspector]
        private float _homingAngleRange = 20F;

        [Foundation.Attribute.ExposeProperty]
        public float BetweenDelay
        {
            get { return _betweenDelay; }
            set { _betweenDelay = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public float HomingAngleRange
        {
            get { return _homingAngleRange; }
            set { _homingAngleRange = value; }
        }
        
    }
}
