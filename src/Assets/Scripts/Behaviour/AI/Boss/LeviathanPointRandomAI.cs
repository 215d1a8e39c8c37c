/*
 * Moves a boss between fixed spawn points on a timed loop and raises an event at each phase for
 * other components to react to. Start fires one drop event a frame later. It then runs a coroutine
 * that waits a delay scaled by health, teleports to a point chosen by GetPointRandom, and raises
 * rise, attack, idle and drop events with fixed pauses between them. The loop is stopped when the
 * damage behaviour signals OnPreviewDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Ai.Boss
{
    /// <summary>
    /// 怪物在随机点位出现、攻击、下沉
    /// </summary>
    public class LeviathanPointRandomAI : MonoBehaviour
    {
        /// <summary>
        /// GetPointRandom indexes this from 0 to 4, so it needs at least five entries, and index 4
        /// counts as the main point.
        /// </summary>
        public List<GameObject> TargetPointRandomSet;
        public EnemyDamageBehaviour M_enemyDamageBehaviour;
        public GameObject CurrentGameObject{ get; set; }
        public int Randomvalue { get; set; }
        public event EventHandler OnTargetDroped;
        public event EventHandler OnTargetRisinged;
        public event EventHandler OnTargetAttacked;
        public event EventHandler OnReturnIdleed;
        public bool IsMain; //是否为主点位

        private IEnumerator _getRandomPositionCortoutine;
        /// <summary>
        /// Holds the indices already used in the current round, so each of the five points comes up
        /// once before any repeats.
        /// </summary>
        List<int> newRandNumber = new List<int>();

        private void Start()
        {
            M_enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            StartCoroutine(InitalCortoutine());
            _getRandomPositionCortoutine = GetRandomPositionCortoutine();
            StartCoroutine(_getRandomPositionCortoutine);
            // Stops only the position loop. The stored IEnumerator is kept because StopCoroutine
            // needs the same instance that was started.
            M_enemyDamageBehaviour.OnPreviewDestroy += (s, t) =>
            {
                StopCoroutine(_getRandomPositionCortoutine);
            };
        }

        IEnumerator InitalCortoutine()
        {
            // Waiting one frame lets handlers subscribed in other Start methods on the same frame
            // receive the first drop event.
            yield return null;
            OnTargetDropedEvent();
        }

        IEnumerator GetRandomPositionCortoutine()
        {
            while (enabled)
            {
                // The delay before each rise is HealthPercent divided by 0.25. For example, 0.5
                // gives 2 seconds, so lower health makes the boss resurface sooner.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(M_enemyDamageBehaviour.HealthPercent/0.25f));
                CurrentGameObject = GetPointRandom();
                
                transform.position = CurrentGameObject.transform.position;

                OnTargetRisingedEvent();
                yield return StartCoroutine(UtilHelper.WaitForSeconds(1));
                OnTargetAttackedEvent();
                yield return StartCoroutine(UtilHelper.WaitForSeconds(2.5f));
                OnReturnIdleedEvent();
                yield return StartCoroutine(UtilHelper.WaitForSeconds(1));
                OnTargetDropedEvent();
                yield return StartCoroutine(UtilHelper.WaitForSeconds(0.5f));
            }
        }

        /// <summary>
        /// 随机点位
        /// </summary>
        /// <returns></returns>
        GameObject GetPointRandom()
        {
            // The upper bound is exclusive, so rand is 0 to 4.
            int rand = UnityEngine.Random.Range(0, 5);

            //判断新随机数的容器是否已经满了，如果满了，则清除里面的所有项目
            if (newRandNumber.Count < 5)
            {
                //如果产生相同的随机数，则重新产生一次，确保在一定范围内的随机数都可以随机展示
                if (newRandNumber.Contains(rand))
                {
                    // The recursion draws again until an unused index comes up. While fewer than
                    // five are recorded, at least one index is free.
                    return GetPointRandom();
                }
                    //否则将这个生产的随机数添加到容器里
                else
                {
                    newRandNumber.Add(rand);
                }
            }
            else
            {
                // Once all five have been used, the list is emptied and this call's draw is
                // returned without being recorded, so it can come up again in the next round.
                newRandNumber.Clear();
            }
            if (rand == 4)
            {
                IsMain = true;
            }
            else
            {
                IsMain = false;
            }
            // Besides returning the point, it stores the point and its index in the public
            // properties for other readers.
            CurrentGameObject = TargetPointRandomSet[rand];
            Randomvalue = rand;
            return CurrentGameObject;
        }

        private void OnTargetDropedEvent()
        {
            if (OnTargetDroped != null)
            {
                OnTargetDroped(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnTargetRisingedEvent()
        {
            if (OnTargetRisinged != null)
            {
                OnTargetRisinged(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnTargetAttackedEvent()
        {
            if (OnTargetAttacked != null)
            {
                OnTargetAttacked(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnReturnIdleedEvent()
        {
            if (OnReturnIdleed != null)
            {
                OnReturnIdleed(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
