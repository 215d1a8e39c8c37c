/*
 * Drives a boss enemy through a per-frame state machine: Update counts down an attack cooldown and
 * then runs the one action method selected by State. Idle waits, sends the boss wandering up to
 * two times and then chases the player. Attack, Wander and Homing compare the distance to the
 * player with AttackRange and SightRange to switch the move and range-combat services on or off
 * and to give path-finding orders. Dead raises OnDead once and counts up to RespawnTime, after
 * which Respawn restores the start position and full health. The actions depend on the player
 * transform, pathfinder and services fetched in Awake and Start.
 */
using Brivenex.AC.Behaviour.AI.PathFinding;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using System.Collections;
using UnityEngine;
using Brivenex.AC;
using Assets.Scripts.Controller.Animation.Boss;

namespace Assets.Scripts.Behaviour.AI.Boss
{
    /// <summary>
    /// 神父瑞德拉克塞
    /// </summary>
    internal class FatherRednaxelaFreeAI : MonoBehaviour 
    {
        public float MoveSpeed = 4.0f;                            //远程攻击时最大移动速度
        public float RotateSpeed = 10;                           //旋转速度   
        public float AttackSpeed = 1;                            //射击频率
        public float AttackRange = 2.0f;                            //攻击范围
        public float SightRange = 10.0f;                            //视野
        public float RespawnTime = 10.0f;    //玩家击杀该AI后，此AI多久后再重生
        /// <summary>
        /// Public, so it can be changed from outside this class; Update reads it every frame to
        /// choose which action runs.
        /// </summary>
        public FatherRednaxela State = FatherRednaxela.Idle;
        /// <summary>
        /// Starts at 4, but IdleAction sets it to 5 before each wander; WanderAction counts it down
        /// to decide when the wander ends.
        /// </summary>
        private float _totalWanderTime = 4;                        //徘徊时间
        private float _mAttackCooldown;
        private float _mRespawnTimer;
        private Vector3 _mHomePosition;
        private PlayerController _playerController = null;
        private Transform _mTargetTransform = null;          //搜索追踪玩家
        private ICharBasicController _iCharBasicController;
        private RichPathFindingAi _richPathFindingAi;      //寻路
        private EnemyDamageBehaviour _enemyDamageBehaviour;
        private IRangeCombatService _rangeCombatService;
        private IMoveService _moveService;             //能移动的前提
        /// <summary>
        /// Passed to GoRandom as the length of each random walk.
        /// </summary>
        private int WanderLength = 6;    //徘徊幅度
        private Father_RednaxelaAnimController _father_RednaxelaAnimController;
        private float _idleTime;
        /// <summary>
        /// Set once the player comes within AttackRange; while it is true, IdleAction skips its
        /// idle and wander countdown.
        /// </summary>
        private bool _isDiscover;
        /// <summary>
        /// Counts wanders started from Idle; after two, Idle chases the player instead and the
        /// count resets once the player is within SightRange.
        /// </summary>
        private int _countWander;
        /// <summary>
        /// Set while the holy-light coroutine runs, so the coroutine cannot start again until its
        /// 1.5 second wait ends.
        /// </summary>
        private bool _isCanPlayLight;
        /// <summary>
        /// Set when WanderAction starts the wander coroutine, so that only one coroutine starts per
        /// wander; it is cleared when the wander time runs out.
        /// </summary>
        private bool _isFirst;
        /// <summary>
        /// 开启游戏AI
        /// </summary>
        private void Awake()
        {
            // The player transform found here is read by every distance check; if no player
            // exists, only a log entry is written.
            _playerController = FindObjectOfType<PlayerController>();
            if (_playerController)
            {
                _mTargetTransform = _playerController.transform;
            }
            else
            {
                Debug.Log("Player is null.");
            }
            _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            // The spawn point is recorded before the boss moves, so Respawn and Homing can return
            // to it.
            _mHomePosition = transform.position;
            _father_RednaxelaAnimController = GetComponentInChildren<Father_RednaxelaAnimController>();
        }

