/*
 * Drives a RichPathFindingAi with random walks. One frame after Start it requests a walk of length
 * 1. It then loops, requesting a walk of WalkRange and waiting a random time, and while CanRun is
 * false it checks again each frame without moving.
 */
using System.Collections;
using Brivenex.AC.Behaviour.AI.PathFinding;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Behaviour.AI
{
    public class RandomWalkAi : MonoBehaviour
    {
        public int WalkRange = 10;
        public float RandomTriggerTime = 2f;
        public bool CanRun = true;
        private RichPathFindingAi _richPathFindingAi;
        private IEnumerator _initalDataCortoutine;
        private void Start()
        {
            _richPathFindingAi = GetComponent<RichPathFindingAi>();
            _initalDataCortoutine = InitalDataCortoutine();
            StartCoroutine(_initalDataCortoutine);
        }
        IEnumerator InitalDataCortoutine()
        {
            yield return 4;
            _richPathFindingAi.GoRandom(1);
            StartCoroutine(SearchPath());
            StopCoroutine(_initalDataCortoutine);
        }

        IEnumerator SearchPath()
        {
            while (true)
            {
                if (!CanRun)
                {
                    // A yielded int waits one frame in Unity.
                    yield return 4;
                    continue;
                } 
                _richPathFindingAi.GoRandom(WalkRange);
                // The delay is drawn between RandomTriggerTime and one second more, for example 2
                // to 3 seconds with the default.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(Random.Range(RandomTriggerTime, RandomTriggerTime + 1)));
            }
        }
    }
}
