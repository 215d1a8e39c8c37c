/*
 * Runs a boss that calls up treasures taken in order from an inspector list. Call-ups are
 * announced by OnCallUped, which turns off the ranged combat service, in three cases: 3 s after
 * start, through the damage behaviour's near-death callback, and when the shield treasure is
 * destroyed. The public OnGenateCallUpPrefabedEvent spawns the next treasure and steps a sword,
 * shield, ball sequence, in which the shield makes the boss undamageable until it is destroyed;
 * OnCanRangedAttackedEvent turns ranged combat back on.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brivenex.AC.Controller.Boss
{
    [RequireComponent(typeof(EnemyDamageBehaviour))]
    public class MammonController : BossController
    {
        public event EventHandler OnCallUped;

        public event EventHandler OnGenateCallUpPrefabed;

        public event EventHandler OnCanRangedAttacked;

        //投射物
        private IRangeCombatService _rangeCombatService;

        private DamageBehaviour _damageBehaviour;

        private BoxCollider _boxCollider;

        //珍品队列
        private readonly Queue<GameObject> _treasureList = new Queue<GameObject>(3);
        public List<GameObject> TreasureList = new List<GameObject>();

        //是否是法杖
        private bool _isSward = true;

        //是否是法盾
        private bool _isShield;

        //是否是法球
        private bool _isBall;

        protected override void Start()
        {
            foreach (var val in TreasureList)
            {
                _treasureList.Enqueue(val);
            }

            _damageBehaviour = GetComponent<DamageBehaviour>();
            // NearDeath is set to 0.5 on the damage behaviour, whose OnNearDeaded callback raises
            // a call-up.
            _damageBehaviour.NearDeath = 0.5f;
            _damageBehaviour.OnNearDeaded += OnNearDeaded;

			_damageBehaviour.OnDestroyed += (s, t) =>
            {
                GameInfo.Instance.Defeat7Boss(2);

                GamePropsManager.Instance.UnlockProp("1082");

                SteamStatsAndAchievements.Instance.UnlockAch(Brivenex.AC.Common.AchievementType.BC_ACH_M_110);
            };

            _damageBehaviour.CanDamage = true;

            _boxCollider = GetComponent<BoxCollider>();

            // The service lookup and first call-up run only in play mode; the handlers below use
            // _rangeCombatService, so they depend on this lookup having run.
            if (Application.isPlaying)
            {
                _rangeCombatService = ServiceLocator.GetInstance<IRangeCombatService>();
                _rangeCombatService.CanRun = false;
                StartCoroutine(InitialCallUp());
            }

            OnCallUped += (s, t) =>
            {
                _rangeCombatService.CanRun = false;
            };

            OnGenateCallUpPrefabed += (s, t) =>
            {
                if (_isSward) // Sword
                {
                    CallTreasure();
                    _isSward = false;
                    _isShield = true;
                }
                else if (_isShield) // shied
                {
                    var result = CallTreasure();
                    // The boss is undamageable until this shield's OnDestroyed fires
                    // TreasureDestroyed, which restores damage and raises another call-up.
                    result.GetComponent<DamageBehaviour>().OnDestroyed += TreasureDestroyed;
                    _damageBehaviour.CanDamage = false;
                    _isShield = false;
                    _isBall = true;
                }
                else //ball
                {
                    CallTreasure();
                }
            };

            OnCanRangedAttacked += (s, t) => 
            {
                _rangeCombatService.CanRun = true;
            };
        }

        private IEnumerator InitialCallUp()
        {
            yield return new WaitForSeconds(3f);
            OnCallUpedEvent();
        }

        private void OnNearDeaded(object sender, System.EventArgs e)
        {
            OnCallUpedEvent();
        }

        private void TreasureDestroyed(object sender, Brivenex.AC.EventArgs.DestroyCharEventArgs e)
        {
            _damageBehaviour.CanDamage = true;
            OnCallUpedEvent();
        }

        private GameObject CallTreasure()
        {
            // Spawns at a random x within ±1.4 collider widths and 0.4 collider heights below the
            // boss; size (2, 3) gives x in [−2.8, 2.8] and y −1.2. Queue.Dequeue throws
            // InvalidOperationException once the queue is empty.
            return Instantiate(_treasureList.Dequeue(), transform.position + new Vector3(UnityEngine.Random.Range(-_boxCollider.size.x * 1.4f, _boxCollider.size.x * 1.4f), -_boxCollider.size.y * 0.4f, 0),
                Quaternion.identity) as GameObject;
        }

        void OnCallUpedEvent()
        {
            if (OnCallUped != null)
            {
                OnCallUped(gameObject, System.EventArgs.Empty);
            }
        }

        public void OnGenateCallUpPrefabedEvent()
        {
            if (OnGenateCallUpPrefabed != null)
            {
                OnGenateCallUpPrefabed(gameObject, System.EventArgs.Empty);
            }
        }

        //使能法球可远程攻击
        public void OnCanRangedAttackedEvent()
        {
            if (OnCanRangedAttacked != null)
            {
                OnCanRangedAttacked(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
