/*
 * Summons spell-book and magic-tome minions beside this enemy, with the number of tracked minions
 * checked against MaxLimit. Each call to the public OnGeneratePrefabedEvent raises
 * OnGeneratePrefabed, whose handler from Start runs CallUpCoroutine once. That coroutine waits a
 * frame, lets GetSpecialTarget choose the prefab or mode, and places the spawn 5 units to the
 * right or left depending on IsLeft. Each spawn is tracked until its controller raises
 * OnDestroyed. After the damage component reports near death, mode 2 is forced and spawns
 * alternate between the two prefabs. CuratorRunToTargetAI's OnYellowEyesAttacked is only forwarded
 * as OnCallUped.
 */
using Assets.Scripts.Behaviour.AI.Boss;
using Brivenex.AC;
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
    public class EnemyCuratorBehaviour:MonoBehaviour
    {
        public event EventHandler OnCallUped;

        public event EventHandler OnGeneratePrefabed;

        private readonly List<ICharBasicController> _callUpChar = new List<ICharBasicController>();

        public GameObject SpellBookPrefab;

        public GameObject MagicTomePrefab;

        public int MaxLimit = 8;

        /// <summary>
        /// Chooses the spawn side. False, as set in Start, puts minions 5 units along +x; true puts
        /// them 5 units along -x.
        /// </summary>
        public bool IsLeft
        {
            get;
            set;
        }

        /// <summary>
        /// Selects the spawn mode: 0 or 1 spawns _currentTarget, 2 alternates the two prefabs, and
        /// any other value spawns nothing. It defaults to 0, and GetSpecialTarget only ever writes
        /// 2.
        /// </summary>
        public int RandomValue
        {
            get;
            set;
        }

        public float DelayTime = 1f;

        private GameObject _currentTarget;

        private CuratorRunToTargetAI _curatorRunToTargetAI;

        private EnemyDamageBehaviour _enemyDamageBehaviour;

        public float offset = 0;
        /// <summary>
        /// Latched true by OnNearDeaded and never cleared in this class.
        /// </summary>
        private bool _isCallUpTwo;
        /// <summary>
        /// Toggles which prefab mode 2 uses. It starts false, so the first alternating spawn is a
        /// MagicTomePrefab.
        /// </summary>
        private bool _isOne;

        private void Start()
        {
            _curatorRunToTargetAI = GetComponent<CuratorRunToTargetAI>();
            _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            IsLeft = false;
            _curatorRunToTargetAI.OnYellowEyesAttacked += (s, t) =>
            {
                OnCallUpedEvent();
            };

            OnGeneratePrefabed += (s, t) =>
             {
                 StartCoroutine(CallUpCoroutine());
             };

            _enemyDamageBehaviour.OnNearDeaded += (s, t) =>
            {
                _isCallUpTwo = true;
            };
        }

        private IEnumerator CallUpCoroutine()
        {
            // Because the check is <=, one spawn still gets through at the limit. With MaxLimit 8
            // and 8 live, a ninth is created.
            if (_callUpChar.Count <= MaxLimit)
            {
                // Waits one frame before choosing and spawning.
                yield return null;
                GetSpecialTarget();
                var pos = Vector3.zero;
                if(!IsLeft)
                {
                    pos = gameObject.transform.position + new Vector3(5f, 0f,0f);
                }else
                {
                    pos = gameObject.transform.position + new Vector3(-5f, 0f, 0f);
                }

                if(RandomValue == 0 || RandomValue == 1)
                {
                    var instance = Instantiate(_currentTarget, pos,Quaternion.identity) as GameObject;
                    var charBasicController = instance.GetInterface();
                    _callUpChar.Add(charBasicController);
                    charBasicController.OnDestroyed += (o, e) =>
                    {
                        _callUpChar.Remove(charBasicController);
                    };
                }else if(RandomValue == 2) //二连出随机会换
                {
                    // In mode 2 the spawn is pushed a further 0.5 to 2.1 units along +x, whichever
                    // side IsLeft picked.
                    if(_isOne)
                    {
                        var instanceOne = Instantiate(SpellBookPrefab, pos + 
                        new Vector3(UnityEngine.Random.Range(0.5f, 2.1f), 0f, 0f), Quaternion.identity) as GameObject;
                        var charBasicControllerOne = instanceOne.GetInterface();
                        _callUpChar.Add(charBasicControllerOne);
                        charBasicControllerOne.OnDestroyed += (o, e) =>
                        {
                            _callUpChar.Remove(charBasicControllerOne);
                        };
                        _isOne = false;
                    }else
                    {                       
                        var instanceTwo = Instantiate(MagicTomePrefab, 
                            pos + new Vector3(UnityEngine.Random.Range(0.5f, 2.1f), 0f, 0f), Quaternion.identity) as GameObject;
                        var charBasicControllerTwo = instanceTwo.GetInterface();
                        _callUpChar.Add(charBasicControllerTwo);
                        charBasicControllerTwo.OnDestroyed += (o, e) =>
                        {
                            _callUpChar.Remove(charBasicControllerTwo);
                        };
                        _isOne = true;
                    }                    
                }
            }
        }

        /// <summary>
        /// Get SpecialTarget Need CallUp 
        /// </summary>
        private void GetSpecialTarget()
        {
            // Once latched, _currentTarget is left as it was and only the mode is switched to 2.
            if(_isCallUpTwo)
            {
                RandomValue = 2;
            }else
            {
                // Range(int, int) excludes its upper bound, so random is 0 or 1, an even pick
                // between the two prefabs, and the default case is never reached.
                var random = UnityEngine.Random.Range(0, 2);
                switch(random)
                {
                    case 0:
                        _currentTarget = SpellBookPrefab;
                        break;
                    case 1:
                        _currentTarget = MagicTomePrefab;
                        break;
                    default:
                        break;
                }
            }      
            
        }



        private void OnCallUpedEvent()
        {
            if(OnCallUped != null)
            {
                OnCallUped(gameObject, EventArgs.Empty);
            }
        }

        /// <summary>
        /// If called before Start has attached its handler, the event has no subscriber and nothing
        /// spawns.
        /// </summary>
        public void OnGeneratePrefabedEvent()
        {
            if(OnGeneratePrefabed != null)
            {
                OnGeneratePrefabed(gameObject, EventArgs.Empty);
            }
        }
    }
}
