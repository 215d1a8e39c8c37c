/*
 * Drives a stationary enemy that turns between four headings on a timer. When a combat target lies
 * in front of it inside a narrow band, it fires a brimstone particle attack with a hit collider.
 * Two coroutines share the _isBusy flag: TurnAttackCortoutine turns only while the flag is clear,
 * and IsHasTargetCoroutine sets it when an attack starts. OnAttacked is raised once aiming is
 * done. The burst plays only after OnGenerateBirmFireedEvent is called from outside, and its
 * coroutine clears _isBusy when the 1.8-second damage window ends.
 */
using Brivenex.AC.Behaviour.AI;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Service.AI;
using System;
using System.Collections;
using UnityEngine;
namespace Brivenex.AC.Behaviour.Enemy
{
    /// <summary>
    /// 野蛮人行为.
    /// </summary>
    public class EnemyHunkBehaviour : MonoBehaviour
    {
        public event EventHandler OnTurnHeaded;
        public event EventHandler OnAttacked;
        public event EventHandler OnGenerateBirmFireed;

        /// <summary>
        /// Heading before the last random turn; set only by GetRandomDir.
        /// </summary>
        public DirectionType? LastDir
        {
            get
            {
                return _lastDir;
            }

            set
            {
                _lastDir = value;
            }
        }

        /// <summary>
        /// Heading after the last random turn, seeded from the controller in Start; target-facing
        /// turns in IsHasTargetCoroutine do not update it.
        /// </summary>
        public DirectionType? CurDir
        {
            get
            {
                return _curDir;
            }

            set
            {
                _curDir = value;
            }
        }

        /// <summary>
        /// Sorting layers for the particles: Effect for Down, Left and Right, and OverLay for Up.
        /// </summary>
        private const string _partUpSortName = "Effect";
        private const string _partDownSortName = "OverLay";

        public GameObject BrimstonePrefab;

        /// <summary>
        /// 转向时间.
        /// </summary>
        public float TurnTime = 2f;

        /// <summary>
        /// 找目标的偏移量.
        /// </summary>
        public float FindOffsetTarget = 0.2f;

        private CharBasicController _charBasicController;
        private CombatTargetFindingAi _combatTargetFindingAi;
        private GameObject _curBrimstonePrefab;
        private ParticleSystem _curPartSystem;
        private ParticleSystem[] _particleSystemSet;
        private DirectionType? _lastDir;
        private DirectionType? _curDir;
        /// <summary>
        /// One flag per heading, used by GetRandomDir so the rand 0 branch cannot be taken twice in
        /// a row from the same heading.
        /// </summary>
        private bool _isFirstUp;
        private bool _isFirstDown;
        private bool _isFirstLeft;
        private bool _isFirstRight;
        /// <summary>
        /// True from the start of an attack until WaitForPalyCortoutine ends; it blocks random
        /// turns and new target checks.
        /// </summary>
        private bool _isBusy;
        /// <summary>
        /// Kept so the play coroutine can stop itself by reference.
        /// </summary>
        private IEnumerator _waitForPalyCortoutine;
        private bool _isAttacking;
        private SkeletonAnimation _skeleton;
        private CloseHurtBehaviour _closeHurtBehaviour;
        private Collider _collider;

        /// <summary>
        /// Not set anywhere in this class; while it is true, TurnAttackCortoutine does not turn.
        /// </summary>
        public bool IsAttacking
        {
            get
            {
                return _isAttacking;
            }

            set
            {
                _isAttacking = value;
            }
        }

