/*
 * Summons minions while the boss takes damage. Each OnHealthChanged from the EnemyDamageBehaviour
 * calls CallUpEnemy. While fewer than MaxLimit summons are alive and CallUpPrefab is set, it
 * instantiates the prefab near the boss, tags it Enemy and tracks its controller. A summon leaves
 * the list when its controller raises OnDestroyed, which frees a slot.
 */
using UnityEngine;
using Brivenex.AC;
using Brivenex.AC.Interface;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;

namespace Assets.Scripts.Behaviour.Boss.Elexander 
{
    public class BeInjuredCallUpBehaviour : MonoBehaviour 
    {
        /// <summary>
        /// Loaded from Resources by CallUpPath; only its rotation is used for new summons.
        /// </summary>
        GameObject EnemyCallUpObj;
        EnemyDamageBehaviour _enemyDamageBehaviour;
        public GameObject CallUpPrefab;
        public string CallUpPath = "ElexBoom_Fly";
        public int MaxLimit = 3;
        /// <summary>
        /// Live summons; MaxLimit caps their count.
        /// </summary>
        private readonly List<ICharBasicController> _callUpChar = new List<ICharBasicController>();
        void Start () {
            _enemyDamageBehaviour=GetComponent<EnemyDamageBehaviour>();
            if (_enemyDamageBehaviour != null)
            {
                _enemyDamageBehaviour.OnHealthChanged += (s, t) =>
                {
                    CallUpEnemy();
                };
            }
            // If the path does not resolve, this is null and CallUpEnemy fails when it reads the
            // rotation.
            EnemyCallUpObj=Resources.Load(string.Format("Prefabs/Boss/Elexander/{0}", CallUpPath)) as GameObject;
        }
        private void CallUpEnemy()
        {
            if (_callUpChar.Count < MaxLimit&& CallUpPrefab)
            {
                // The x and y offsets each lie in -1.9 to 2.1 around the boss; z is unchanged.
                GameObject obj = Instantiate(CallUpPrefab, transform.position + new Vector3(Random.Range(-1.9f, 2.1f), Random.Range(-1.9f, 2.1f), 0), EnemyCallUpObj.transform.rotation) as GameObject;
                obj.tag = "Enemy";
                // The new object must yield a controller here, or the next lines throw.
                CharBasicController charBasicController = obj.GetInterface();
                _callUpChar.Add(charBasicController);
                // The captured variable ties each handler to its own summon, so only that summon
                // is removed.
                charBasicController.OnDestroyed += delegate(object o, System.EventArgs e)
                {
                    _callUpChar.Remove(charBasicController);
                };
            }
           
        }
	
	}
}
