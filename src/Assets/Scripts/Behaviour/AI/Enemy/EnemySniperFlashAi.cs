/*
 * Drives a ranged enemy that teleports between firing positions. Each cycle samples up to 16
 * random points snapped to the path graph chosen by GraphMask. The enemy jumps to the first point
 * that has a line of sight to the player more than 3 units long, then lets the range combat
 * service fire. _isBusy blocks the next jump until OnFireCompleted clears it. While the player is
 * not visible, the enemy is parked at HiddeNodePos.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using Brivenex.AC.AI;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.AI;
using UnityEngine;
namespace Brivenex.AC.Behaviour.AI.Enemy
{
    /// <summary>
    /// 可闪现的阿冗众
    /// </summary>
    [SupportSceneSerialize]
    public class EnemySniperFlashAi : AiBase
    {
        ///寻路
        private Seeker _seeker;

        ///攻击组件
        private IRangeCombatService _rangeCombat;

        private bool _isBusy;

        private CombatTargetFindingAi _combatTargetFindingAi;

        ///隐藏节点位置
        public Vector3 HiddeNodePos = new Vector3(40, 25, 0);

        [SerializeField]
        [HideInInspector]
        private int _graphMask = -1;

        /// <summary>
        /// Stays -1 (every bit set) until GraphMask is assigned through its setter; restoring
        /// _graphMask alone does not update it.
        /// </summary>
        private int _newGraphMask = -1;

        private PlayerController _playerController;

        [ExposeProperty]
        public int GraphMask
        {
            get { return _graphMask; }
            // Turns a graph index into a one-bit mask: index 2 gives 4.
            set { _graphMask = value; _newGraphMask = 1 << _graphMask; }
        }

        private void Start()
        {
            _seeker = GetComponent<Seeker>();
            _rangeCombat = CharBasic.ServiceLocator.GetInstance<IRangeCombatService>();
            _rangeCombat.OnFireCompleted += _rangeCombat_OnFireCompleted;
            // Firing is held off until a position has been chosen.
            _rangeCombat.CanRun = false;
            if (!CharBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                CharBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            _playerController = FindObjectOfType<PlayerController>();

            StartCoroutine(Attack());
        }

        /// <summary>
        /// Re-arms the loop: firing stops and the next jump may start.
        /// </summary>
        private void _rangeCombat_OnFireCompleted(object sender, System.EventArgs e)
        {
            _rangeCombat.CanRun = false;
            _isBusy = false;
        }

        IEnumerator Attack()
        {
            yield return 1;
            while (true)
            {
                yield return 1;
                // Parking skips everything else, and any jump in progress keeps _isBusy set.
                if (_playerController != null && !_playerController.IsVisible)
                {
                    transform.position = HiddeNodePos;
                    continue;
                }
                if (_isBusy)
                {
                    continue;
                }
                _isBusy = true;
                var targetPosition = new Vector3();
                // Random.Range with ints excludes the upper bound, so raw points fall in x -14..13
                // and y -10..9 before snapping to the graph.
                for (int i = 0; i < 16; i++)
                {
                    targetPosition = MapHelper.GetNearestPoint(new Vector3(Random.Range(-14, 14), Random.Range(-10, 10), 0),
                        new PathNNConstraint { graphMask = _newGraphMask });

                    RaycastHit hit;
                    // Casts from the candidate toward the combat target, up to 100 units, against
                    // the given layer mask.
                    if (Physics.Raycast(targetPosition, (_combatTargetFindingAi.TargetPosition - targetPosition).normalized, out hit, 100, 2228225))
                    {
                        // Accepts the point only if the first hit is the Player and lies more than
                        // 3 units away.
                        if (hit.distance > 3 && hit.transform.CompareTag("Player"))
                        {
                            Debug.DrawLine(targetPosition, (Tr.position - _combatTargetFindingAi.TargetPosition).normalized, Color.red, 1);
                            break;
                        }
                    }
                    // Each rejected try waits one frame, so a search can take up to 16 frames.
                    yield return null;
                }
                // If no try passed, the last sampled point is used anyway.
                transform.position = targetPosition;
                _rangeCombat.CanRun = true;
                // Waits between 4 and 5.2 s in total before the next check; the next jump still
                // needs OnFireCompleted.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(1));
                yield return StartCoroutine(UtilHelper.WaitForSeconds(Random.Range(3f, 4.2f)));
            }
        }

        /// <summary>
        /// LoadData goes through the GraphMask setter, so _newGraphMask is updated too.
        /// </summary>
        public class GraphMaskProperty : PropertyData
        {
            public GraphMaskProperty(string name, int dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                EnemySniperFlashAi esfa = rece as EnemySniperFlashAi;
                if (esfa)
                {
                    if (bSerialize)
                    {
                        esfa.GraphMask = ConverterHelper.getIntJson(Value);
                    }
                    else
                    {
                        esfa.GraphMask = (int)Value;
                    }
                }
            }
        }

        /// <summary>
        /// Calls the base first, then appends GraphMask to the inherited propertySet.
        /// </summary>
        public override Brivenex.AC.Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            this.propertySet.addProperty(new GraphMaskProperty("GraphMask", GraphMask));
           return this.propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.AI.Enemy.EnemySniperFlashAi";
        }
    }
}
