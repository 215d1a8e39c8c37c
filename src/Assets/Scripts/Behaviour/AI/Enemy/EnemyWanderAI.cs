/*
 * While enabled, waits a random time between WaitForChangeTime and two seconds longer, then asks
 * RichPathFindingAi for a random path with an int argument from 40 to 49. Without that component,
 * the loop only waits.
 */
using Brivenex.AC.Behaviour.AI.PathFinding;
using Brivenex.AC.Helper;
using UnityEngine;
using System.Collections;

namespace Brivenex.AC
{
    /// <summary>
    /// 墙壁的漫游状态
    /// </summary>
    public class EnemyWanderAI : MonoBehaviour
    {
        RichPathFindingAi _richPathFindingAi;
        public float WaitForChangeTime;

        void Start()
        {
            _richPathFindingAi = GetComponent<RichPathFindingAi>();
            StartCoroutine(GetRandomPathCortoutine());
        }

        IEnumerator GetRandomPathCortoutine()
        {
            while (enabled)
            {
                yield return StartCoroutine(UtilHelper.WaitForSeconds(Random.Range(WaitForChangeTime, WaitForChangeTime + 2)));

                if (_richPathFindingAi != null)
                {
                    _richPathFindingAi.GoRandom(Random.Range(40, 50));
                }

            }
        }
    }
}
