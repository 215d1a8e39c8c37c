/*
 * Periodically spawns copies of the CallUpTarget prefab around this object and keeps at most
 * MaxLimit of them alive at once. Start runs the spawn loop and, when IsInitalCallUp is set, also
 * runs a one-off spawn after six seconds. Both paths add the spawned character's controller to a
 * shared list. They also subscribe to its OnDestroyed event so that the entry is removed again,
 * which frees a slot for the loop. A spawned enemy that has an EnemyDamageBehaviour gets its
 * SoulProbability set to zero.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC
{
    [NonSupportInjectIoc]
    public class EnemyCallUpBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Holds the controllers of spawned characters that are still alive; its Count is what
        /// MaxLimit is compared against.
        /// </summary>
        private readonly List<ICharBasicController> _callUpChar = new List<ICharBasicController>();

        public GameObject CallUpTarget;

        public float DelayTime = 3;

        public int MaxLimit = 8;

        public float MinRadius = 1f;

        public float MaxRadius = 1.6f;

        public bool IsInitalCallUp;

        public Vector3 InitalDataOffset = Vector3.zero;

        private IEnumerator _initalDataCortoutne;

        private void Start()
        {
            if (IsInitalCallUp)
            {
                _initalDataCortoutne = InitalDataCortoutne();
                StartCoroutine(_initalDataCortoutne);
            }
            StartCoroutine(CallUpCoroutine());
        }

        /// <summary>
        /// Spawns one character at a fixed offset from this object, six seconds after Start. It
        /// ignores the loop's delay and radius but still counts toward MaxLimit.
        /// </summary>
        private IEnumerator InitalDataCortoutne()
        {
            yield return new WaitForSeconds(6f); 
            var instance = Instantiate(CallUpTarget, transform.position + InitalDataOffset, Quaternion.identity) as GameObject;
            var damage = instance.GetComponent<EnemyDamageBehaviour>();
            if(damage != null)
            {
                damage.SoulProbability = 0;
            }
            var charBasicController = instance.GetInterface();
            _callUpChar.Add(charBasicController);
            // Removing the entry on destruction is what lets the loop spawn a replacement; the
            // lambda captures this specific controller.
            charBasicController.OnDestroyed += (o, e) =>
            {
                _callUpChar.Remove(charBasicController);
            };
            StopCoroutine(_initalDataCortoutne);
        }

        private IEnumerator CallUpCoroutine()
        {
            // The prefab is checked once: if it is missing or has no character controller
            // interface, the loop never starts and nothing is spawned.
            if (!CallUpTarget)
            {
                LoggerEx.LogWarning(this, "CallUpTarget can not be null");
                yield break;
            }

            if (CallUpTarget.GetInterface() == null)
            {
                LoggerEx.LogWarning(this, "CallupTarget didn't have ICharBasicCtrl");
                yield break;
            }

            while (true)
            {
                // The limit is checked before the delay. For example, with MaxLimit 8, DelayTime 3
                // and no deaths, a spawn comes about every 3 seconds until eight are alive, and
                // after that the loop only polls.
                if (_callUpChar.Count < MaxLimit)
                {
                    yield return StartCoroutine(UtilHelper.WaitForSeconds(DelayTime));

                    var angle = UnityEngine.Random.Range(0, 360);
                    var radius = UnityEngine.Random.Range(MinRadius, MaxRadius);

                    // Places the spawn at distance radius from this object in the XY plane, with z
                    // unchanged.
                    var instance = Instantiate(CallUpTarget, transform.position + new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, 0), Quaternion.identity) as GameObject;
                    var damage = instance.GetComponent<EnemyDamageBehaviour>();
                    if (damage != null)
                    {
                        damage.SoulProbability = 0;
                    }
                    var charBasicController = instance.GetInterface();
                    _callUpChar.Add(charBasicController);
                    // Without this removal the list would only grow, and spawning would stop for
                    // good once MaxLimit was reached.
                    charBasicController.OnDestroyed += (o, e) =>
                    {
                        _callUpChar.Remove(charBasicController);
                    };
                }

                // Unity resumes a coroutine on the next frame for a plain value like this, so the
                // count is checked again every frame while at the limit.
                yield return 8;
            }
        }
    }
}
