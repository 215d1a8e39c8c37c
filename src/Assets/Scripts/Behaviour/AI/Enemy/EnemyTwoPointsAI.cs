/*
 * Patrols between (-MaxWidth, MaxHeight) and (MaxWidth, MaxHeight) with z 0, sending path-finding
 * to the opposite end on each arrival. With the defaults 22 and 10, the first leg heads to
 * (22,10), then the enemy alternates. MaxWidth and MaxHeight are exposed through the property set
 * and written back by the nested PropertyData classes.
 */
using UnityEngine;
using Brivenex.AC.AI;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;

namespace Brivenex.AC.Behaviour.AI.Enemy
{
    /// <summary>
    /// 在两个点之间来回巡
    /// </summary>
    public class EnemyTwoPointsAI : AiBase
    {

        [SerializeField, HideInInspector]
        private float _maxWidth = 22;

        [SerializeField, HideInInspector]
        private float _maxHeight = 10;

        /// <summary>
        /// True when the enemy is at, or about to snap to, the left end.
        /// </summary>
        private bool _isLeft;

        [ExposeProperty]
        public float MaxWidth
        {
            get { return _maxWidth; }
            set { _maxWidth = value; }
        }

        [ExposeProperty]
        public float MaxHeight
        {
            get { return _maxHeight; }
            set { _maxHeight = value; }
        }

        private void Start()
        {
            _isLeft = true;
            var y=MaxHeight;
            float x = _isLeft ? -MaxWidth : MaxWidth;
            // x is -MaxWidth here, so the first target is the right end, (MaxWidth, MaxHeight).
            PathFindingAi.GoToPosition(new Vector3(-x, y));
            _isLeft = !_isLeft;
            PathFindingAi.OnTargetArrived += (o, e) =>
            {
                GoToTarget();
            };
        }

        private void GoToTarget()
        {
            var y = MaxHeight;
            float x = _isLeft ? -MaxWidth : MaxWidth;
            // Snaps exactly onto the end just reached, removing any offset left by path-finding,
            // before the next leg starts.
            transform.position = new Vector3(x, y);
            PathFindingAi.GoToPosition(new Vector3(-x, y));
            _isLeft = !_isLeft;
        }

        /// <summary>
        /// Calls the base first, then appends MaxWidth and MaxHeight to the inherited propertySet.
        /// </summary>
        public override Brivenex.AC.Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            this.propertySet.addProperty(new MaxWidthProperty("MaxWidth", MaxWidth));
            this.propertySet.addProperty(new MaxHeightProperty("MaxHeight", MaxHeight));
            return this.propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.AI.Enemy.EnemyTwoPointsAI";
        }

        /// <summary>
        /// LoadData parses Value from JSON when bSerialize is set, otherwise casts it, and writes
        /// it to MaxWidth.
        /// </summary>
        public class MaxWidthProperty : PropertyData
        {
            public MaxWidthProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                EnemyTwoPointsAI etpa = rece as EnemyTwoPointsAI;
                if (etpa)
                {
                    if (bSerialize)
                    {
                        etpa.MaxWidth = Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        etpa.MaxWidth = (float)Value;
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as MaxWidthProperty, writing to MaxHeight.
        /// </summary>
        public class MaxHeightProperty : PropertyData
        {
            public MaxHeightProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                EnemyTwoPointsAI etpa = rece as EnemyTwoPointsAI;
                if (etpa)
                {
                    if (bSerialize)
                    {
                        etpa.MaxHeight = Helper.ConverterHelper.getFloatJson(Value);
                    }
                    else
                    {
                        etpa.MaxHeight = (float)Value;
                    }
                }
            }
        }
    }
}
