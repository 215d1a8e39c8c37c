/*
 * Handles enemy death. Destroy disables every cached collider and schedules the GameObject's
 * removal after a delay. It also starts coroutines that spawn a soul pickup, a death effect and an
 * optional drop shortly before that removal. Start must run first, because it fills the collider
 * cache Destroy uses. The two soul probabilities are percentages clamped to 0–100, and nested
 * PropertyData classes export and reload them through the PropertySet.
 */
using System.Collections;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using UnityEngine;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Common;

namespace Brivenex.AC
{
    public class EnemyDamageBehaviour : DamageBehaviour
    {
        public GameObject FXDeathPrefab;
        public bool IsDontDestroyFxDeath;
        public Vector3 DeathPrefabPosition;
        public bool IsRandomDrop;
        public GameObject RandomDropPrefab;
        public Vector3 RandomDropPrefabPosition;
        [SerializeField]
        float _destoryDelayTime = 1f;
        [SerializeField, HideInInspector]
        int _soulProbability = 50;
        [HideInInspector, SerializeField]
        int _soulTypeProbability = 50;

        [ExposeProperty]
        public int SoulProbability
        {
            get { return _soulProbability; }
            // Clamped to 0–100, so 150 is stored as 100 and -5 as 0. SoulTypeProbability is
            // clamped the same way.
            set { _soulProbability = (value > 100 ? 100 : (value < 0 ? 0 : value)); }
        }

        [ExposeProperty]
        public int SoulTypeProbability
        {
            get { return _soulTypeProbability; }
            set { _soulTypeProbability = (value > 100 ? 100 : (value < 0 ? 0 : value)); }
        }

        public float HealthPercent //血量比 供Hud血条绘制
        {
            get { return CurrentHealth / MaxHealth; }
        }

        public float DestoryDelayTime
        {
            get
            {
                return _destoryDelayTime;
            }
            set
            {
                // Non-positive values become 1. The immediate-destroy branch in Destroy is reached
                // only when the serialized field itself holds zero or less.
                _destoryDelayTime = value > 0 ? value : 1f;
            }
        }

        /// <summary>
        /// The _collider.
        /// </summary>
        private Collider[] _collider;

        /// <summary>
        /// Start this instance.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // All colliders on this object are cached once; Destroy switches them off.
            _collider = GetComponents<Collider>();
        }

        /// <summary>
        /// Destroy this instance.
        /// </summary>
        protected override bool Destroy()
        {
            if (_destoryDelayTime > 0)
            {
                if (_collider != null)
                {
                    for (int i = 0; i < _collider.Length; i++)
                    {
                        // Disabling the colliders keeps the dying enemy from taking further hits
                        // during the removal delay.
                        _collider[i].enabled = false;
                    }
                }
                else
                {
                    Debug.Log("enemy destroy error!!!!!!");
                }

                // The coroutines below must fire before this delayed destroy removes the object.
                // With a 1 s delay, the FX spawns at 0.55 s and the soul and drop at 0.7 s.
                Destroy(gameObject, _destoryDelayTime);
                StartCoroutine(InstantiateSoulPrefab());
                if (FXDeathPrefab)
                {
                    StartCoroutine(InstantiateFXDeath());
                }
                if (IsRandomDrop)
                {
                    StartCoroutine(InstantiateGamePropsPrefab());
                }
            }
            else
            {
                Destroy(gameObject);
            }

            // Both branches report the enemy as destroyed.
            return true;
        }

        private IEnumerator InstantiateSoulPrefab()
        {
            yield return new WaitForSeconds(_destoryDelayTime - 0.3f);
            // Random.Range(int, int) excludes its upper bound, so r is 0–99. With SoulProbability
            // 50, rolls 0–50 pass, a 51% chance. At 0, only a roll of 0 passes, and at 100 every
            // roll passes.
            int r = Random.Range(0, 100);
            if (SoulProbability >= r)
            {
                r = Random.Range(0, 100);
                // A second roll of the same form picks HP when SoulTypeProbability ≥ r, and MP
                // otherwise.
                GameFactory.CreateSoul(gameObject.transform.position + RandomDropPrefabPosition, SoulTypeProbability >= r ? SoulType.HP : SoulType.MP, 5);
            }
        }

        private IEnumerator InstantiateGamePropsPrefab()
        {
            yield return new WaitForSeconds(_destoryDelayTime - 0.3f);
            if (RandomDropPrefab)
            {
                Instantiate(RandomDropPrefab, transform.position + RandomDropPrefabPosition, RandomDropPrefab.transform.rotation);
            }
        }

        /// <summary>
        /// Instantiates the FX death.
        /// </summary>
        /// <returns>The FX death.</returns>
        private IEnumerator InstantiateFXDeath()
        {
            yield return new WaitForSeconds(_destoryDelayTime - 0.45f);
            if (FXDeathPrefab)
            {
                var fxDeath = Instantiate(FXDeathPrefab, transform.position + DeathPrefabPosition, FXDeathPrefab.transform.rotation) as GameObject;
                // The effect is kept when IsDontDestroyFxDeath is set; otherwise it is removed
                // after 3 seconds.
                if (!IsDontDestroyFxDeath)
                {
                    Destroy(fxDeath, 3f);
                }
            }
        }

        /// <summary>
        /// The base call fills propertySet first, and the soul settings are appended to it.
        /// </summary>
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new SoulProbabilityProperty("SoulProbability", SoulProbability));
            propertySet.addProperty(new SoulTypeProbabilityProperty("SoulTypeProbability", SoulTypeProbability));
            return propertySet;
        }
        public class SoulProbabilityProperty : PropertyData
        {
            public SoulProbabilityProperty(string name, int dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                // LoadData does nothing unless the receiver is an EnemyDamageBehaviour. bSerialize
                // selects JSON conversion over a direct cast, and the assignment passes through
                // the clamping setter.
                EnemyDamageBehaviour enemy = rece as EnemyDamageBehaviour;
                if (enemy == null) return;
                if (bSerialize)
                {
                    ((EnemyDamageBehaviour)rece).SoulProbability = ConverterHelper.getIntJson(Value);
                }
                else
                {
                    ((EnemyDamageBehaviour)rece).SoulProbability = (int)Value;
                }
            }
        }
        public class SoulTypeProbabilityProperty : PropertyData
        {
            public SoulTypeProbabilityProperty(string name, int dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                EnemyDamageBehaviour enemy = rece as EnemyDamageBehaviour;
                if (enemy == null) return;
                if (bSerialize)
                {
                    ((EnemyDamageBehaviour)rece).SoulTypeProbability = ConverterHelper.getIntJson(Value);
                }
                else
                {
                    ((EnemyDamageBehaviour)rece).SoulTypeProbability = (int)Value;
                }
            }
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.EnemyDamageBehaviour";
        }


    }
}
