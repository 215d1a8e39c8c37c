/*
 * Tracks a character's health, defense and near-death state, and turns incoming DamageData into
 * health loss, death and events. ApplyDamage runs a chain of guards: dead target, null data,
 * CanDamage, god mode and the damage-type filters. It then triggers god mode and subtracts damage
 * through ReducedHealth. On zero health it disables the controller, raises OnPreviewDestroy, and
 * calls Destroy once if CanDestroy allows. The CurrentHealth setter caps health at MaxHealth,
 * raises OnHealthChanged, and latches OnNearDeaded at the threshold MaxHealth × NearDeath. Start
 * looks up the controller and god-mode service. Nested PropertyData classes save and restore five
 * exposed values.
 */
using System;
using Brivenex.AC.Base;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.EventArgs;
using Brivenex.AC.Extension;
using UnityEngine;
using Brivenex.AC.Foundation;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;

namespace Brivenex.AC
{
    [SupportSceneSerialize]
    public class DamageBehaviour : CharBasicBehaviour, IDamage
    {
        /// <summary>
        /// Raised only when Destroy() returns true, and at most once, because _isDestroy then
        /// blocks later calls.
        /// </summary>
        public event EventHandler<DestroyCharEventArgs> OnDestroyed;

        /// <summary>
        /// Raised on the hit that drops health to zero, before CanDestroy is consulted, so it fires
        /// even when destruction is refused.
        /// </summary>
        public event EventHandler<DestroyCharEventArgs> OnPreviewDestroy;

        /// <summary>
        /// Raised for every non-null hit on a living target, before the CanDamage, god-mode and
        /// type checks, so it can fire when no health is lost.
        /// </summary>
        public event EventHandler<DamageEventArgs> OnDamaged;

        public event EventHandler<HealthEventArgs> OnHealthChanged;

        public event EventHandler OnNearDeaded;

        /// <summary>
        /// Raised only after ReducedHealth has actually run.
        /// </summary>
        public event EventHandler<DamageEventArgs> OnInjuried;

        /// <summary>
        /// Latch that makes OnNearDeaded fire once per drop to the threshold; it clears when health
        /// rises above the threshold again.
        /// </summary>
        private bool _isNearDeath;

        public GameObject RecoveryPrefab;

        private IGodModeService _godModeService;

        public GameObject HitPrefab;

        /// <summary>
        /// Read only in Start, where it stops an object that starts with zero health from being
        /// destroyed.
        /// </summary>
        public bool UnDead;

        public bool IsDistinguishLHFireDamageType;

        public bool IsDistinguishExplodeDamageType;

        public bool IsDistinguishSpeciaDamageType;

        /// <summary>
        /// Absolute health threshold; for example, the defaults 75 × 0.2 give 15. Start, the
        /// MaxHealth setter and the NearDeath setter recompute it.
        /// </summary>
        protected float _nearDeathHealth;

        [SerializeField]
        [HideInInspector]
        protected float _defense = 0.5f;

        /// <summary>
        /// Upper bound that the Defense setter clamps to.
        /// </summary>
        [SerializeField]
        protected float _maxdefense = 32f;


        protected CharBasicController CharBasicCtrl;

        [SerializeField]
        [HideInInspector]
        private float _currentHealth = 1;

        [HideInInspector]
        [SerializeField]
        protected float _maxHealth = 75;

        /// <summary>
        /// Set once Destroy() succeeds, so a later zero-health hit cannot destroy the object twice.
        /// </summary>
        private bool _isDestroy;

        [HideInInspector]
        [SerializeField]
        private bool _canDamage = true;

        public override BasicBehaviourType BehaviourType
        {
            get { return BasicBehaviourType.Damage; }
        }

