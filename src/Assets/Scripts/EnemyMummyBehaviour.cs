/*
 * Drives an enemy that, once it sees the player close on one axis, faces them and fires a short
 * particle attack with a hit box. LockTargetCoroutine polls each frame. While not busy it raycasts
 * toward the target held by the CombatTargetFindingAi shared through the character's service
 * locator. On a hit it turns toward the target, places and layers the particle and its collider
 * for the facing, marks itself busy and raises OnShooted. The attack itself only runs when
 * OnGenerateBirmFireedEvent is called. WaitForPalyCortoutine then plays the particles and arms
 * damage for the particle system's duration. Afterwards it disarms damage and clears the busy flag
 * so polling resumes.
 */
using System;
using System.Collections;
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.AI;
using UnityEngine;

namespace Brivenex.AC {
    public class EnemyMummyBehaviour : MonoBehaviour {
        private const float AttackRadius = 0.5f; //攻击范围
        public float VisualDistance = 10; //敌人的视野范围
        public float VisualHeight = 2; //站立视野的高度
        private const string _partUpSortName = "Effect"; //站立时的层级名称
        private const string _partDownSortName = "OverLay"; //趴下时的层级名称
        private CharBasicController _charBasicController; //人物的控制器
        private CombatTargetFindingAi _combatTargetFindingAi;
        private ParticleSystem _particleSystem;
        private ParticleSystem[] _particleSystemSet;
        private IMoveService _moveService;
        private EnemyDamageBehaviour _enemyDamageBehaviour;
        /// <summary>
        /// Set when a target is locked and cleared only at the end of WaitForPalyCortoutine, so no
        /// new lock happens until an attack started through OnGenerateBirmFireedEvent has finished.
        /// </summary>
        private bool _isBusy;
        private IEnumerator _waitForPalyCortoutine;
        private SkeletonAnimation _skeleton;
        private CloseHurtBehaviour _closeHurtBehaviour;
        private Collider _collider;


