/*
 * Runs a one-shot self-destruct for a mechanical enemy. When the child
 * EnemyClosePlayerAreaBehaviour reports the player in range, it halts or paths toward the target,
 * raises OnRaiseAlarmed, waits WaitForExecuteTime and explodes. The explosion handler spawns
 * ExplosionPrefab with ExplosionAttack and ExplosionRange, then applies 1000 hurt damage to the
 * enemy itself. Two nested PropertyData classes publish and reload ExplosionAttack and
 * ExplosionRange through the PropertyReceiver property system.
 */
using Brivenex.AC.Behaviour.AI.PathFinding;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.AI;
using System;
using System.Collections;
using UnityEngine;
namespace Brivenex.AC.Behaviour.Enemy
{
    /// <summary>
    /// 机械鼠的行为.
    /// </summary>
    public class EnemyMechanicalMiceBehaviour : PropertyReceiver
    {
        private EnemyClosePlayerAreaBehaviour _enemyClosePlayerAreaBehaviour;
        private CharBasicController _charBasicController;
        private IMoveService _iMoveService;
        /// <summary>
        /// Raised once, at the start of the countdown.
        /// </summary>
        public event EventHandler OnRaiseAlarmed;
        /// <summary>
        /// Raised once when the countdown ends; the handler added in Start performs the explosion.
        /// </summary>
        public event EventHandler OnExplosionDestoryed;
        public GameObject ExplosionPrefab;
        private EnemyDamageBehaviour _enemyMechanicalMiceBehaviour;
        private bool _isRaiseAlarm;
        private CombatTargetFindingAi _combatTargetFindingAi;
        private PathFindingAi _pathFindingAi;

        /// <summary>
        /// Serialized but hidden and edited through the ExposeProperty members below. The defaults,
        /// 12 attack and 5 range, are handed to the spawned explosion.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private float _explosionAttack = 12;

        [SerializeField]
        [HideInInspector]
        private float _explosionRange = 5f;

        /// <summary>
        /// 能否追踪目标.
        /// </summary>
        public bool IsTrackingTarget;

        /// <summary>
        /// 等待时间.
        /// </summary>
        public float WaitForExecuteTime = 1f;

        [ExposeProperty]
        public float ExplosionAttack
        {
            get { return _explosionAttack; }
            set { _explosionAttack = value; }
        }

        [ExposeProperty]
        public float ExplosionRange
        {
            get { return _explosionRange; }
            set { _explosionRange = value; }
        }

        private void Start()
        {
            _charBasicController = GetComponent<CharBasicController>();
            _iMoveService = _charBasicController.ServiceLocator.GetInstance<IMoveService>();
            if (!_charBasicController.ServiceLocator.IsRegistered<CombatTargetFindingAi>())
            {
                _charBasicController.ServiceLocator.Register<CombatTargetFindingAi, CombatTargetFindingAi>(true);
            }
            _combatTargetFindingAi = _charBasicController.ServiceLocator.GetInstance<CombatTargetFindingAi>();
            _pathFindingAi = GetComponent<PathFindingAi>();
            _enemyMechanicalMiceBehaviour = GetComponent<EnemyDamageBehaviour>();
            // The area behaviour must sit on a child, and its event is the only thing that starts
            // the countdown.
            _enemyClosePlayerAreaBehaviour = GetComponentInChildren<EnemyClosePlayerAreaBehaviour>();
            _enemyClosePlayerAreaBehaviour.OnStayPlayAreaed += _enemyClosePlayerAreaBehaviour_OnStayPlayAreaed;

            OnExplosionDestoryed += (s, t) =>
            {
                MakeExplosion();
                // The explosion is spawned first; then 1000 damage of DamageTypeHurt with a null
                // source is applied to the enemy itself.
                DamageData.ApplyDamage(gameObject, null, 1000, new DamageTypeHurt());
            };
        }