        [ExposeProperty]
        public float CurrentHealth
        {
            // Rounds up. For example, a raw 14.2 reads as 15 and a raw 0.3 reads as 1, so
            // ApplyDamage still treats 0.3 as alive.
            get { return _currentHealth < 0 ? 0 : Mathf.Ceil(_currentHealth); }
            set
            {
                // Changes under 0.0001 are ignored, so no events fire for a no-op assignment.
                if (Math.Abs(value - _currentHealth) <= 0.0001)
                    return;
                var oldHealth = _currentHealth;
                // Only the upper bound is enforced; negative values are stored as given.
                _currentHealth = value > MaxHealth ? MaxHealth : value;
                if (OnHealthChanged != null)
                    OnHealthChanged(this, new HealthEventArgs(oldHealth, _currentHealth, _maxHealth));
                // The threshold is compared against the incoming value. With a threshold of 15,
                // setting 14 fires OnNearDeaded, then 10 does not, then 20 resets the latch.
                if (value <= _nearDeathHealth && !_isNearDeath)
                {
                    if (OnNearDeaded != null)
                        OnNearDeaded(this, System.EventArgs.Empty);
                    _isNearDeath = true;
                }

                if (_isNearDeath && value > _nearDeathHealth)
                {
                    _isNearDeath = false;
                }
            }
        }

        private float _hpPercent;

        /// <summary>
        /// 请保证请求前CurrentHealth的值在计算时候已经改变
        /// </summary>
        public float HpPercent
        {
            get
            {
                // Uses the rounded CurrentHealth; for example, a raw 14.2 of 75 gives 15 / 75 =
                // 0.2.
                _hpPercent = CurrentHealth/MaxHealth;
                return _hpPercent;
            }
            set { _hpPercent = value; }
        }

        public bool CanDamage
        {
            get { return _canDamage; }
            set { _canDamage = value; }
        }

        [ExposeProperty]
        public virtual float MaxHealth
        {
            get { return _maxHealth; }
            set
            {
                // A value of exactly 1 also takes this branch; here neither current health nor the
                // near-death threshold is adjusted.
                if (value <= 1)
                {
                    LoggerEx.LogError(this, "最大生命值不能低于1");
                    _maxHealth = 1;
                }
                else
                {
                    _maxHealth = value;
                    // Shrinking MaxHealth pulls health down with it; for example, health 60 with a
                    // new max of 50 becomes 50.
                    if (CurrentHealth >= value)
                        CurrentHealth = value;
                    // Uses the clamped NearDeath, so a new max of 50 with NearDeath 0.2 gives a
                    // threshold of 10.
                    _nearDeathHealth = value*NearDeath;
                }
            }
        }

        /// <summary>
        /// 防御力
        /// </summary>
        [ExposeProperty]
        public virtual float Defense
        {
            get { return _defense; }

            set
            {
                // Defense is kept within 0 to _maxdefense; for example, -3 becomes 0 and 40
                // becomes 32.
                if (value <= 0)
                {
                    _defense = 0;
                }
                else
                {
                    _defense = value;
                }

                if (_defense > _maxdefense)
                {
                    _defense = _maxdefense;
                }
            }
        }

        //本地等级
        [HideInInspector]
        [SerializeField]
        private int _currentLifeUp = 1;

        [ExposeProperty]
        public int CurrentLifeUp
        {
            get { return _currentLifeUp; }
            set
            {
                // Negative levels are stored as 0.
                if (value < 0)
                {
                    _currentLifeUp = 0;
                }
                else
                {
                    _currentLifeUp = value;
                }
            }
        }

        /// <summary>
        /// 濒死阈值
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private float _nearDeath = 0.2f;

        [ExposeProperty]
        public float NearDeath
        {
            get { return _nearDeath; }
            set
            {
                // NearDeath is kept within 0.01 to 1.
                if (value >= 1)
                    _nearDeath = 1;
                else if (value <= 0)
                    _nearDeath = 0.01f;
                else
                {
                    _nearDeath = value;
                }
                // Computed from the argument as passed, not from the clamped _nearDeath; Start and
                // the MaxHealth setter recompute it from the clamped value.
                _nearDeathHealth = MaxHealth*value;
            }
        }

