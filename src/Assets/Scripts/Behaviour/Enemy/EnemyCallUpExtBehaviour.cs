/*
 * Repeatedly spawns copies of CallUpTarget at this object's position plus Offset while the number
 * of live spawns is below MaxLimit. Start launches a single coroutine, which logs a warning and
 * stops if the target is missing or has no controller interface. Each round waits DelayTime, then
 * spawns OnceGenerateCount instances. Their controllers are tracked in a list, and each entry is
 * removed when that controller raises OnDestroyed.
 */
using Brivenex.AC;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Extension;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Behaviour.Enemy
{
    /// <summary>
    /// 与其他两个区别只是单纯的继续召唤. 简单的进行两次召唤.略去中间判断是否可召唤中止等
    /// </summary> 
    class EnemyCallUpExtBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Controllers of live spawns. Entries are added at spawn and removed by the OnDestroyed
        /// handler attached at the same time.
        /// </summary>
        private readonly List<ICharBasicController> _callUpChar = new List<ICharBasicController>();

        public GameObject CallUpTarget;

        public float DelayTime = 3;

        public int MaxLimit = 8;

        /// each Gernerate Count
        public int OnceGenerateCount = 2;

        public Vector3 Offset;

        public event EventHandler OnCallUped;

        private void Start()
        {
            StartCoroutine(CallUpCoroutine());
        }

        private IEnumerator CallUpCoroutine()
        {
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

            while (enabled)
            {
                // The limit is checked only once per round, before the whole batch is spawned. For
                // example, with 7 live, MaxLimit 8 and a batch of 2, the list reaches 9.
                if (_callUpChar.Count < MaxLimit)
                {
                    yield return StartCoroutine(UtilHelper.WaitForSeconds(DelayTime));
                    for(int i = 0; i < OnceGenerateCount; i++)
                    {
                        // Raised once per instance, just before that instance is created.
                        OnCallUpedEvent();
                        var instance = Instantiate(CallUpTarget, transform.position + Offset, Quaternion.identity) as GameObject;
                        var charBasicController = instance.GetInterface();
                        _callUpChar.Add(charBasicController);
                        charBasicController.OnDestroyed += (o, e) =>
                        {
                            _callUpChar.Remove(charBasicController);
                        };
                    }                  
                }

                // In a Unity coroutine, yielding an int waits a single frame. So while the list is
                // at the limit, the count is rechecked every frame.
                yield return 10;
            }
        }
        private void OnCallUpedEvent()
        {
            if (OnCallUped != null)
            {
                OnCallUped(gameObject, EventArgs.Empty);
            }
        }
    }
}