        private void Start()
        {
            _charBasicController = GetComponent<CharBasicController>();
            // Shares one CombatTargetFindingAi through the controller's service locator and
            // registers it only when absent.
            if (!_charBasicController.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                _charBasicController.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = _charBasicController.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            _curDir = _charBasicController.CurrentDir;
            StartCoroutine(TurnAttackCortoutine());
            StartCoroutine(IsHasTargetCoroutine());

            // _curPartSystem exists only after the first attack has created the brimstone, so an
            // event raised before that does nothing.
            OnGenerateBirmFireed += (s, t) =>
            {
                if (_curPartSystem != null)
                {
                    _waitForPalyCortoutine = WaitForPalyCortoutine();
                    StartCoroutine(_waitForPalyCortoutine);
                }
            };
        }

        /// <summary>
        /// 转向攻击协程.
        /// </summary>
        private IEnumerator TurnAttackCortoutine()
        {
            while (enabled)
            {
                if (IsAttacking)
                {
                    // An int yield is a one-frame wait, so this checks IsAttacking every frame.
                    yield return 1;
                }
                else
                {
                    // The wait comes before the busy check, so an attack started during the wait
                    // cancels that turn.
                    yield return StartCoroutine(UtilHelper.WaitForSeconds(TurnTime));
                    if (!_isBusy)
                    {
                        GetRandomDir();
                        OnTurnHeadedEvent();
                    }
                }
            }
        }

        /// <summary>
        /// 是否有目标.
        /// </summary>
        private IEnumerator IsHasTargetCoroutine()
        {
            while (enabled)
            {
                // While an attack runs, target checks pause one frame at a time.
                if (_isBusy)
                {
                    yield return 4;
                    continue;
                }

                yield return 1;
                // Goes on only if the target is ahead and off the axis by at most
                // FindOffsetTarget. Facing Down at (0,0) with the default 0.2, a target at
                // (0.1,-3) passes, while one at (0.5,-3) or (0,2) skips to the next frame.
                switch (_charBasicController.CurrentDir)
                {
                    case DirectionType.Down:
                        if (_combatTargetFindingAi.TargetPosition.y > transform.position.y
                            || Mathf.Abs(_combatTargetFindingAi.TargetPosition.x - transform.position.x) > FindOffsetTarget)
                        {
                            yield return 4;
                            continue;
                        }
                        break;
                    case DirectionType.Left:
                        if (_combatTargetFindingAi.TargetPosition.x > transform.position.x
                            || Mathf.Abs(_combatTargetFindingAi.TargetPosition.y - transform.position.y) > FindOffsetTarget)
                        {
                            yield return 4;
                            continue;
                        }
                        break;
                    case DirectionType.Right:
                        if (_combatTargetFindingAi.TargetPosition.x < transform.position.x
                            || Mathf.Abs(_combatTargetFindingAi.TargetPosition.y - transform.position.y) > FindOffsetTarget)
                        {
                            yield return 4;
                            continue;
                        }
                        break;
                    case DirectionType.Up:
                        if (_combatTargetFindingAi.TargetPosition.y < transform.position.y
                            || Mathf.Abs(_combatTargetFindingAi.TargetPosition.x - transform.position.x) > FindOffsetTarget)
                        {
                            yield return 4;
                            continue;
                        }
                        break;
                    default:
                        break;
                }

                // Snaps the facing to the direction given by the negated TargetDir before the
                // effect is aimed.
                _charBasicController.SetDir(ConverterHelper.Vector3ToDir(-_combatTargetFindingAi.TargetDir));
                // The brimstone is created once, parented to the enemy and reused by later
                // attacks; its hurt collider and damage start switched off.
                if (BrimstonePrefab && _curBrimstonePrefab == null)
                {
                    _curBrimstonePrefab = Instantiate(BrimstonePrefab, transform.position, Quaternion.identity) as GameObject;
                    _curBrimstonePrefab.transform.SetParent(transform);
                    _curPartSystem = _curBrimstonePrefab.GetComponent<ParticleSystem>();
                    _particleSystemSet = _curBrimstonePrefab.GetComponentsInChildren<ParticleSystem>();
                    _closeHurtBehaviour = _curPartSystem.GetComponentInChildren<CloseHurtBehaviour>();
                    _collider = _closeHurtBehaviour.GetComponent<BoxCollider>();
                    _closeHurtBehaviour.CanCloseDamage = false;
                    _collider.enabled = false;
                }

                // For a direction vector (x, y), the effect is rotated by -90·y about X and 90·x
                // about Y.
                var euler = ConverterHelper.DirToVector3(_charBasicController.CurrentDir) * 90;
                _curPartSystem.transform.rotation = Quaternion.Euler(new Vector3(-euler.y, euler.x, 0));
                // Reset to the origin so an unmatched direction keeps a zero offset. Each listed
                // direction then sets its own offsets for the particles and the hurt collider.
                _curPartSystem.transform.localPosition = new Vector3(0f, 0f, 0f);
                string sortName = _partUpSortName;
                int sortOrder = 0;
                switch (_charBasicController.CurrentDir)
                {
                    case DirectionType.Down:
                        sortName = _partUpSortName;
                        _curPartSystem.transform.localPosition = new Vector3(-0.07f, 0.87f, -0.5f);
                        _collider.transform.localPosition = new Vector3(0, 1, -0.1f);
                        break;
                    case DirectionType.Left:
                        sortName = _partUpSortName;
                        _curPartSystem.transform.localPosition = new Vector3(-0.85f, 1, -0.5f);
                        _collider.transform.localPosition = new Vector3(-1.2f, 0.3f, -0.1f);
                        break;
                    case DirectionType.Right:
                        sortName = _partUpSortName;
                        _curPartSystem.transform.localPosition = new Vector3(0.85f, 1, -0.5f);
                        _collider.transform.localPosition = new Vector3(1.2f, 0.3f, -0.1f);
                        break;
                    case DirectionType.Up:
                        sortName = _partDownSortName;
                        // For Up, the particles draw one sorting order below the skeleton's
                        // renderer; the other directions keep order 0.
                        sortOrder = _skeleton.GetComponent<Renderer>().sortingOrder - 1;
                        _curPartSystem.transform.localPosition = new Vector3(0.07f, 1, -0.5f);
                        _collider.transform.localPosition = new Vector3(0, 1.2f, -0.1f);
                        break;
                    default:
                        break;
                }

                // Applied to every particle system in the prefab, including the root.
                foreach (var item in _particleSystemSet)
                {
                    item.GetComponent<Renderer>().sortingLayerName = sortName;
                    item.GetComponent<Renderer>().sortingOrder = sortOrder;
                }
                _isBusy = true;
                // Shoot always returns true, so this raises OnAttacked once without waiting.
                while (!Shoot())
                {
                    yield return null;
                }

                // After this cooldown the loop returns to the busy check. It waits there until
                // WaitForPalyCortoutine clears the flag.
                yield return StartCoroutine(UtilHelper.WaitForSeconds(2.5f));
            }
        }

        /// <summary>
        /// 能否发射，发射.
        /// </summary>
        private bool Shoot()
        {
            OnAttackedEvent();
            return true;
        }

        /// <summary>
        /// 等得播放.
        /// </summary>
        private IEnumerator WaitForPalyCortoutine()
        {
            // Waits one frame before playing, then keeps damage and the collider on for 1.8
            // seconds.
            yield return null;
            _curPartSystem.Play();
            _collider.enabled = true;
            _closeHurtBehaviour.CanCloseDamage = true;
            yield return StartCoroutine(UtilHelper.WaitForSeconds(1.8f));
            _closeHurtBehaviour.CanCloseDamage = false;
            _collider.enabled = false;
            _curPartSystem.Stop();
            // Clearing the flag here lets both coroutines resume turning and target checks.
            _isBusy = false;
            StopCoroutine(_waitForPalyCortoutine);
        }

        /// <summary>
        /// 获得随机方向.
        /// </summary>
        private void GetRandomDir()
        {
            // Integer Range excludes the max, so rand is 0 or 1.
            int rand = UnityEngine.Random.Range(0, 2);
            switch (_charBasicController.CurrentDir)
            {
                // Turns are always perpendicular. From Down, rand 0 gives Left and sets the flag.
                // The next turn from Down then goes Right whatever rand is and clears the flag, so
                // Left is never picked twice running from Down. The other headings follow the same
                // scheme.
                case DirectionType.Down:
                    if (rand == 0 && !_isFirstDown)
                    {
                        _charBasicController.SetDir(DirectionType.Left);
                        _curDir = DirectionType.Left;
                        _isFirstDown = true;
                    }
                    else
                    {
                        _charBasicController.SetDir(DirectionType.Right);
                        _curDir = DirectionType.Right;
                        _isFirstDown = false;
                    }
                    _lastDir = DirectionType.Down;
                    break;
                case DirectionType.Left:
                    if (rand == 0 && !_isFirstLeft)
                    {
                        _charBasicController.SetDir(DirectionType.Up);
                        _curDir = DirectionType.Up;
                        _isFirstLeft = true;
                    }
                    else
                    {
                        _charBasicController.SetDir(DirectionType.Down);
                        _curDir = DirectionType.Down;
                        _isFirstLeft = false;
                    }
                    _lastDir = DirectionType.Left;
                    break;
                case DirectionType.Right:
                    if (rand == 0 && !_isFirstRight)
                    {
                        _charBasicController.SetDir(DirectionType.Up);
                        _curDir = DirectionType.Up;
                        _isFirstRight = true;
                    }
                    else
                    {
                        _charBasicController.SetDir(DirectionType.Down);
                        _curDir = DirectionType.Down;
                        _isFirstRight = false;
                    }
                    _lastDir = DirectionType.Right;
                    break;
                case DirectionType.Up:
                    if (rand == 0 && !_isFirstUp)
                    {
                        _charBasicController.SetDir(DirectionType.Left);
                        _curDir = DirectionType.Left;
                        _isFirstUp = true;
                    }
                    else
                    {
                        _charBasicController.SetDir(DirectionType.Right);
                        _curDir = DirectionType.Right;
                        _isFirstUp = false;
                    }
                    _lastDir = DirectionType.Up;
                    break;
                default:
                    break;
            }
        }

        private void OnTurnHeadedEvent()
        {
            if (OnTurnHeaded != null)
            {
                OnTurnHeaded(gameObject, System.EventArgs.Empty);
            }
        }
        private void OnAttackedEvent()
        {
            if (OnAttacked != null)
            {
                OnAttacked(gameObject, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Public and not called within this class; raising it starts the burst set up by the last
        /// attack.
        /// </summary>
        public void OnGenerateBirmFireedEvent()
        {
            if (OnGenerateBirmFireed != null)
            {
                OnGenerateBirmFireed(gameObject, System.EventArgs.Empty);
            }
        }
    }
}