        private void Start()
        {
            // The services come from the character's service locator, and range combat starts
            // switched off so the boss does not attack before it reaches the Attack state.
            _iCharBasicController = gameObject.GetInterface();
            _richPathFindingAi = GetComponent<RichPathFindingAi>();
            _rangeCombatService = _iCharBasicController.ServiceLocator.GetInstance<IRangeCombatService>();
            if (_rangeCombatService != null)
            {
                _rangeCombatService.CanRun = false;
            }
            _moveService = _iCharBasicController.ServiceLocator.GetInstance<IMoveService>();
        }

        private void Update()
        {
            // Clamped at zero so the cooldown never goes negative, however long it goes without
            // being reset.
            _mAttackCooldown -= Time.deltaTime;
            if (_mAttackCooldown <= 0)
            {
                _mAttackCooldown = 0;
            }
            switch (State)
            {
                case FatherRednaxela.Respawn:
                    RespawnAction();
                    break;
                case FatherRednaxela.Idle:
                    IdleAction();
                    break;
                case FatherRednaxela.Attack:
                    AttackAction();
                    break;
                case FatherRednaxela.RunAway:
                    RunAwayAction();
                    break;
                case FatherRednaxela.Wander:
                    WanderAction();
                    break;
                case FatherRednaxela.Dead:
                    DeadAction();
                    break;
                case FatherRednaxela.Homing:
                    HomingAction();
                    break;
                default:
                    break;
            }
        }

        private void RespawnAction() //复活
        {
            // Position, health and the respawn timer are reset together; the timer must return to
            // 0 so the next death raises OnDead again.
            transform.position = _mHomePosition;
            _enemyDamageBehaviour.CurrentHealth = _enemyDamageBehaviour.MaxHealth;
            _mRespawnTimer = 0;
            State = FatherRednaxela.Idle;
        }

        private void IdleAction()
        {
            float distance = Vector3.Distance(transform.position, _mTargetTransform.position);

            // This check runs before the idle logic, so a player within AttackRange moves the boss
            // straight to Attack in the same frame.
            if (distance <= AttackRange)
            {
                State = FatherRednaxela.Attack;
                _isDiscover = true;
            }

            if (!_isDiscover)
            {
                //闲置
                _idleTime += Time.deltaTime;
                // _idleTime is not reset in this method, so after it first passes 2 seconds, each
                // later Idle frame takes this branch immediately.
                if (_idleTime > 2)
                {
                    if (_countWander < 2)
                    {
                        _totalWanderTime = 5;
                        State = FatherRednaxela.Wander;
                        _isDiscover = false;
                        _countWander++;
                    }
                    else
                    {
                        // After two wanders the boss paths toward the player, but it only switches
                        // to Attack once the distance is within SightRange, for example 9 against
                        // the default 10.
                        RunToTagetPosition(_mTargetTransform.position);
                        if (distance <= SightRange)
                        {
                            _countWander = 0;
                            _isDiscover = false;
                            State = FatherRednaxela.Attack;
                        }
                    }
                }
            }
        }

        IEnumerator WaitForPlayHolyLightCortoutine()
        {
            // Movement and range combat are both switched off while the attack animation plays,
            // and _isCanPlayLight is released 1.5 seconds later.
            _moveService.CanRun = false;
            _rangeCombatService.CanRun = false;
            _father_RednaxelaAnimController.PlayAttack();
            yield return new WaitForSeconds(1.5f);
            _isCanPlayLight = false;
        }

        void RandomAttackByProbability()
        {
            // The integer range excludes 101, so value runs from 0 to 100: 81 of the 101 outcomes,
            // about 80%, choose a ranged attack.
            int value = Random.Range(0, 101);
            if (value <= 80)
            {
                _moveService.CanRun = false;
                _rangeCombatService.CanRun = true;
            }
            else if (!_isCanPlayLight && value > 80)
            {
                _isCanPlayLight = true;
                StartCoroutine(WaitForPlayHolyLightCortoutine());
            }

        }

