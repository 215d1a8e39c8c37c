/*
 * Runs a teleporting boss as a loop of coroutines that raise an event at each stage. After a 3.5
 * second delay, a per-frame loop checks the close-area flags. While the player is outside the
 * child area behaviour, the boss hides, reappears beside the target on a random side and attacks.
 * While the player is inside, it attacks in place, or teleports again first when the target lies
 * too far above or below. _isBusy holds the loop until WaitForAttackCortoutine, the last step of
 * every path, clears it.
 */
using System;
using System.Collections;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Service.AI;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Ai.Boss
{
    public class WerewolfFlashToTargetAI : AI.AiBase
    {
        /// <summary>
        /// Holds the side chosen by the last teleport: 0 for the target's negative x side, 1 for
        /// its positive x side.
        /// </summary>
        public int RandomValue { get; set; }
        public event EventHandler OnAttackTargeted;
        public event EventHandler OnFlashHideed;
        public event EventHandler OnFlashShowed;
        public event EventHandler OnReturnIdleted;

        private CombatTargetFindingAi _combatTargetFindingAi;
        private IEnumerator _flashToTargetCortoutine;
        private EnemyClosePlayerAreaBehaviour _enemyClosePlayerAreaBehaviour;
        private Vector3 _curPosition;
        private bool _isAttacking;
        /// <summary>
        /// True from the moment the loop starts an action until WaitForAttackCortoutine finishes,
        /// so only one action sequence runs at a time.
        /// </summary>
        private bool _isBusy;
        private bool _isReFindTarget;
        /// <summary>
        /// Guards the vertical re-teleport so a target that stays above or below starts
        /// ReFindTargetCortoutine only once per attack cycle.
        /// </summary>
        private bool _isAwayUpDown;

        [HideInInspector]
        [SerializeField]
        private float _apartDistance = 2.5f;
        [ExposeProperty]
        public float ApartDistance
        {
            get { return _apartDistance; }
            set { _apartDistance = value; }
        }

        private void Start()
        {
            // The target finder is registered on first use, so several bosses on one character
            // share the same instance from the service locator.
            if (!CharBasic.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                CharBasic.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = CharBasic.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            StartCoroutine(InitalDataCortoutine());
            OnReturnIdletedEvent();
            _enemyClosePlayerAreaBehaviour = GetComponentInChildren<EnemyClosePlayerAreaBehaviour>();
            if (_enemyClosePlayerAreaBehaviour != null)
            {
                // These handlers are the only code that sets _isAttacking, so without the child
                // area behaviour the boss always takes the teleport path.
                _enemyClosePlayerAreaBehaviour.OnStayPlayAreaed += (s, t) =>
                {
                    _isAttacking = true;
                };
                _enemyClosePlayerAreaBehaviour.OnAwayPlayerAreaed += (s, t) =>
                {
                    _isAttacking = false;
                };
            }
        }

        IEnumerator InitalDataCortoutine()
        {
            yield return StartCoroutine(UtilHelper.WaitForSeconds(3.5f));
            _flashToTargetCortoutine = FlashToTargetCortoutine();
            StartCoroutine(_flashToTargetCortoutine);
        }

        IEnumerator FlashToTargetCortoutine()
        {
            // The loop ends once the component is disabled, and nothing here starts it again.
            while (enabled)
            {
                yield return null;
                if (_isBusy)
                {
                    // Unity treats a yielded number as a one-frame wait, so a busy boss checks
                    // again on the next frame.
                    yield return 4;
                }
                else
                {
                    if (_isAttacking)
                    {
                        if (!_isReFindTarget)
                        {
                            _isBusy = true;
                            // A vertical direction component above 0.3 in either direction, for
                            // example -0.5 when the target is below, counts as too far up or down
                            // to attack in place.
                            if (Mathf.Abs(_combatTargetFindingAi.TargetDir.y) > 0.3f)
                            {
                                if (!_isAwayUpDown)
                                {
                                    _isAwayUpDown = true;
                                    _isReFindTarget = true;
                                    StartCoroutine(ReFindTargetCortoutine());
                                }
                            }
                            else
                            {
                                _isReFindTarget = true;
                                StartCoroutine(WaitForAttackCortoutine());
                            }
                        }
                    }
                    else
                    {
                        _isBusy = true;
                        StartCoroutine(FindTargetCortoutine());
                    }
                }
            }
        }

        IEnumerator FindTargetCortoutine()
        {
            yield return null;
            OnReturnIdletedEvent();
            // A random pause before hiding spreads out the teleports, so they do not follow a
            // fixed rhythm.
            yield return StartCoroutine(UtilHelper.WaitForSeconds((float)RandomHelper.NextDouble()));
            OnFlashHideedEvent();
            yield return StartCoroutine(UtilHelper.WaitForSeconds(1.1f));
            _curPosition = GetFalshRandomPostion();
            transform.position = _curPosition;
            OnFlashShowedEvent();
            yield return StartCoroutine(UtilHelper.WaitForSeconds(1));
            StartCoroutine(WaitForAttackCortoutine());
        }

        IEnumerator ReFindTargetCortoutine()
        {
            yield return null;
            // The area object is switched off while the boss is hidden and moved, then switched
            // back on once it reappears.
            _enemyClosePlayerAreaBehaviour.gameObject.SetActive(false);
            OnFlashHideedEvent();
            yield return StartCoroutine(UtilHelper.WaitForSeconds(1.1f));
            _curPosition = GetFalshRandomPostion();
            transform.position = _curPosition;
            OnFlashShowedEvent();
            _enemyClosePlayerAreaBehaviour.gameObject.SetActive(true);
            yield return StartCoroutine(UtilHelper.WaitForSeconds(1));
            StartCoroutine(WaitForAttackCortoutine());
        }

        IEnumerator WaitForAttackCortoutine()
        {
            // One-frame wait, so the attack event fires on the frame after the boss reappears or
            // the loop picks the attack.
            yield return 5;
            OnAttackTargetedEvent();
            yield return StartCoroutine(UtilHelper.WaitForSeconds(1));
            // Clearing all three flags together returns control to the loop, which chooses the
            // next action on its next frame.
            _isBusy = false;
            _isAwayUpDown = false;
            _isReFindTarget = false;
        }

        private Vector3 GetFalshRandomPostion()
        {
            // The integer range excludes 2, so value is 0 or 1 and the default branch is never
            // taken.
            int value = UnityEngine.Random.Range(0, 2);
            var pos = new Vector3();
            switch (value)
            {
                case 0:
                    // With the default ApartDistance of 2.5, the offset is between 2.5 and 3.5
                    // units along x; y and z are taken from the target unchanged.
                    pos = new Vector3(_combatTargetFindingAi.TargetPosition.x - UnityEngine.Random.Range(_apartDistance, _apartDistance + 1), _combatTargetFindingAi.TargetPosition.y, _combatTargetFindingAi.TargetPosition.z);
                    break;
                case 1:
                    pos = new Vector3(_combatTargetFindingAi.TargetPosition.x + UnityEngine.Random.Range(_apartDistance, _apartDistance + 1), _combatTargetFindingAi.TargetPosition.y, _combatTargetFindingAi.TargetPosition.z);
                    break;
                default:
                    break;
            }
            RandomValue = value;
            return pos;
        }

        private void OnAttackTargetedEvent()
        {
            if (OnAttackTargeted != null)
            {
                // Every event passes the game object, not this component, as its sender.
                OnAttackTargeted(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnFlashHideedEvent()
        {
            if (OnFlashHideed != null)
            {
                OnFlashHideed(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnFlashShowedEvent()
        {
            if (OnFlashShowed != null)
            {
                OnFlashShowed(gameObject, System.EventArgs.Empty);
            }
        }

        private void OnReturnIdletedEvent()
        {
            if (OnReturnIdleted != null)
            {
                OnReturnIdleted(gameObject, System.EventArgs.Empty);
            }
        }

        public override PropertySet GetPropertySet()
        {
            // The base call runs first, and ApartDistance is then added to the inherited
            // propertySet that this method returns.
            base.GetPropertySet();
            propertySet.addProperty(new ApartDistanceProperty("ApartDistance", ApartDistance));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.Ai.Boss.WerewolfFlashToTargetAI";
        }

        public class ApartDistanceProperty : PropertyData
        {
            public ApartDistanceProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }
            public override void LoadData()
            {
                // Loading only works when the receiver is a WerewolfFlashToTargetAI; serialised
                // data is parsed as a JSON float, otherwise Value is cast to float directly.
                var Rece = rece as WerewolfFlashToTargetAI;
                if (Rece != null)
                    if (bSerialize)
                    {
                        Rece.ApartDistance = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        Rece.ApartDistance = (float)Value;
                    }
            }
        }
    }
}
