/*
 * Scales and fades a sprite shadow according to how far the Parent object is above it on the y
 * axis, and it also runs in edit mode. The original scale and the maximum distance are privately
 * serialized and exposed as properties. Nested PropertyData classes let the PropertyReceiver
 * system write those values back, decoding JSON when bSerialize is set and casting the raw value
 * otherwise. GetPropertySet registers OriScale and MaxDistance. Setting MaxDistance through its
 * property also caches a tenth of it as the near cutoff that Update checks.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;


namespace Brivenex.AC.Behaviour.Other
{
    [ExecuteInEditMode]
    public class FakeShadowBehaviour : PropertyReceiver
    {
        [SerializeField, HideInInspector]
        private Vector3 _oriScale;
        [SerializeField, HideInInspector]
        private float _maxDistance = 8.0f;
        public GameObject Parent;
        /// <summary>
        /// This is derived only in the MaxDistance setter. Serialization fills _maxDistance
        /// directly and leaves this field at 0, so until the setter runs only negative distances
        /// are skipped.
        /// </summary>
        private float _10precentDistance;
        private SpriteRenderer _render;

        [ExposeProperty]
        public Vector3 OriScale
        {
            get
            {
                return _oriScale;
            }
            set
            {
                _oriScale = value;
            }
        }

        [ExposeProperty]
        public float MaxDistance
        {
            get
            {
                return _maxDistance;
            }
            set
            {
                _maxDistance = value;
                // The cutoff is kept in step with the maximum; for example, 8 gives 0.8.
                _10precentDistance = value * 0.1f;
            }
        }
        /// <summary>
        /// Each LoadData casts the base's rece to the expected receiver type and does nothing if
        /// the cast fails.
        /// </summary>
        public class OriScaleProperty : PropertyData
        {
            public OriScaleProperty(string name, Vector3 dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var prefab = rece as FakeShadowBehaviour;
                if (prefab)
                {
                    if (bSerialize)
                    {
                        // On the serialized path, Value holds JSON text that is decoded into a
                        // Vector3.
                        prefab.OriScale = JsonHelper.DeserializeWithoutD<Vector3>(Value.ToString());
                    }
                    else
                    {
                        prefab.OriScale = (Vector3)Value;
                    }
                }
            }
        }

        /// <summary>
        /// This class writes ExplosionRange on an EnemyBombingBehaviour receiver, always by a
        /// direct float cast, with no JSON branch.
        /// </summary>
        public class ExplosionRangeProperty : PropertyData
        {
            public ExplosionRangeProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var prefab = rece as EnemyBombingBehaviour;
                if (prefab)
                {
                    prefab.ExplosionRange = (float)Value;
                }
            }
        }

        public class MaxDistanceProperty : PropertyData
        {
            public MaxDistanceProperty(string name, float dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var prefab = rece as FakeShadowBehaviour;
                if (prefab)
                {
                    if (bSerialize)
                    {
                        // On the serialized path, the float is read from JSON, and it still passes
                        // through the setter so the cutoff is refreshed.
                        prefab.MaxDistance = ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        prefab.MaxDistance = (float)Value;
                    }
                }
            }
        }

        void Start()
        {
            // The stored scale is applied at once, so the shadow starts at full size until Update
            // adjusts it.
            transform.localScale = _oriScale;
            _render = GetComponent<SpriteRenderer>();
        }

        // Update is called once per frame
        void Update()
        {

            if (Parent == null)
            {
                return;
            }


            // The distance is positive when Parent is above the shadow; only the vertical gap
            // counts.
            var distance = Parent.transform.position.y - transform.position.y;
            // When Parent is closer than a tenth of the maximum, or below the shadow, its scale
            // and colour are left as last set.
            if (distance < _10precentDistance)
            {
                return;
            }

            if (distance < MaxDistance)
            {

                // Example: with MaxDistance 8 and a distance of 2, fakeRate is 0.75, so the shadow
                // is 75% size with its alpha unchanged. A distance of 6 gives 0.25, so the shadow
                // is 25% size at alpha 0.5.
                var fakeRate = 1 - distance / MaxDistance;
                transform.localScale = _oriScale * fakeRate;
                if (fakeRate < 0.5)
                {
                    // Alpha is written only here, as twice the rate, so it goes from 1 at half
                    // distance down to 0 at MaxDistance.
                    _render.color = new Color(_render.color.r, _render.color.g, _render.color.b, fakeRate * 2f);
                }

            }
            else
            {
                // At or beyond MaxDistance, the shadow is hidden by a zero scale.
                transform.localScale = Vector3.zero;
            }
        }

        void OnDisable()
        {
            // The shadow is hidden while disabled. After re-enabling, Update restores the scale on
            // the first frame that is within range.
            transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// Calls the base first, then adds this class's two properties to propertySet under the
        /// same names the properties use.
        /// </summary>
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            propertySet.addProperty(new OriScaleProperty("OriScale", OriScale));
            propertySet.addProperty(new MaxDistanceProperty("MaxDistance", MaxDistance));

            return propertySet;
        }

        public override string GetFullName()
        {
            // This literal must match the namespace and class name if either changes.
            return "Brivenex.AC.Behaviour.Other.FakeShadowBehaviour";
        }
    }
}
