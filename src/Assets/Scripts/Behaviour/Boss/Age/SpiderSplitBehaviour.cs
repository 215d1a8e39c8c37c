/*
 * Splits a spider enemy into two new spiders when its damage behaviour reports destruction. Start
 * subscribes to EnemyDamageBehaviour.OnDestroyed. The handler raises OnEnemyDivideed at once and
 * waits until 0.1 seconds before the enemy's destroy delay ends. It then loads the Spider prefab
 * from Resources and places two copies at random x offsets.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Collections;
using Brivenex.AC.Helper;
using Brivenex.AC.Service.InputConverter;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Extension;
using Brivenex.AC.Common;
using Brivenex.AC.Interface;
using Brivenex.AC.Foundation.Attribute;

namespace Brivenex.AC.Behaviour.Boss.Age
{
    [SupportSceneSerialize]
    public class SpiderSplitBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Raised with this GameObject as sender as soon as a split begins, before the new spiders
        /// exist.
        /// </summary>
        public event EventHandler OnEnemyDivideed;

        private EnemyDamageBehaviour _damageBehaviour;

        /// <summary>
        /// Prefab name under Prefabs/Boss/Age that the split loads.
        /// </summary>
        private string SpiderName = "Spider";


        [ExposeProperty]
        public float MaxOffset
        {
            get { return _maxOffset; }
            set { _maxOffset = value; }
        }
        [ExposeProperty]
        public float MinOffset
        {
            get { return _minOffset; }
            set { _minOffset = value; }
        }

        [SerializeField, HideInInspector]
        private float _maxOffset = 1.1f;
        [SerializeField, HideInInspector]
        private float _minOffset = -0.9f;

        void Start()
        {
            // An EnemyDamageBehaviour must be on the same object, or the subscription below
            // throws.
            _damageBehaviour = GetComponent<EnemyDamageBehaviour>();

            _damageBehaviour.OnDestroyed += (s, t) =>
            {
                StartCoroutine(DivideedEnemy());
            };
        }

        private IEnumerator DivideedEnemy()
        {
            OnEnemyDivideedEvent();

            // Spawns just before DestoryDelayTime runs out; for example, a delay of 1 gives a wait
            // of 0.9.
            yield return StartCoroutine(UtilHelper.WaitForSeconds(_damageBehaviour.DestoryDelayTime - 0.1f));

            // Loaded on each split; an unresolved path gives null, and Instantiate then fails.
            GameObject divSpider = Resources.Load(
                string.Format("Prefabs/Boss/Age/{0}", SpiderName)) as GameObject;
            for (int i = 0; i < 2; i++)
            {
                // Only x is offset, within -0.9 to 1.1, so the two spiders can land close
                // together; y and z are the parent's.
                var obj = GameObject.Instantiate(divSpider,
                    transform.position + new Vector3(UnityEngine.Random.Range(-0.9f, 1.1f), 0, 0),
                    Quaternion.identity);
                Debug.Log(obj);
            }

        }
        private void OnEnemyDivideedEvent()
        {
            if (OnEnemyDivideed != null)
            {
                OnEnemyDivideed(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
