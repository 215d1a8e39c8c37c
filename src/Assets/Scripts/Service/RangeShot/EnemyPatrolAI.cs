/*
 * Moves the object to random points: a coroutine started in Start asks RichPathFindingAi for a
 * random walk within WalkRange whenever IsPotrol is on, then waits, and loops while the component
 * is enabled. Turning IsPotrol off cancels the current navigation at once.
 */
using System.Collections;
using Brivenex.AC.Behaviour.AI.PathFinding;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Service.RangeShot
{
    /// <summary>
    /// 巡逻：IsPotrol 打开时每隔一段时间随机走动
    /// </summary>
    public class EnemyPatrolAI : MonoBehaviour
    {
        public float WaitForChangeTime = 3;
        public int WalkRange = 10;
        private RichPathFindingAi _richPathFindingAi;
        private bool _isPotrol = true;

        public bool IsPotrol
        {
            get { return _isPotrol; }
            set
            {
                _isPotrol = value;
                if (!_isPotrol && _richPathFindingAi != null)
                {
                    _richPathFindingAi.CancelCurrentNavigation();
                }
            }
        }

        void Awake()
        {
            _richPathFindingAi = GetComponent<RichPathFindingAi>();
        }

        void Start()
        {
            StartCoroutine(PatrolCortoutine());
        }

        IEnumerator PatrolCortoutine()
        {
            while (enabled)
            {
                if (IsPotrol && _richPathFindingAi != null)
                {
                    _richPathFindingAi.GoRandom(WalkRange);
                }
                // Float Random.Range includes both ends, so the default 3 waits from 3 to 5
                // seconds before the next walk.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(Random.Range(WaitForChangeTime, WaitForChangeTime + 2)));
            }
        }
    }
}
