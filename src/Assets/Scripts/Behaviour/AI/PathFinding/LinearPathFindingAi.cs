/*
 * Steers straight toward a single goal with no path search. GoToPosition only stores the goal. The
 * movement code polls GetDirToTarget, which returns a unit vector toward the goal until the agent
 * is within NextWayPointDistance, then clears the goal and raises OnTargetArrived. Vector3.zero
 * marks "no goal", so a goal at exactly the origin is treated as nothing to do.
 */
using System;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Interface;
using UnityEngine;
using ConverterHelper = Brivenex.AC.Helper.ConverterHelper;

namespace Brivenex.AC.Behaviour.AI.PathFinding
{
    public class LinearPathFindingAi : PropertyReceiver, IPathFindingService
    {
        public event EventHandler OnTargetArrived;

        #region properties

        [ExposeProperty]
        public float NextWayPointDistance
        {
            get { return _nextWayPointDistance; }
            set { _nextWayPointDistance = value; }
        }

        #endregion

        private Transform _tr;
        private Vector3 _currentTargetPosition;

        #region unity methods

        private void Awake()
        {
            _tr = transform;
        }

        #endregion

        #region public methods

        public Vector3 GetDirToTarget()
        {
            // With no goal set, polling returns zero and raises nothing, so arrival is reported
            // once per goal.
            if (_currentTargetPosition == Vector3.zero)
            {
                return Vector3.zero;
            }

            if (Vector3.Distance(_currentTargetPosition, _tr.position) <= NextWayPointDistance)
            {
                // The goal is cleared before the event is raised, so a handler that calls
                // GoToPosition keeps the new goal.
                _currentTargetPosition = Vector3.zero;
                if (OnTargetArrived != null)
                    OnTargetArrived(this, System.EventArgs.Empty);
                return Vector3.zero;
            }
            // For example, a goal at (3,4,0) and a position at the origin give (0.6,0.8,0); z is
            // not flattened here.
            var dir = (_currentTargetPosition - _tr.position).normalized;
            return dir;
        }

        public void CancelCurrentNavigation()
        {
            _currentTargetPosition = Vector3.zero;
        }

        public void GoToPosition(Vector3 targetPosition)
        {
            _currentTargetPosition = targetPosition;
        }

        #endregion

        [HideInInspector, SerializeField]
        private float _nextWayPointDistance = 0.8f;


        #region propertyset

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            this.propertySet.addProperty(new NextWayPointDistanceProperty("NextWayPointDistance", NextWayPointDistance));
            return this.propertySet;
        }


        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.AI.PathFinding.LinearPathFindingAi";
        }

        public class NextWayPointDistanceProperty : PropertyData
        {
            public NextWayPointDistanceProperty(string name, float dirType)
            {
                base.Name = name;
                base.Value = dirType;
            }

            public override void LoadData()
            {
                LinearPathFindingAi tmp = rece as LinearPathFindingAi;
                if (tmp)
                {
                    if (bSerialize)
                    {
                        // Serialized data is parsed through ConverterHelper; otherwise Value is
                        // unboxed as a float.
                        tmp.NextWayPointDistance = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        tmp.NextWayPointDistance = (float)Value;
                    }
                }
            }
        }

        #endregion
    }
}
