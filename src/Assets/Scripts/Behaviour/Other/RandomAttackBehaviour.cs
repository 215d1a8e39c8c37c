/*
 * Spawns copies of AttackPrefab at random points in a 40 by 40 square centred on the origin, in
 * repeating waves. Each wave spawns between MinLimit and MaxLimit - 1 copies, one per frame, then
 * waits four seconds. Every copy is destroyed when this component is destroyed. MinLimit and
 * MaxLimit are exposed properties whose setters clamp them: MinLimit is at least 0, and MaxLimit
 * is at least the MinLimit current when it is set. GetPropertySet and the nested LoadData classes
 * carry both values through the PropertyReceiver property path.
 */
using System.Collections;
using System.Collections.Generic;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;
using Brivenex.AC.Common;

namespace Brivenex.AC.Behaviour.Other
{
    public class RandomAttackBehaviour : PropertyReceiver
    {
        public GameObject AttackPrefab;

        [HideInInspector]
        [SerializeField]
        
        private int _minLimit;

        [SerializeField]
        [HideInInspector]
        private int _maxLimit = 4;
        /// <summary>
        /// Holds every spawned instance, including ones already destroyed, so it grows with each
        /// wave; OnDestroy skips the entries that are now null.
        /// </summary>
        private List<GameObject> _attackPrefab = new List<GameObject>();

        // Use this for initialization
        private void Start()
        {
            StartCoroutine(Attack());
        }

        private void OnDestroy()
        {
            foreach (var obj in _attackPrefab)
            {
                if (obj != null)
                {
                    Destroy(obj);
                }
            }
        }

        private IEnumerator Attack()
        {
            // Yielding an int waits one frame before the first wave.
            yield return 10;
            while (true)
            {
                // The integer Random.Range excludes the maximum, so with 0 and 4 a wave spawns 0
                // to 3; when both limits are equal, it returns that value.
                var random = Random.Range(MinLimit, MaxLimit);
                for (var i = 0; i < random; i++)
                {
                    var x = Random.Range(-20f, 20f);
                    var y = Random.Range(-20f, 20f);
                    // The random value is ignored; yielding it only waits one frame.
                    yield return Random.Range(MinLimit, MaxLimit);
                    // x and y were drawn before the frame wait, and z is 0.
                    _attackPrefab.Add(Instantiate(AttackPrefab, new Vector3(x, y, 0), AttackPrefab.transform.rotation) as GameObject);
                }
                yield return StartCoroutine(UtilHelper.WaitForSeconds(4f));
            }
        }

        [ExposeProperty]
        public int MinLimit
        {
            get { return _minLimit; }
            set
            {
                // Zero or negative input stores 0; for example, -3 becomes 0.
                if (value <= 0)
                {
                    _minLimit = 0;
                }
                else
                {
                    _minLimit = value;
                }
            }
        }

        [ExposeProperty]
        public int MaxLimit
        {
            get { return _maxLimit; }
            set
            {
                // Checked against the current minimum, so with MinLimit 2, setting 1 stores 2;
                // raising MinLimit later does not adjust MaxLimit.
                if (value <= _minLimit)
                {
                    _maxLimit = _minLimit;
                }
                else
                {
                    _maxLimit = value;
                }
            }
        }

        public override PropertySet GetPropertySet()
        {
            // The base result is discarded, and the inherited propertySet is returned with both
            // limits added.
            base.GetPropertySet();
            propertySet.addProperty(new MinLimitProperty("MinLimit", MinLimit));
            propertySet.addProperty(new MaxLimitProperty("MaxLimit", MaxLimit));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Returned as a literal, so it does not follow a rename of the namespace or class.
            return "Brivenex.AC.Behaviour.Other.RandomAttackBehaviour";
        }

        public class MinLimitProperty : PropertyData
        {
            public MinLimitProperty(string name, int dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                var sprite = rece as RandomAttackBehaviour;
                if (sprite)
                {
                    // bSerialize chooses a JSON-converted value; otherwise Value is unboxed as an
                    // int.
                    if (bSerialize)
                    {
                        sprite.MinLimit = ConverterHelper.getIntJson(this.Value);
                    }
                    else
                    {
                        sprite.MinLimit = (int)this.Value;
                    }
                }
            }
        }

        public class MaxLimitProperty : PropertyData
        {
            public MaxLimitProperty(string name, int dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                var sprite = rece as RandomAttackBehaviour;
                if (sprite)
                {
                    // Goes through the clamping setter, so MaxLimit is clamped against whatever
                    // MinLimit holds when this runs, which makes load order matter.
                    if (bSerialize)
                    {
                        sprite.MaxLimit = ConverterHelper.getIntJson(this.Value);
                    }
                    else
                    {
                        sprite.MaxLimit = (int)this.Value;
                    }
                }
            }
        }
    }
}
