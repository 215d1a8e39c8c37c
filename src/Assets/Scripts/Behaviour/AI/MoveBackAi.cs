/*
 * Moves the agent to a target along one axis and then back to where it started, relying on the
 * PathFindingAi member for the actual movement. GoToPosition marks the component busy and starts
 * the coroutine for the current OrientationType, which hands a goal to PathFindingAi. It then
 * subscribes to OnTargetArrived. The first arrival sends the agent back along the same axis toward
 * the position captured in Start and swaps the handler, so the second arrival clears IsBusy, hides
 * the shadow and raises OnMoveCompleted. Start must run before a move, because both arrival
 * handlers use _moveService.
 */
using System;
using System.Collections;
using Brivenex.AC.Behaviour.Other;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using UnityEngine;
using ConverterHelper = Brivenex.AC.Helper.ConverterHelper;

namespace Brivenex.AC.Behaviour.AI
{
    public class MoveBackAi : AiBase
    {      
        /// <summary>
        /// Optional shadow marker, shown only while a vertical move is in progress.
        /// </summary>
        public FakeShadowBehaviour FakeShadow;
        private IMoveService _moveService;
        private Vector3 _oriPosition;
        private Collider _collider;

        #region public property

        public bool IsBusy
        {
            get { return _isBusy; }
            private set { _isBusy = value; }
        }

        [ExposeProperty]
        public OrientationType OrientationType
        {
            get { return _orientationType; }
            set
            {
                // The event fires only on a real change, so assigning the same orientation again
                // raises nothing.
                var isChanged = value != _orientationType;
                _orientationType = value;

                if (isChanged && OnOrientationChanged != null)
                {
                    OnOrientationChanged(this,System.EventArgs.Empty);
                }
            }
        }

        public Vector3 OriginalPosition
        {
            get { return _oriPosition; }
        }

        public IMoveService MoveService
        {
            get { return _moveService; }
        }

        public Collider Collider
        {
            get { return _collider; }
        }

        #endregion

        #region public method

        public virtual void GoToPosition(Vector3 target)
        {
            // A request made while the agent is still away or returning is dropped, not queued.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            GoToTarget(target);

            // The subscription is added after the coroutine's synchronous first step has already
            // sent the goal to PathFindingAi.
            PathFindingAi.OnTargetArrived += OnTargetPositionArrive;
        }

        #endregion
        protected virtual void Start()
        {
            _moveService = CharBasic.ServiceLocator.GetInstance<IMoveService>();
            _oriPosition = new Vector3(Tr.position.x,48f, Tr.position.z);
            // The home position comes from the transform at Start, passed through a virtual hook
            // that subclasses may override.
            _oriPosition = InitialOriginalPosition(Tr.position);
            _collider = GetComponent<Collider>();
            if (FakeShadow != null)
            {
                FakeShadow.gameObject.SetActive(false);
            }
        }

        protected virtual Vector3 InitialOriginalPosition(Vector3 oriPosition)
        {
            return oriPosition;
        }

        #region coroutines

        protected virtual IEnumerator MoveHorizontal(Vector3 target)
        {
            // The agent is placed on the target's row at once and nudged 0.6 along x, and only the
            // x leg is path-found. For example, from (2,5,0) toward (8,1,0) it jumps to (2.6,1,0)
            // and then heads for (8,1,0).
            transform.position = new Vector3(Tr.position.x + 0.6f, target.y, Tr.position.z);
            PathFindingAi.GoToPosition(new Vector3(target.x,Tr.position.y,Tr.position.z));
            yield break;
        }

        protected virtual IEnumerator MoveVertical(Vector3 target)
        {
            if (FakeShadow != null)
            {
                FakeShadow.gameObject.SetActive(true);
                // The shadow sits 0.2 below the landing point.
                FakeShadow.gameObject.transform.position = target + new Vector3(0, -0.2F, 0);
            }
            // Only x and y come from the target; z stays at the agent's current depth.
            PathFindingAi.GoToPosition(new Vector3(target.x,target.y,Tr.position.z));
            yield break;
        }

        #endregion
        #region reset method

        protected void Reset()
        {
            // This stops the move coroutines and frees the agent, but leaves any OnTargetArrived
            // subscription in place.
            StopAllCoroutines();
            IsBusy = false;
        }

        #endregion



        #region private method

        private void OnTargetPositionArrive(object sender, System.EventArgs e)
        {
            // The return leg restores only the axis that was moved. For example, a Horizontal
            // agent homed at x=0 and now at (8,1,0) heads to (0,1,0), while a Vertical one keeps x
            // and returns to the home y.
            switch (OrientationType)
            {
                case OrientationType.Horizontal:
                    PathFindingAi.GoToPosition(new Vector3(_oriPosition.x,Tr.position.y,Tr.position.z));
                    break;
                case OrientationType.Vertical:
                    PathFindingAi.GoToPosition(new Vector3(Tr.position.x,_oriPosition.y, Tr.position.z));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            _moveService.ResetAccel();
            // After this handler swap, the next arrival counts as the end of the round trip and
            // does not start another return.
            PathFindingAi.OnTargetArrived -= OnTargetPositionArrive;
            PathFindingAi.OnTargetArrived += OnGoBackCompleted;
        }

        private void OnGoBackCompleted(object sender, System.EventArgs e)
        {
            IsBusy = false;
            PathFindingAi.OnTargetArrived -= OnGoBackCompleted;
            // Acceleration is reset at both arrivals, once at the turn and once at the end.
            _moveService.ResetAccel();
            if (FakeShadow != null)
            {
                FakeShadow.gameObject.SetActive(false);
            }
            if (OnMoveCompleted != null)
            {
                OnMoveCompleted(this, System.EventArgs.Empty);
            }
        }

        private void GoToTarget(Vector3 target)
        {
            switch (OrientationType)
            {
                case OrientationType.Horizontal:
                    StartCoroutine(MoveHorizontal(target));
                    break;
                case OrientationType.Vertical:
                    StartCoroutine(MoveVertical(target));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        #region propertyset

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new OrientationTypeProperty("OrientationType", OrientationType));
            return this.propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.AI.MoveBackAi";
        }

        public class OrientationTypeProperty : PropertyData
        {
            public OrientationTypeProperty(string name, OrientationType dirType)
            {
                base.Name = name;
                base.Value = dirType;
            }

            public override void LoadData()
            {
                MoveBackAi tmp = rece as MoveBackAi;
                // The Unity object test fails for both null and destroyed receivers, so nothing is
                // applied in those cases.
                if (tmp)
                {
                    if (bSerialize)
                    {
                        // Serialized data holds the enum as a number and is converted through
                        // ConverterHelper; otherwise Value already holds the boxed enum.
                        tmp.OrientationType = (OrientationType)ConverterHelper.getInt(Value);
                    }
                    else
                    {
                        tmp.OrientationType = (OrientationType)Value;
                    }
                    
                }
            }
        }

        #endregion

        [HideInInspector, SerializeField]
        private OrientationType _orientationType;
        public EventHandler OnMoveCompleted;

        public EventHandler OnOrientationChanged;
        private bool _isBusy;
    }
}
