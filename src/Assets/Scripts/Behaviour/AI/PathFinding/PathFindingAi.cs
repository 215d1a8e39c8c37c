/*
 * Provides path-following steering on top of the A* Pathfinding Project. Requests go to the Seeker
 * when one is attached, or to AstarPath directly. OnPathComplete stores the path's final point and
 * an enumerator over its waypoints. Movement code polls GetDirToTarget, which consumes every
 * waypoint within NextWayPointDistance and returns a unit XY direction toward the next one. When
 * the waypoints run out it raises OnTargetArrived. If MaxPathMoveRetry polls pass without reaching
 * a waypoint, it either declares arrival when close enough or raises OnWayPointBlocked and asks
 * for a new path. Awake must run before any request, since _tr and _seeker are set there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using UnityEngine;
using ABPath = Pathfinding.ABPath;
using Path = Pathfinding.Path;
using Random = UnityEngine.Random;

namespace Brivenex.AC.Behaviour.AI.PathFinding
{
    [DisallowMultipleComponent]
    public class PathFindingAi : PropertyReceiver, IPathFindingService
    {
        public event EventHandler OnTargetArrived;
        public event EventHandler OnSearchPathCompleted;
        public event EventHandler OnWayPointBlocked;
        /// <summary>
        /// The number of consecutive polls allowed without reaching a waypoint before a stuck check
        /// runs.
        /// </summary>
        public int MaxPathMoveRetry = 6;
        public bool IsBusy
        {
            // _isBusy is set only inside GetDirToTarget, so this reads true only during that call
            // while the seeker still has a pending request.
            get { return _isBusy && !_seeker.IsDone(); }
            protected set { _isBusy = value; }
        }

        private Seeker _seeker;
        private uint _lastPathId;
        private Transform _tr;
        /// <summary>
        /// Counts polls since the last waypoint was reached; it is reset when a waypoint is
        /// consumed, when a path completes, and on arrival.
        /// </summary>
        private int _getPositionMoveCount;

        #region properties

        [ExposeProperty]
        public float NextWayPointDistance
        {
            get { return _nextWayPointDistance; }
            set { _nextWayPointDistance = value; }
        }

        public Vector3 CurrentPosition
        {
            get { return _tr.position; }
        }

        #endregion

        protected IEnumerator<Vector3> PathEnumerator;

        protected Vector3 CurrentTargetPosition;

        #region public methods

        public Vector3 GetDirToTarget()
        {
            if (PathEnumerator == null)
            {
                return Vector3.zero;
            }

            try
            {
                IsBusy = true;
                var canMove = true;
                // With the default of 6, polls one to six raise the count to 6, and the seventh
                // poll takes this branch.
                if (_getPositionMoveCount >= MaxPathMoveRetry)
                {
                    if (Vector3.Distance(CurrentPosition, CurrentTargetPosition) < NextWayPointDistance)
                    {
                        return ArriveTarget();
                    }
                    else
                    {
                        RaiseOnWayPointBlocked();
                        RetryNewPath();
                        _getPositionMoveCount = 0;
                        // The previous direction is returned so the agent keeps moving while the
                        // new path is computed; the old enumerator stays in use until then.
                        return _lastDir;
                    }
                }
                while (canMove)
                {
                    // The loop can consume several close waypoints in one poll, and each one
                    // reached resets the stuck counter.
                    if (Vector3.Distance(PathEnumerator.Current, CurrentPosition) < NextWayPointDistance)
                    {
                        canMove = PathEnumerator.MoveNext();
                        _getPositionMoveCount = 0;
                    }
                    else
                    {
                        break;
                    }
                }
                var dir = (PathEnumerator.Current - CurrentPosition).normalized;
                // The vector is normalized before z is dropped, so any z difference makes the
                // returned XY vector shorter than 1.
                dir.z = 0;
                if (!canMove)
                {
                    // When the enumerator is exhausted, the direction just computed is discarded
                    // and ArriveTarget returns the last stored one.
                    return ArriveTarget();
                }
                _lastDir = dir;
                _getPositionMoveCount++;
                return dir;
            }
            finally
            {
                // This runs on every return path, including the early arrival and retry returns
                // above.
                IsBusy = false;
            }
        }

        public void CancelCurrentNavigation()
        {
            PathEnumerator = null;
            ResetSearchWayPoint();
        }

        public void GoToPosition(Vector3 targetPosition)
        {
            // A mask of -1 sets every bit, so no graph is excluded.
            GoToPosition(targetPosition, -1);
        }

        public void GoToPosition(Vector3 targetPosition, int graphMask)
        {
            // A goal already inside the arrival radius starts no search and raises no event.
            if (Vector3.Distance(CurrentPosition, targetPosition) < NextWayPointDistance)
            {
                return;
            }
            var p = ABPath.Construct(CurrentPosition, targetPosition);
            StartPath(p, graphMask);
        }

        public void StartPath(Vector3 start, Vector3 end, int graphMask = -1)
        {
            if (_seeker != null)
                _seeker.StartPath(start, end, OnPathComplete, graphMask);
            else
                StartPath(ABPath.Construct(start, end), -1);
        }

        public void StartPath(Path p, int graphMask = -1)
        {
            if (p == null)
            {
                return;
            }

            if (p.IsDone())
            {
                OnPathComplete(p);
            }
            else
            {
                if (_seeker != null)
                {
                    // The same path object submitted twice in a row is logged and skipped rather
                    // than re-queued.
                    if (p.pathID != _lastPathId)
                    {
                        _seeker.StartPath(p, OnPathComplete, graphMask);
                    }
                    else
                    {
                        LoggerEx.LogWarning(this, "cancel this path request,because it is repeat");
                    }
                }
                else
                {
                    p.callback = this.OnPathComplete;
                    AstarPath.StartPath(p);
                }
            }
            // The id is recorded for every non-null path, including ones completed immediately or
            // skipped as repeats.
            _lastPathId = p.pathID;
        }

        protected Vector3 ArriveTarget()
        {
            // Handlers run before the enumerator and last direction are cleared. The copy lets the
            // caller take one final step in the old direction.
            RaiseOnTargetArrived();
            PathEnumerator = null;
            var lastDirCopy = _lastDir;
            _lastDir = Vector3.zero;
            ResetSearchWayPoint();
            return lastDirCopy;
        }

        protected void ResetSearchWayPoint()
        {
            _getPositionMoveCount = 0;
        }

        protected virtual void RetryNewPath()
        {

            // The retry aims at the final point of the current path, not the originally requested
            // position.
            GoToPosition(CurrentTargetPosition);
        }


        #endregion

        #region private methods
        virtual protected void Awake()
        {
            _tr = transform;
            _seeker = GetComponent<Seeker>();
        }

        private void OnPathComplete(Path p)
        {
            if (p.error)
            {
                // A failed search stops navigation entirely, and the next poll returns zero.
                _lastDir = Vector3.zero;
                PathEnumerator = null;
                LoggerEx.LogError(this, p.errorLog);
                return;
            }
            // The goal becomes the path's actual end point, which can differ from the requested
            // position.
            CurrentTargetPosition = p.vectorPath.Last();
            PathEnumerator = p.vectorPath.GetEnumerator();
            // This positions the enumerator on the first waypoint; if that point is within range,
            // the next poll skips past it.
            PathEnumerator.MoveNext();
            ResetSearchWayPoint();
            RaiseOnSearchPathCompleted();
        }

        private void RaiseOnSearchPathCompleted()
        {
            if (OnSearchPathCompleted != null)
                OnSearchPathCompleted(this, System.EventArgs.Empty);
        }

        private void RaiseOnTargetArrived()
        {
            if (OnTargetArrived != null)
                OnTargetArrived(this, System.EventArgs.Empty);
        }

        private void RaiseOnWayPointBlocked()
        {
            if (OnWayPointBlocked != null)
                OnWayPointBlocked(this, System.EventArgs.Empty);
        }

        #endregion


        #region propertyset

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            this.propertySet.addProperty(new NextWayPointDistanceProperty("NextWayPointDistance", NextWayPointDistance));
            return this.propertySet;
        }


        public override string GetFullName()
        {
            // Subclasses report their own type name here.
            return GetType().FullName;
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
                PathFindingAi tmp = rece as PathFindingAi;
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

        [SerializeField, HideInInspector]
        private float _nextWayPointDistance = 0.8F;
        private bool _isBusy;
        private Vector3 _lastDir;


    }
}