        protected virtual void Start()
        {
            // This resolves to Unity's Object.Destroy(GameObject), not the parameterless virtual
            // Destroy(), and the rest of Start still runs.
            if (CurrentHealth <= 0 && !UnDead)
                Destroy(this.gameObject);
            CharBasicCtrl = GetComponentInParent<CharBasicController>();
            // Recomputed here because Unity may restore serialized fields without going through
            // the setters.
            _nearDeathHealth = MaxHealth*NearDeath;
            if (CharBasicCtrl != null)
            {
                // Without a CharBasicController among the parents the service stays null, and
                // every god-mode check is skipped.
                _godModeService = CharBasicCtrl.ServiceLocator.GetInstance<IGodModeService>();
            }
        }

        public virtual void ApplyDamage(DamageData damageData)
        {
            // Uses the rounded getter, so any positive raw health counts as alive.
            if (CurrentHealth <= 0) return;
            if (damageData == null) return;
            if (OnDamaged != null)
                OnDamaged(this, new DamageEventArgs(damageData));
            if (!CanDamage)
                return;
            // An active god mode absorbs the hit after OnDamaged has already been raised.
            if (_godModeService != null && _godModeService.CanRun && _godModeService.IsGodMode)
                return;
            // The filter flags combine. With the LHFire flag, only LHFire, Hurt, Explode and
            // PanRuoMask pass; adding the Explode flag leaves only Explode.
            if (IsDistinguishLHFireDamageType && damageData._DamageTypeBase.Type != DamageType.LHFire &&
                damageData._DamageTypeBase.Type != DamageType.Hurt &&
                damageData._DamageTypeBase.Type != DamageType.Explode &&
                damageData._DamageTypeBase.Type != DamageType.PanRuoMask) return;
            if (IsDistinguishExplodeDamageType && damageData._DamageTypeBase.Type != DamageType.Explode) return;
            if (IsDistinguishSpeciaDamageType && damageData._DamageTypeBase.Type != DamageType.Special) return;
            // Starts god mode, if the service allows, before this hit's damage is applied; this
            // hit still lands because the god-mode check above already passed.
            RaiseGodMode(damageData);
            // These two types skip the Defense subtraction in ReducedHealth.
            var isPenetration = damageData._DamageTypeBase.Type == DamageType.IgnoreDefense ||
                                damageData._DamageTypeBase.Type == DamageType.Explode;
            ReducedHealth(damageData.Attack, isPenetration);
            if (OnInjuried != null)
                OnInjuried(this, new DamageEventArgs(damageData));
            if (CurrentHealth <= 0)
            {
                // The controller is disabled even if CanDestroy later refuses destruction.
                if (CharBasicCtrl != null)
                    CharBasicCtrl.Enabled = false;
                if (OnPreviewDestroy != null)
                    OnPreviewDestroy(this, new DestroyCharEventArgs(damageData));
                // Subclasses can override CanDestroy to keep a zero-health object alive;
                // OnDestroyed is then not raised.
                if (_isDestroy || !CanDestroy()) return;
                _isDestroy = Destroy();
                if (OnDestroyed != null && _isDestroy)
                    OnDestroyed(this, new DestroyCharEventArgs(damageData));
            }
        }

        protected virtual void ReducedHealth(float attack,bool isPenetration = false)
        {
            if (!isPenetration)
            {
                // Example: attack 10 with Defense 0.5 removes 9.5 health.
                attack -= Defense;
            }
                
            // Any hit that gets this far removes at least 1 health; for example, attack 0.3
            // against Defense 0.5 gives -0.2, so 1 is removed.
            CurrentHealth = _currentHealth - (attack > 0 ? attack : 1);
        }

        protected virtual void PlayHitEffect(DamageData damageData)
        {
            // Needs a non-zero TargetPosition. The effect spawns 80% of the way from this object
            // to the target; from (0,0,0) to (10,0,0) it appears at (8,0,0), taken from
            // BulletObjectPool and scaled by damageData.Scale.
            if (HitPrefab != null && HitPrefab && damageData.TargetPosition != Vector3.zero)
            {
                bool isNew = false;
                GameObject recoveryV =
                    SingletonMonoBehaviour<BulletObjectPool>.Instance.GetGameObject(HitPrefab,
                        transform.position + (damageData.TargetPosition - transform.position) * 0.8f,
                        Quaternion.identity, ref isNew);
                recoveryV.transform.localScale = damageData.Scale;
            }
        }