        private void _enemyClosePlayerAreaBehaviour_OnStayPlayAreaed(object sender, System.EventArgs e)
        {
            // _isRaiseAlarm and the unsubscribe below together make the handler act once, even if
            // the event keeps firing while the player stays.
            if (!_isRaiseAlarm)
            {
                if (!IsTrackingTarget)
                {
                    _iMoveService.CanRun = false;
                }
                else
                {
                    // The target position is read once here; the path is not refreshed during the
                    // countdown.
                    _pathFindingAi.GoToPosition(_combatTargetFindingAi.TargetPosition);
                }
                // The coroutine raises OnRaiseAlarmed at once, before the flag below is set.
                StartCoroutine(ExecuteCortoutine());
                _isRaiseAlarm = true;
                _enemyClosePlayerAreaBehaviour.OnStayPlayAreaed -= _enemyClosePlayerAreaBehaviour_OnStayPlayAreaed;
            }
        }

        private IEnumerator ExecuteCortoutine()
        {
            OnRaiseAlarmedEvent();
            // Defaults to 1 second between the alarm and the explosion. Movement is then stopped
            // in both modes.
            yield return new WaitForSeconds(WaitForExecuteTime);
            _iMoveService.CanRun = false;
            OnExplosionDestoryedEvent();
        }

        private void MakeExplosion()
        {
            var go = Instantiate(ExplosionPrefab, transform.position, ExplosionPrefab.transform.rotation) as GameObject;
            // as GameObject yields null when the instantiated object is not a GameObject, and that
            // case is turned into an exception.
            if (go == null)
            {
                throw new Exception("Given Explosion Prefab is invalid");
            }

            var explosionBehaviour = go.GetComponent<ExplosionBehaviour>();
            if (explosionBehaviour == null)
            {
                // A prefab without ExplosionBehaviour gets one added, so the values below always
                // land on a component.
                explosionBehaviour = go.AddComponent<ExplosionBehaviour>();
            }

            explosionBehaviour.Attack = ExplosionAttack;
            explosionBehaviour.ExplosionRange = ExplosionRange;
        }

        private void OnRaiseAlarmedEvent()
        {
            if (OnRaiseAlarmed != null)
            {
                OnRaiseAlarmed(gameObject, System.EventArgs.Empty);
            }
        }
        private void OnExplosionDestoryedEvent()
        {
            if (OnExplosionDestoryed != null)
            {
                OnExplosionDestoryed(gameObject, System.EventArgs.Empty);
            }
        }

        #region 属性相关

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            propertySet.addProperty(new ExplosionAttackProperty("ExplosionAttack", ExplosionAttack));
            propertySet.addProperty(new ExplosionRangeProperty("ExplosionRange", ExplosionRange));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Returned as a literal type name, so it must be edited by hand if the class or
            // namespace changes.
            return "Brivenex.AC.Behaviour.Enemy.EnemyMechanicalMiceBehaviour";
        }

        public class ExplosionAttackProperty : PropertyData
        {
            public ExplosionAttackProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var dirBehaviour = rece as EnemyMechanicalMiceBehaviour;
                if (dirBehaviour)
                {
                    // Serialized values pass through getFloatJson; otherwise Value is the boxed
                    // float from the constructor and is unboxed. The Unity bool test above skips a
                    // receiver that is null, destroyed or of another type.
                    if (bSerialize)
                    {
                        dirBehaviour.ExplosionAttack = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        dirBehaviour.ExplosionAttack = (float)Value;
                    }
                }
            }
        }

        public class ExplosionRangeProperty : PropertyData
        {
            public ExplosionRangeProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var dirBehaviour = rece as EnemyMechanicalMiceBehaviour;
                if (dirBehaviour)
                {
                    if (bSerialize)
                    {
                        dirBehaviour.ExplosionRange = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        dirBehaviour.ExplosionRange = (float)Value;
                    }
                }
            }
        }

        #endregion
    }
}
