/*
 * Drives an enemy toward a target through PathFindingAi, sending the target's position again every
 * SearchTick seconds from a coroutine. Start resolves the controller and picks the target through
 * the overridable InitialTarget. If the controller's service locator holds a RangeCombatModel, it
 * also sets up a CombatTargetFindingAi. It then fetches the move service, whose CanRun flag Update
 * refreshes every frame from CanMoveFunc. SearchTick is also exposed through the property-set
 * system so it can be saved and reloaded.
 */
using System;
using System.Collections;
using Brivenex.AC.Behaviour.AI.PathFinding;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using Brivenex.AC.Model;
using Brivenex.AC.Service;
using Brivenex.AC.Service.AI;
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Interface;

namespace Brivenex.AC.AI
{
    [RequireComponent(typeof(PathFindingAi))]
	[RequireComponent(typeof(ICharBasicController))]
    public class EnemyBasicAI : PropertyReceiver
    {
        protected PathFindingAi PathFinding;
        protected ICharBasicController CharBasicCtrl;

        /// <summary>
        /// The value is serialized but hidden in the inspector, and is edited through the exposed
        /// SearchTick property instead.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private float _searchTick = 0.5f;
        [ExposeProperty]
        public float SearchTick
        {
            get { return _searchTick; }
            set { _searchTick = value; }
        }

        private IMoveExcuteService _moveExcuteService;

        private Transform _targetTransform;
        public Transform TargetTransform
        {
            get { return _targetTransform; }
            set { _targetTransform = value; }
        }

        /// <summary>
        /// When this is null, movement is always allowed. Otherwise it is called with the
        /// pathfinder's current position every frame.
        /// </summary>
        public Func<Vector3, bool> CanMoveFunc { get; set; }
        public Vector3 CurrentPosition { get { return PathFinding.CurrentPosition; } }
        private bool _canSearchPath = true;
        public bool CanSearchPath
        {
            get { return _canSearchPath; }
            set { _canSearchPath = value; }
        }

        private void Awake()
        {
            PathFinding = GetComponent<PathFindingAi>();
        }

		private void Start()
		{
		    CharBasicCtrl = gameObject.GetInterface();

		    // This must run before the range-combat branch, which reads TargetTransform.
		    InitialTarget();
            if (CharBasicCtrl.ServiceLocator.IsRegistered<RangeCombatModel>()) {
                CharBasicCtrl.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>();
                var combatTargetFindingAi = CharBasicCtrl
                    .ServiceLocator.GetInstance<CombatTargetFindingAi>();
                if (TargetTransform != null)
                {
                    combatTargetFindingAi.TargetTransform = new TransformService(TargetTransform);
                }
                else
                {
                    // Without a target from InitialTarget, the ranged target finder falls back to
                    // the player's transform service.
                    combatTargetFindingAi.TargetTransform = FindObjectOfType<PlayerController>().TransformService as TransformService;
                }
            }

			_moveExcuteService = CharBasicCtrl.ServiceLocator.GetInstance<IMoveExcuteService>();
			StartCoroutine(SearchPath());
		}

	    protected virtual void InitialTarget()
        {
            TargetTransform = FindObjectOfType<PlayerController>().transform;
        }

        private void Update()
        {
            // The service is null until Start has run, so earlier Update calls change nothing.
            if (_moveExcuteService != null)
            {
                _moveExcuteService.CanRun = CanMoveFunc == null || CanMoveFunc(PathFinding.CurrentPosition);
            }
        }

        public void GoToPosition(Vector3 targetPosition)
		{
			PathFinding.GoToPosition(targetPosition);
		}

        private IEnumerator SearchPath()
        {
            yield return new WaitForSeconds(1);
			while (true)
			{
				if (!enabled)
				{
					// In a Unity coroutine, yielding an integer waits a single frame, not two
					// seconds, so a disabled component or a missing target is rechecked every
					// frame.
					yield return 2;
					continue;
				}
				if (TargetTransform == null)
				{
					yield return 2;
					continue;
				}
				if (CanSearchPath)
				{
					PathFinding.GoToPosition(TargetTransform.position);
					yield return StartCoroutine(UtilHelper.WaitForSeconds(SearchTick));
				}
				else
				{
					// With searching off it still waits a full tick, so turning searching back on
					// takes effect within one SearchTick.
					yield return StartCoroutine(UtilHelper.WaitForSeconds(SearchTick));
				}
			}
		}

	    public override PropertySet GetPropertySet()
	    {
	        base.GetPropertySet();
	        // The base call runs first. SearchTick is then added to the inherited propertySet,
	        // which is what gets returned.
	        propertySet.addProperty(new SearchTickProperty("SearchTick", SearchTick));
	        return propertySet;
	    }

        public override string GetFullName()
        {
            // This uses the runtime type, so subclasses report their own name.
            return GetType().FullName;
        }


        public class SearchTickProperty : PropertyData
        {
            public SearchTickProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var BasicAI = rece as EnemyBasicAI;
                // The value is applied only when the receiver is an EnemyBasicAI. Serialized
                // values arrive as JSON and are parsed, while the others are already a float and
                // are cast.
                if (BasicAI)
                    if (bSerialize)
                    {
                        BasicAI.SearchTick = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        BasicAI.SearchTick = (float)Value;
                    }
            }
        }
    }
}