        protected virtual void RaiseGodMode(DamageData damageData)
        {
            // Does nothing when no service was found, when it cannot run, or when god mode is
            // already on.
            if (_godModeService != null && _godModeService.CanRun)
            {
                if (_godModeService.IsGodMode)
                    return;
                _godModeService.RaiseGodMode();
            }
        }

        protected virtual bool Destroy()
        {
            // Resets the tint and schedules the GameObject's removal after 1 second. Returning
            // true lets ApplyDamage set _isDestroy and raise OnDestroyed.
            if (CharBasicCtrl != null)
                CharBasicCtrl.SetColor(Color.white);
            Destroy(this.gameObject, 1f);
            return true;
        }

        /// <summary>
        /// Override hook; this base version always allows destruction.
        /// </summary>
        protected virtual bool CanDestroy()
        {
            return true;
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            // MaxHealth is added before CurrentHealth. The CurrentHealth setter caps values at
            // MaxHealth, so a restored health value stays intact only when MaxHealth is already
            // set.
            propertySet.addProperty(new MaxHealthProperty("MaxHealth", MaxHealth));
            // Stored through the rounded getter, so fractional health is saved rounded up.
            propertySet.addProperty(new CurrentHealthProperty("CurrentHealth", CurrentHealth));
            propertySet.addProperty(new DefenseProperty("Defense", Defense));
            propertySet.addProperty(new CurrentLifeUpProperty("CurrentLifeUp", CurrentLifeUp));
            propertySet.addProperty(new NearDeathProperty("NearDeath", NearDeath));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.DamageBehaviour";
        }

        public class CurrentHealthProperty : PropertyData
        {
            public CurrentHealthProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                DamageBehaviour eb = rece as DamageBehaviour;
                if (eb)
                {
                    if (bSerialize)
                    {
                        // Restoring goes through the CurrentHealth setter, so it caps at MaxHealth
                        // and may raise OnHealthChanged and OnNearDeaded.
                        eb.CurrentHealth = Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        // The boxed value must be exactly a float, or the unboxing throws.
                        eb.CurrentHealth = (float) this.Value;
                    }
                }
            }
        }

        public class MaxHealthProperty : PropertyData
        {
            public MaxHealthProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                DamageBehaviour eb = rece as DamageBehaviour;
                if (eb)
                {
                    if (bSerialize)
                    {
                        // Goes through the MaxHealth setter, so values of 1 or less become 1 and
                        // current health is pulled down to the new max.
                        eb.MaxHealth = Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        eb.MaxHealth = (float) this.Value;
                    }
                }
            }
        }

        public class DefenseProperty : PropertyData
        {
            public DefenseProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                DamageBehaviour eb = rece as DamageBehaviour;
                if (eb)
                {
                    if (bSerialize)
                    {
                        // Goes through the Defense setter, so the result is clamped to 0 to
                        // _maxdefense.
                        eb.Defense = Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        eb.Defense = (float) this.Value;
                    }
                }
            }
        }

        public class CurrentLifeUpProperty : PropertyData
        {
            public CurrentLifeUpProperty(string name, int dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                DamageBehaviour eb = rece as DamageBehaviour;
                if (eb)
                {
                    if (bSerialize)
                    {
                        eb.CurrentLifeUp = Helper.ConverterHelper.getIntJson(Value);
                    }
                    else
                    {
                        // The boxed value must be exactly an int, or the unboxing throws.
                        eb.CurrentLifeUp = (int) this.Value;
                    }
                }
            }
        }

        public class NearDeathProperty : PropertyData
        {
            public NearDeathProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                DamageBehaviour eb = rece as DamageBehaviour;
                if (eb)
                {
                    if (bSerialize)
                    {
                        // Goes through the NearDeath setter, which also recomputes the threshold.
                        eb.NearDeath = Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        eb.NearDeath = (float) this.Value;
                    }
                }
            }
        }
    }
}
