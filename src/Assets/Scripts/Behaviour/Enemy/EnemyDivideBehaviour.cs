/*
 * Makes an enemy split when it dies. When its EnemyDamageBehaviour reports destruction, it raises
 * OnEnemyDivideed with the game object as sender and waits slightly less than the damage
 * behaviour's DestoryDelayTime. It then spawns the first two prefabs of DivideedTargetSet on
 * either side of its position.
 */
using Brivenex.AC;
using Brivenex.AC.Controller;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Assets.Scripts.Behaviour.Enemy
{
    /// <summary>
    /// 敌人分裂. 被击杀后生成两个小体.
    /// </summary>
    public class EnemyDivideBehaviour : MonoBehaviour
    {
        private EnemyDamageBehaviour _damageBehaviour;
        /// <summary>
        /// Only the first two entries are used, and only when there are at least two.
        /// </summary>
        public List<GameObject> DivideedTargetSet;

        public event EventHandler OnEnemyDivideed;

        private float _offset = 2;

        private void Start()
        {
            _damageBehaviour = GetComponent<EnemyDamageBehaviour>();
            _damageBehaviour.OnDestroyed += (s, t) =>
             {
                 StartCoroutine(DivideedEnemy());
             };

            OnEnemyDivideed += (s, t) =>
             {

             };
        }

        private IEnumerator DivideedEnemy()
        {
            OnEnemyDivideedEvent();

            // Waits 0.1 seconds less than DestoryDelayTime; for example, a value of 1 second gives
            // a spawn at 0.9 seconds.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(_damageBehaviour.DestoryDelayTime  - 0.1f));
            if(DivideedTargetSet.Count>1)
            {
                // The two children appear _offset units (2) to the right and to the left along x.
                Instantiate(DivideedTargetSet[0], transform.position + new Vector3(_offset, 0f, 0f), Quaternion.identity);
                Instantiate(DivideedTargetSet[1], transform.position + new Vector3(-_offset, 0f, 0f), Quaternion.identity);
            }        
        }

        private void OnEnemyDivideedEvent()
        {
            if (OnEnemyDivideed != null)
            {
                OnEnemyDivideed(gameObject, EventArgs.Empty);
            }
        }
    }
}
