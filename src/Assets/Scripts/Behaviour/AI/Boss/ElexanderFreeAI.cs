/*
 * Runs a boss's behaviour as a per-frame state machine over Idle, Wander, Attack, Homing, Dead and
 * Respawn, driven by the distance to the player. Update dispatches on State. The action methods
 * move the boss through RichPathFindingAi and switch chasing and shooting on or off through the
 * CanRun flags of services from the character's locator. Close-range attacks choose between ranged
 * fire and a timed grid of light pillars from GenerateGloryCortoutine, which also plays during
 * wandering. The player transform cached in Awake is needed by every state that measures distance.
 */
using System;
using System.Collections;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using Assets.Scripts.Controller.Animation.Boss;
using Brivenex.AC.Controller.Magic;
using Brivenex.AC.Behaviour.AI.PathFinding;
using Brivenex.AC;
using Brivenex.AC.Helper;

namespace Assets.Scripts.Behaviour.AI.Boss
{
    public class ElexanderFreeAI : MonoBehaviour
    {

        private float _mAttackCooldown;
        private float _mRespawnTimer;
        /// <summary>
        /// Spawn point recorded in Awake; Homing walks back to it and Respawn teleports to it.
        /// </summary>
        private Vector3 _mHomePosition;
        private PlayerController _playerController;
        private Transform _mTargetTransform;
        private Brivenex.AC.Interface.ICharBasicController _iCharBasicController;
        private RichPathFindingAi _richPathFindingAi;
        private EnemyDamageBehaviour _enemyDamageBehaviour;
        private IRangeCombatService _rangeCombatService;
        private IMoveService _moveService;
        private ElexanderAnimController _elexanderAnimController;

        public float MoveSpeed = 4.0f;
        public float RotateSpeed = 10.0f;
        public float AttackSpeed = 1.0f;
        public float AttackRange = 2.0f;
        public float SightRange = 10.0f;
        public float RespawnTime = 10.0f;
        public ElexanderState State = ElexanderState.Idle;
        public int Row = 5;
        public int Line = 6;
        /// <summary>
        /// 光柱预设件
        /// </summary>
        public GameObject GloryPrefab;
        /// <summary>
        /// Seconds left in the current wander; Idle resets it to 5 and Wander counts it down.
        /// </summary>
        private float _totalWanderTime = 4;
        private int WanderLength = 6;
        private IEnumerator _generateGloryCortoutine;
        private float _idleTime;
        private bool _isDiscover;
        /// <summary>
        /// How many times Idle has chosen to wander; after two, Idle chases instead.
        /// </summary>
        private int _countWander;
        /// <summary>
        /// True while the pillar attack is running; it blocks new attack rolls in AttackAction.
        /// </summary>
        private bool _isCanPlayLight;
        /// <summary>
        /// Makes Wander start its coroutine only once per wander period.
        /// </summary>
        private bool _isFirst;
        /// <summary>
        /// Alternates the pillar layout between the forward and the reverse grid.
        /// </summary>
        private bool isReverse;

        void Awake()
        {
            // The player's transform becomes the target of every distance check.
            _playerController = FindObjectOfType<PlayerController>();
            if (_playerController)
            {
                _mTargetTransform = _playerController.transform;
            }
            else
                Debug.Log("Player is null.");
            _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            _mHomePosition = transform.position;
            _elexanderAnimController = GetComponentInChildren<ElexanderAnimController>();
        }

