/*
 * Registers with OverLayManager from Awake until OnDestroy and controls the sorting order of its
 * child renderers on the OverLay sorting layer. Awake moves all child renderers to OverLay when
 * CanBeOverlay is set, then keeps only the renderers that are on OverLay. Setting OrderInOverLay
 * writes that order to each kept renderer. LocalHorizon is an exposed float that is saved and
 * restored through the PropertyReceiver property set.
 */
using System.Collections.Generic;
using System.Linq;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using UnityEngine;

namespace Brivenex.AC.Behaviour
{
    public class OverLayBehaviour : PropertyReceiver
    {
        [HideInInspector]
        [SerializeField]
        private float _localHorizon;

        /// <summary>
        /// The last order assigned; it is not read back from the renderers.
        /// </summary>
        private int _orderInOverLayLayer;

        private List<Renderer> _renderers;

        public bool CanBeOverlay;

        public List<Renderer> Renderers { get { return _renderers; } }

        private void Awake()
        {
            _renderers = new List<Renderer>();

            // Inactive children are left out, because no includeInactive flag is passed.
            var renderers = GetComponentsInChildren<Renderer>().ToList();

            // CanBeOverlay is only read here, so changing it after Awake has no effect.
            if (CanBeOverlay)
            {
                foreach (var component in renderers)
                {
                    component.sortingLayerName = "OverLay";
                }
            }

            if (renderers != null)
            {
                foreach (var component in renderers)
                {
                    if (component == null)
                    {
                        continue;
                    }

                    // Renderers already on OverLay are kept even when CanBeOverlay is false.
                    if (component.sortingLayerName == "OverLay")
                    {
                        _renderers.Add(component);
                    }
                }
            }

            // Registration happens in Awake, so the manager knows this object before any Start
            // runs.
            OverLayManager.Instance.Add(this);
        }

        private void OnDestroy()
        {
            OverLayManager.Instance.Remove(this);
        }

        /// <summary>
        /// 本地地平线
        /// </summary>
        [ExposeProperty]
        public float LocalHorizon
        {
            get
            {
                return _localHorizon;
            }

            set
            {
                _localHorizon = value;
            }
        }
        /// <summary>
        /// Not added to the property set, so it is not saved the way LocalHorizon is.
        /// </summary>
        public int OrderInOverLay
        {
            get
            {
                return _orderInOverLayLayer;
            }

            set
            {
                _orderInOverLayLayer = value;
                // Renderers destroyed since Awake test false and are skipped.
                foreach (var renderer in _renderers)
                {
                    if (!renderer)
                    {
                        continue;
                    }

                    renderer.sortingOrder = value;
                }
            }
        }

        public override Brivenex.AC.Common.PropertySet GetPropertySet()
        {
            // The base result is discarded, and the inherited propertySet is returned with
            // LocalHorizon added.
            base.GetPropertySet();
            propertySet.addProperty(new LocalHorizonProperty("LocalHorizon", LocalHorizon));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.OverLayBehaviour";
        }

        /// <summary>
        /// 本地地平线属性声明
        /// </summary>
        public class LocalHorizonProperty : PropertyData
        {
            public LocalHorizonProperty(string name, float dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            /// <summary>
            /// 加载属性
            /// </summary>
            public override void LoadData()
            {
                var sprite = rece as OverLayBehaviour;
                if (sprite)
                {
                    // bSerialize chooses a JSON-converted float; otherwise Value is unboxed as a
                    // float.
                    if (bSerialize)
                    {
                        sprite.LocalHorizon = ConverterHelper.getFloatJson(this.Value);
                    }
                    else
                    {
                        sprite.LocalHorizon = (float)this.Value;
                    }
                }
            }
        }
    }
}