        private void Start() {
            _charBasicController = GetComponent<CharBasicController>();

            // The targeting AI is registered on first use so other behaviours on the same
            // character share one instance through the locator.
            if (!_charBasicController.ServiceLocator.IsRegistered<CombatTargetFindingAi>()) {
                _charBasicController.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = _charBasicController.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            _moveService = _charBasicController.ServiceLocator.GetInstance<IMoveService>();
            _enemyDamageBehaviour = GetComponent<EnemyDamageBehaviour>();
            _particleSystem = GetComponentInChildren<ParticleSystem>();
            _particleSystemSet = GetComponentsInChildren<ParticleSystem>();
            _skeleton = GetComponentInChildren<SkeletonAnimation>();
            Debug.Log(_skeleton);
            // The first child particle system carries the attack; its CloseHurtBehaviour and
            // BoxCollider start disarmed and are enabled only while the particles play.
            if (_particleSystem != null) {
                _particleSystem.Stop();
                _closeHurtBehaviour = _particleSystem.GetComponentInChildren<CloseHurtBehaviour>();
                _collider = _closeHurtBehaviour.GetComponent<BoxCollider>();
                _closeHurtBehaviour.CanCloseDamage = false;
                _collider.enabled = false;
            }

            //本体开始锁定攻击的协程
            StartCoroutine(LockTargetCoroutine());

            OnGenerateBirmFireed += (s, t) => {
                if (_particleSystem != null) {
                    _waitForPalyCortoutine = WaitForPalyCortoutine();
                    StartCoroutine(_waitForPalyCortoutine);
                }
            };

            // Destroying the particle object makes later Unity null checks on _particleSystem
            // fail, so the play and stop steps are skipped afterwards.
            _enemyDamageBehaviour.OnPreviewDestroy += (s, t) => {
                if (_particleSystem != null) {
                    Destroy(_particleSystem.gameObject);
                }
            };
        }

        //本体线性射线锁定玩家到的协程，在射线范围内是否能攻击
        private IEnumerator LockTargetCoroutine() {
            while (enabled) {
                // Yielding null, or a plain value such as 4, waits one frame, so the loop runs its
                // checks once per frame.
                yield return null;
                if (_isBusy) {
                    yield return 4;
                } else {
                    RaycastHit hitInfo;
                    bool result = RayCast(out hitInfo);
                    // The ray must first hit an object tagged Player, so anything else it strikes
                    // first blocks the lock.
                    if (result)
                        if (hitInfo.transform.CompareTag("Player")) {
                            // The target is skipped only when it is more than AttackRadius away on
                            // both axes; a target 3 units right and 0.2 units up is within range
                            // on y and is attacked.
                            if (Mathf.Abs(_combatTargetFindingAi.TargetPosition.x - transform.position.x) > AttackRadius)
                                if (Mathf.Abs(_combatTargetFindingAi.TargetPosition.y - transform.position.y) > AttackRadius) {
                                    yield return 4;
                                    continue;
                                }
                            _moveService.CanRun = false;
                            // SetDir gets the negated target direction; CurrentDir is read back
                            // afterwards, so the rotation and offsets follow the facing the
                            // controller actually holds.
                            _charBasicController.SetDir(ConverterHelper.Vector3ToDir(-_combatTargetFindingAi.TargetDir));
                            // If the facing converts to a vector such as (1,0,0), euler is
                            // (90,0,0) and the rotation below becomes Euler(0,90,0), since x and y
                            // are swapped and y negated.
                            Vector3 euler = ConverterHelper.DirToVector3(_charBasicController.CurrentDir) * 90.0f;

                            _particleSystem.transform.rotation = Quaternion.Euler(new Vector3(-euler.y, euler.x, 0));
                            // Both offsets are reset first, so a facing outside the four cases
                            // leaves the particle and collider at the body's origin.
                            _particleSystem.transform.localPosition = new Vector3(0, 0, 0);
                            _collider.transform.localPosition = new Vector3(0, 0, 0);
                            string sortName = _partUpSortName;
                            int sortOrder = 0;
                            switch (_charBasicController.CurrentDir) {
                                case DirectionType.Down:
                                    sortName = _partUpSortName;
                                    _particleSystem.transform.localPosition = new Vector3(0, 1.3f, -0.1f);
                                    _collider.transform.localPosition = new Vector3(0, 1f, -0.1f);
                                    break;
                                case DirectionType.Left:
                                    sortName = _partUpSortName;
                                    _particleSystem.transform.localPosition = new Vector3(-1.2f, 0.84f, -0.1f);
                                    _collider.transform.localPosition = new Vector3(-1.2f, 0.3f, -0.1f);
                                    break;
                                case DirectionType.Right:
                                    sortName = _partUpSortName;
                                    _particleSystem.transform.localPosition = new Vector3(1.2f, 0.84f, -0.1f);
                                    _collider.transform.localPosition = new Vector3(1.2f, 0.3f, -0.1f);
                                    break;
                                // Facing up, the effect uses the other sorting layer and one order
                                // below the body's MeshRenderer, so it draws behind the character.
                                case DirectionType.Up:
                                    sortName = _partDownSortName;
                                    sortOrder = _skeleton.GetComponent<MeshRenderer>().sortingOrder - 1;
                                    _particleSystem.transform.localPosition = new Vector3(0, 1.2f, -0.1f);
                                    _collider.transform.localPosition = new Vector3(0, 1.2f, -0.1f);
                                    break;
                            }
                            // Every child particle renderer, not only the main one, gets the same
                            // layer and order so the whole effect sorts together.
                            foreach (ParticleSystem temp in _particleSystemSet) {
                                temp.GetComponent<Renderer>().sortingLayerName = sortName;
                                temp.GetComponent<Renderer>().sortingOrder = sortOrder;
                            }
                            _isBusy = true;

                            // Shoot raises OnShooted and returns true, so this loop ends on its
                            // first pass.
                            while (!Shoot()) {
                                yield return null;
                            }
                            // After a lock, polling pauses 3 seconds before the next iteration.
                            yield return StartCoroutine(UtilHelper.WaitForSeconds(3));
                        }
                }
            }
        }

        //添加射线碰撞检测关于敌人和玩家
        private bool RayCast(out RaycastHit hitInfo) {
            // The ray starts VisualHeight units along negative z from the body and runs toward the
            // target position for at most VisualDistance.
            Vector3 offset = transform.position + new Vector3(0, 0, -VisualHeight);
            // Inverting this mask makes the raycast consider every layer except layer 14.
            int layerMask = 1 << 14; //池子的layer
            bool result = Physics.Raycast(
                offset,
                (_combatTargetFindingAi.TargetPosition - offset).normalized,
                out hitInfo,
                VisualDistance,
                ~layerMask); //没有池子的layer
            return result;
        }

        //开始射击
        private bool Shoot() {
            OnShootedEvent();
            return true;
        }


        /// <summary>
        /// Waits one frame and stops movement, then arms the hit box for the particle system's
        /// duration. It then disarms the hit box and clears _isBusy so LockTargetCoroutine can lock
        /// again.
        /// </summary>
        private IEnumerator WaitForPalyCortoutine() {
            yield return null;
            _moveService.CanRun = false;

            if (_particleSystem) {
                _particleSystem.Play();
                _collider.enabled = true;
                _closeHurtBehaviour.CanCloseDamage = true;
            }
            yield return StartCoroutine(UtilHelper.WaitForSeconds(_particleSystem.duration));
            if (_particleSystem) {
                _closeHurtBehaviour.CanCloseDamage = false;
                _collider.enabled = false;
                _particleSystem.Stop();
            }
            _isBusy = false;
            if (_waitForPalyCortoutine != null)
                StopCoroutine(_waitForPalyCortoutine);
        }
        //被触发时射击完毕之后的事件

        public event EventHandler OnShooted;

        //被触发时射击完毕之后的事件
        private void OnShootedEvent() {
            if (OnShooted != null) {
                OnShooted.Invoke(gameObject, System.EventArgs.Empty);
            }
        }

        //被触发时射击完毕之后的粒子生成事件
        public event EventHandler OnGenerateBirmFireed;

        //被触发时射击完毕之后的事件
        public void OnGenerateBirmFireedEvent() {
            if (OnGenerateBirmFireed != null) {
                OnGenerateBirmFireed.Invoke(gameObject, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Null until Start has run, since the service is only fetched there.
        /// </summary>
        public IMoveService MoveService {
            get { return _moveService; }
        }
    }
}