        private void AttackAction()
        {
            float distance = Vector3.Distance(transform.position, _mTargetTransform.position);

            //敌人在攻击范围内则攻击
            if (distance <= AttackRange)			//攻击阀值判断
            {
                _rangeCombatService.CanRun = true;
            }
            else if (distance < SightRange)
            {
                _rangeCombatService.CanRun = false;    
                _moveService.CanRun = true;
                RunToTagetPosition(_mTargetTransform.position);//开始移动
            }
            else
            {
                _moveService.CanRun = true;
                _rangeCombatService.CanRun = false;
                _isDiscover = false;
                State = FatherRednaxela.Homing;
            }
        }

        private void RunAwayAction()
        {

        }

        IEnumerator WanderCortoutine()       //按顺序随机游走
        {
            // Each random walk order is followed by a 1.5 second wait, so the three orders are
            // spread over about 3 seconds of the 5-second wander.
            RandomWalkToPositio(WanderLength);
            yield return new WaitForSeconds(1.5f);
            _father_RednaxelaAnimController.PlayAttack();
            RandomWalkToPositio(WanderLength);
            yield return new WaitForSeconds(1.5f);
            RandomWalkToPositio(WanderLength);
        }

        private void WanderAction()
        {
            if (_totalWanderTime > 0)
            {
                //随机游走
                _totalWanderTime -= Time.deltaTime;
                // Without this flag, a new wander coroutine would start on every frame of the
                // wander time.
                if (!_isFirst)
                {
                    StartCoroutine(WanderCortoutine());
                    _isFirst = true;
                }
            }
            else
            {
                // Once the time has run out the state stays Wander, so this distance check repeats
                // each frame until the player leaves SightRange and Homing takes over.
                _isFirst = false;
                float distanceWander = Vector3.Distance(transform.position, _mTargetTransform.position); //每次动作后判断敌我距离是否做出调整                                
                //敌人在攻击范围内则停下攻击
                if (distanceWander <= AttackRange)
                {
                    //停止移动
                    _moveService.CanRun = false;
                    _rangeCombatService.CanRun = true;
                }
                else if (distanceWander < SightRange)
                {
                    _rangeCombatService.CanRun = false;
                    _moveService.CanRun = true;
                    RunToTagetPosition(_mTargetTransform.position);//开始移动
                }
                else
                {
                    _rangeCombatService.CanRun = false;
                    State = FatherRednaxela.Homing;
                }
               
            }
        }

        /// <summary>
        /// 角色死亡状态
        /// </summary>
        private void DeadAction()
        {
            // The timer is exactly 0 only on the first Dead frame after a respawn, so OnDead is
            // sent once per death; RequireReceiver makes Unity report an error if no component
            // handles it.
            if (_mRespawnTimer == 0)
            {
                SendMessage("OnDead", SendMessageOptions.RequireReceiver);
            }
            _mRespawnTimer += Time.deltaTime;
            // With the default RespawnTime of 10, the boss stays dead for just over 10 seconds of
            // frames before Respawn runs.
            if (_mRespawnTimer > RespawnTime)
            {
                State = FatherRednaxela.Respawn;
            }
        }

        private void HomingAction()
        {
            //当前位置与出生点的距离
            float distance = Vector3.Distance(_mHomePosition, transform.position);

            //如果超出一定距离，返回出生点
            if (distance > 1)
            {
                _moveService.CanRun = true;
                RunToTagetPosition(_mHomePosition);
                State = FatherRednaxela.Wander;
            }
            else
            {
                State = FatherRednaxela.Idle;
            }

        }
        #region  AIService
        /// <summary>
        /// 巡逻，战斗主要控制方向
        /// </summary>
        private void RunToTagetPosition(Vector3 position)
        {
            _richPathFindingAi.GoToPosition(position);
        }

        /// <summary>
        /// 随机徘徊
        /// </summary>
        /// <param name="walkLength"></param>
        private void RandomWalkToPositio(int walkLength)
        {
            _richPathFindingAi.GoRandom(walkLength, -1);
        }

        /// <summary>
        /// 逃跑
        /// </summary>
        /// <param name="position"></param>
        /// <param name="walkLength"></param>
        /// <param name="angle"></param>
        private void FleeWalkToPositio(Vector3 position, int walkLength, float angle)
        {
            _richPathFindingAi.GoFlee(position, walkLength, angle);
        }
        #endregion
    }
}