        void Start()
        {
            _iCharBasicController = gameObject.GetInterface();
            _richPathFindingAi = GetComponent<RichPathFindingAi>();
            _rangeCombatService = _iCharBasicController.ServiceLocator.GetInstance<IRangeCombatService>();
            // Shooting starts off; only Attack or Wander turns it on, and only within AttackRange.
            if (_rangeCombatService != null)
                _rangeCombatService.CanRun = false;
            _moveService = _iCharBasicController.ServiceLocator.GetInstance<IMoveService>();
        }
        void Update()
        {
            _mAttackCooldown -= Time.deltaTime;
            if (_mAttackCooldown <= 0f)
            {
                _mAttackCooldown = 0.0f;
            }

            switch (State)
            {
                case ElexanderState.Respawn:
                    RespawnAction();
                    break;
                case ElexanderState.Idle:
                    IdleAction();
                    break;
                case ElexanderState.Attack:
                    AttackAction();
                    break;
                case ElexanderState.RunAway:
                    RunAwayAction();
                    break;
                case ElexanderState.Wander:
                    WanderAction();
                    break;
                case ElexanderState.Dead:
                    DeadAction();
                    break;
                case ElexanderState.Homing:
                    HomingAction();
                    break;
                default:

                    break;
            }
        }
        /// <summary>
        /// 重生行为
        /// </summary>
        private void RespawnAction()
        {
            // Restores position and full health, and zeroes the timer so the next death sends
            // OnDead again.
            transform.position = _mHomePosition;
            _enemyDamageBehaviour.CurrentHealth = _enemyDamageBehaviour.MaxHealth;
            _mRespawnTimer = 0;
            State = ElexanderState.Idle;
        }
        /// <summary>
        /// 待机行为
        /// </summary>
        private void IdleAction()
        {
            var distance = Vector3.Distance(transform.position, _mTargetTransform.position);
            // Within attack range the boss attacks at once, and _isDiscover then skips the idle
            // timing below.
            if (distance <= AttackRange)
            {
                State = ElexanderState.Attack;
                _isDiscover = true;
            }
            if (!_isDiscover)
            {
                _idleTime += Time.deltaTime;
                // After more than 2 seconds undisturbed, the first two times (counter 0 and 1) it
                // wanders for 5 seconds; after that it paths toward the player each frame and
                // attacks once within SightRange, resetting the counter.
                if (_idleTime > 2.0f)
                {
                    if (_countWander < 2)
                    {
                        _totalWanderTime = 5;
                        State = ElexanderState.Wander;
                        _isDiscover = false;
                        _countWander++;
                    }
                    else
                    {
                        RunToTagetPosition(_mTargetTransform.position);
                        if (distance <= SightRange)
                        {
                            _countWander = 0;
                            _isDiscover = false;
                            State = ElexanderState.Attack;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 等待播放攻击动画的协成
        /// </summary>
        /// <returns></returns>
        private IEnumerator WaitForPlayHolyLightCortoutine()
        {
            // Freeze movement and shooting for the pillar attack; nothing here re-enables them,
            // AttackAction does once the player leaves attack range.
            _moveService.CanRun = false;
            _rangeCombatService.CanRun = false;
            _elexanderAnimController.PlayAttack();
            _generateGloryCortoutine = GenerateGloryCortoutine();
            StartCoroutine(_generateGloryCortoutine);
            yield return new WaitForSeconds(1.5f);
            // Cleared after 1.5 seconds so AttackAction can roll again.
            _isCanPlayLight = false;
        }
        /// <summary>
        /// 随机播放远程攻击或者是范围攻击
        /// </summary>
        private void RandomAttackByProbability()
        {
            // Range(0, 101) on ints returns 0 to 100, so 81 of the 101 values pick ranged fire and
            // 20 try the pillar attack. AttackAction calls this every frame in range, so the roll
            // repeats each frame until a pillar attack starts.
            int temp = UnityEngine.Random.Range(0, 101);
            if (temp <= 80)
            {
                _moveService.CanRun = false;
                _rangeCombatService.CanRun = true;
            }
            else if (!_isCanPlayLight)
            {
                _isCanPlayLight = true;
                StartCoroutine(WaitForPlayHolyLightCortoutine());
            }
        }

        /// <summary>
        /// 攻击行为
        /// </summary>
        private void AttackAction()
        {
            // Three bands, e.g. with AttackRange 2 and SightRange 10: distance 1.5 attacks, 6
            // chases with shooting off, and 12 switches to Homing.
            var distance = Vector3.Distance(transform.position, _mTargetTransform.position);
            if (distance <= AttackRange)
            {
                if (!_isCanPlayLight)
                {

                    RandomAttackByProbability();
                }

            }
            else if (distance < SightRange)
            {
                _rangeCombatService.CanRun = false;

                _moveService.CanRun = true;
                RunToTagetPosition(_mTargetTransform.position);
            }
            else
            {
                _moveService.CanRun = true;
                _rangeCombatService.CanRun = false;
                State = ElexanderState.Homing;
            }
        }
        /// <summary>
        /// 逃跑行为
        /// </summary>
        private void RunAwayAction()
        {
        }
        /// <summary>
        /// 游荡的协成
        /// </summary>
        /// <returns></returns>
        IEnumerator WanderCortoutine()
        {

            // Walk, wait 1.5 s, play the attack animation with a pillar grid, walk, wait 1.5 s,
            // walk: about 3 seconds of waits, inside the 5-second period Idle sets.
            RandomWalkToPositio(WanderLength);
            yield return new WaitForSeconds(1.5f);
            _elexanderAnimController.PlayAttack();
            _generateGloryCortoutine = GenerateGloryCortoutine();
            StartCoroutine(_generateGloryCortoutine);
            RandomWalkToPositio(WanderLength);
            yield return new WaitForSeconds(1.5f);
            RandomWalkToPositio(WanderLength);
        }
        /// <summary>
        /// 随机游荡行为
        /// </summary>
        private void WanderAction()
        {
            // Counts the wander period down and starts the coroutine on its first frame only.
            if (_totalWanderTime > 0)
            {
                _totalWanderTime -= Time.deltaTime;
                if (!_isFirst)
                {
                    StartCoroutine(WanderCortoutine());
                    _isFirst = true;
                }
            }
            else
            {
                // Once the period is over, reset _isFirst for the next wander, then apply Attack's
                // distance bands while staying in Wander except for the switch to Homing; up close
                // only ranged fire is enabled, with no pillars.
                _isFirst = false;
                var distance = Vector3.Distance(transform.position, _mTargetTransform.position);
                if (distance <= AttackRange)
                {
                    _moveService.CanRun = false;
                    _rangeCombatService.CanRun = true;
                }
                else if (distance < SightRange)
                {
                    _rangeCombatService.CanRun = false;

                    _moveService.CanRun = true;
                    RunToTagetPosition(_mTargetTransform.position);

                }
                else
                {
                    _rangeCombatService.CanRun = false;
                    State = ElexanderState.Homing;
                }
            }

        }
        /// <summary>
        /// 死亡行为
        /// </summary>
        private void DeadAction()
        {
            // The timer is 0 only on the first dead frame (and after Respawn), so OnDead is sent
            // once per death; SendMessage with default options reports an error if no component
            // handles it.
            if (_mRespawnTimer == 0)
                SendMessage("OnDead");

            _mRespawnTimer += Time.deltaTime;

            // With RespawnTime 10 the boss respawns on the first frame after more than 10 seconds
            // dead.
            if (_mRespawnTimer > RespawnTime)
            {
                State = ElexanderState.Respawn;
            }
        }
        /// <summary>
        /// 回归家的行为
        /// </summary>
        private void HomingAction()
        {
            var distance = Vector3.Distance(_mHomePosition, transform.position);
            // More than 1 unit from home: request a path home and hand over to Wander. When the
            // wander timer has already run out, Wander sends the boss back here while the player
            // stays out of sight, so the two states alternate and re-issue the home path until it
            // is within 1 unit and becomes Idle.
            if (distance > 1.0f)
            {
                _moveService.CanRun = true;
                RunToTagetPosition(_mHomePosition);
                State = ElexanderState.Wander;
            }
            else
            {
                _isDiscover = false;
                // Clearing _isDiscover lets Idle's timing logic run again.
                State = ElexanderState.Idle;
            }
        }
        /// <summary>
        /// 追踪移动
        /// </summary>
        /// <param name="position"></param>
        void RunToTagetPosition(Vector3 position)
        {
            _richPathFindingAi.GoToPosition(position);
        }
        /// <summary>
        /// 随机游荡
        /// </summary>
        /// <param name="walkLength"></param>
        void RandomWalkToPositio(int walkLength)
        {
            // Delegates a random walk of walkLength to the path finder, passing -1 through as its
            // second argument.
            _richPathFindingAi.GoRandom(walkLength, -1);
        }
        /// <summary>
        /// 逃离移动
        /// </summary>
        /// <param name="position"></param>
        /// <param name="walkLength"></param>
        /// <param name="angle"></param>
        void FleeWalkToPositio(Vector3 position, int walkLength, float angle)
        {
            _richPathFindingAi.GoFlee(position, walkLength, angle);
        }
        /// <summary>
        /// 前后左右生成的圣光
        /// </summary>
        void RandomGenerateHolyLigh()
        {
            int switchPosition = UnityEngine.Random.Range(0, 4);
            var dir = DirectionType.Down;
            switch (switchPosition)
            {
                case 0:
                    dir = DirectionType.Down;
                    break;
                case 1:
                    dir = DirectionType.Up;
                    break;
                case 2:
                    dir = DirectionType.Left;
                    break;
                case 3:
                    dir = DirectionType.Right;
                    break;
            }
            AsyLoad.Instance.AddObj("Prefabs/Boss/Elexander/ElexHolyLightMagic", true, true).OnLoadCompeleted+= (s, t) =>
            {
                var prefab =
                    Instantiate(Resources.Load("Prefabs/Boss/Elexander/ElexHolyLightMagic"),
                        ((_iCharBasicController as CharBasicController).gameObject.transform).position + ConverterHelper.DirToVector3(dir)* 5f,
                        Quaternion.identity) as GameObject;
                MagicController magicController = prefab.GetComponent<MagicController>();
                if (magicController != null)
                {
                    magicController.Attack = 7;
                    magicController.Duration = 5f;
                    magicController.Range = 7f;
                    magicController.Speed = 0;
                    magicController.tag = "Player";
                }
                prefab.tag = "Boss";
            };
           
        }
        /// <summary>
        /// 生成光柱
        /// </summary>
        private IEnumerator GenerateGloryCortoutine()
        {
            if (!isReverse)
            {
                for (int i = 0; i < Row; i++)
                {
                    for (int j = 0; j < Line; j++)
                    {
                        yield return new WaitForSeconds(0.15f);
                        var instance = Instantiate(GloryPrefab,
                                new Vector3((i) * 5 - 15, j * UnityEngine.Random.Range(4, 6) - 8, 0),
                                Quaternion.identity) as GameObject;
                        // Each pillar removes itself 2.5 s after spawning.
                        Destroy(instance, 2.5f);
                    }
                }
                // The flag flips only after the whole grid has spawned, so the next run uses the
                // other layout.
                isReverse = true;
            }
            else
            {
                // The reverse grid walks from the last column back: x = 4.5i - 18 for i from Row
                // down to 1, so with Row 5 x runs from 4.5 to -13.5, and y = j*k - 12.
                for (int i = Row; i > 0; i--)
                {
                    for (int j = Line; j > 0; j--)
                    {
                        yield return new WaitForSeconds(0.15f);
                        var instance = Instantiate(GloryPrefab,
                                new Vector3(i * 4.5f - 18, j * UnityEngine.Random.Range(4, 6) - 12, 0),
                                Quaternion.identity) as GameObject;
                        Destroy(instance, 2.5f);
                    }
                }
                isReverse = false;
            }

            StopCoroutine(_generateGloryCortoutine);
        }
    }
}
