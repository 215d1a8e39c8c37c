/*
 * Runs an enemy's skills as looping coroutines that spawn prefabs. AddSkill sorts each skill by
 * its trigger condition: Tick skills start looping at once, while NearDeath skills wait for the
 * damage behaviour's OnNearDeaded event. Running coroutines are stored by skill Id, so each Id
 * loops at most once and RemoveSkill can stop the same enumerator. Start must run before a
 * NearDeath skill is added, because it fetches the damage behaviour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Controller.Enemy;
using Brivenex.AC.Data.Enemy;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC {
    [RequireComponent(typeof (DamageBehaviour))]
    [RequireComponent(typeof (EnemyController))]
    public class EnemySkillBehaviour : MonoBehaviour {
        private EnemyDamageBehaviour _damageBehaviour;
        public float HasEnemySkillTick = 2f; //检测是否已经召唤了的时间间隔
        private readonly List<EnemySkillData> _skillDatas = new List<EnemySkillData>();
        private readonly List<EnemySkillData> _tickskillDatas = new List<EnemySkillData>();
        /// <summary>
        /// Maps skill Id to the enumerator given to StartCoroutine, since StopCoroutine needs that
        /// same instance.
        /// </summary>
        private readonly Dictionary<string, IEnumerator> _tickCoroutines = new Dictionary<string, IEnumerator>();

        private void Start() {
            _damageBehaviour = GetComponent<EnemyDamageBehaviour>();
        }

        private IEnumerator TickSkillCoroutine(EnemySkillData data) {
            GameObject resource = Resources.Load<GameObject>(data.PrefabPath);

            // Checked once per cycle, so disabling the component ends the loop after the current
            // wait.
            while (enabled) {
                var type = (EnemySkillType) data.SkillType;
                switch (type) {
                    case EnemySkillType.Combat:
                        // Combat spawns at a random world point with x from 2 to 14, y from -2 to
                        // 5 and z 0, regardless of where the enemy is.
                        GameObject aoeObj =
                            Instantiate(resource,
                                new Vector3(UnityEngine.Random.Range(2f, 14f), UnityEngine.Random.Range(-2f, 5f), 0), resource.transform.rotation) as
                                GameObject;
                        break;

                    case EnemySkillType.Call:
                        GameObject obj =
                            Instantiate(resource, transform.position, resource.transform.rotation) as GameObject;
                     
                        break;

                    default:
                        // An unknown SkillType throws inside the coroutine, ending it.
                        throw new ArgumentOutOfRangeException();
                }

                // The first spawn happens immediately, then one spawn follows every data.Tick
                // seconds.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(data.Tick));
            }
        }

        public void AddSkill(EnemySkillData data) {
            EnemySkillData skillData =
                _tickskillDatas.Find(a => a.SkillType == data.SkillType);
            if (skillData != null)
            {
                return;
            }

            var type = (EnemySkillTriggerType) data.Condition;
            switch (type) {
                case EnemySkillTriggerType.Tick:
                    // A duplicate Id returns before _skillDatas.Add, so the second AddSkill is
                    // ignored.
                    if (_tickCoroutines.ContainsKey(data.Id)) {
                        return;
                    }
                    IEnumerator coroutine = TickSkillCoroutine(data);
                    _tickCoroutines.Add(data.Id, coroutine);
                    StartCoroutine(coroutine);
                    break;
                case EnemySkillTriggerType.NearDeath:
                    _damageBehaviour.OnNearDeaded += (o, e) => {
                        // The handler stays subscribed after RemoveSkill, and this Contains check
                        // stops a removed skill from starting.
                        if (!_skillDatas.Contains(data) || _tickCoroutines.ContainsKey(data.Id)) {
                            return;
                        }
                        IEnumerator nearDeathCoroutine = TickSkillCoroutine(data);
                        _tickCoroutines[data.Id] = nearDeathCoroutine;
                        StartCoroutine(nearDeathCoroutine);
                    };
                    break;
              
                default:
                    throw new ArgumentOutOfRangeException();
            }
            _skillDatas.Add(data);
        }

        public void RemoveSkill(EnemySkillData data) {
            var type = (EnemySkillTriggerType) data.Condition;
            switch (type) {
                case EnemySkillTriggerType.Tick:
                    // Precondition: the Tick skill must have been added, or the indexer throws
                    // KeyNotFoundException.
                    IEnumerator coroutine = _tickCoroutines[data.Id];
                    StopCoroutine(coroutine);
                    _tickCoroutines.Remove(data.Id);
                    break;
                case EnemySkillTriggerType.NearDeath:
                    IEnumerator running;
                    // The near-death event may not have fired yet, so nothing may be running.
                    if (_tickCoroutines.TryGetValue(data.Id, out running)) {
                        StopCoroutine(running);
                        _tickCoroutines.Remove(data.Id);
                    }
                    break;
                default:
                    break;
            }

            _skillDatas.Remove(data);
        }
    }
}
