/*
 * Serializable god mode settings, an enabled flag and a time value, each behind an
 * ExposeProperty-marked property that stores values unchecked.
 */
using System;
using UnityEngine;
namespace Brivenex.AC.Model
{
    [Serializable]
    public class GodModeModel
    {
        [SerializeField]
        [HideInInspector]
        private bool _isEnabled;
        [SerializeField]
        [HideInInspector]
        private float _godModeTime = 0.1F;

        [Foundation.Attribute.ExposeProperty]
        public float GodModeTime
        {
            get { return _godModeTime; }
            set { _godModeTime = value; }
        }

        [Foundation.Attribute.ExposeProperty]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

    }
}
