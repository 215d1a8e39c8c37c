/*
 * While enabled, the object keeps jumping to a random point inside the X/Y limits and announcing
 * it. Each cycle waits 0.1 s, moves, raises OnGetRandomPointed, then waits AppearTime before the
 * next.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Brivenex.AC.Behaviour.AI.Enemy
{
    /// <summary>
    /// 每隔一段时间在范围内的随机点出现
    /// </summary>
    public class EnemyRandomPointAppearAI : MonoBehaviour
    {
        public event EventHandler OnGetRandomPointed;
        public float AppearTime = 3f;
        public float XMinLimit = -14.0f;
        public float XMaxLimit = 14.0f;
        public float YMinLimit = -10.0f;
        public float YMaxLimit = 10.0f;

        void OnEnable()
        {
            StartCoroutine(AppearCortoutine());
        }

        IEnumerator AppearCortoutine()
        {
            // enabled is checked only between cycles, so a cycle already under way still finishes
            // its move and its wait.
            while (enabled)
            {
                yield return StartCoroutine(InitalDataCortoutine());
                yield return new WaitForSeconds(AppearTime);
            }
        }

        public IEnumerator InitalDataCortoutine()
        {
            yield return new WaitForSeconds(0.1f);
            // Float Random.Range includes both ends, so with the defaults x lands in -14..14 and y
            // in -10..10, while z keeps its current value.
            transform.position = new Vector3(Random.Range(XMinLimit, XMaxLimit), Random.Range(YMinLimit, YMaxLimit),
                transform.position.z);
            if (OnGetRandomPointed != null)
            {
                OnGetRandomPointed(this, System.EventArgs.Empty);
            }
        }
    }
}
