/*
 * A hall entrance tied to a scene group number, enabled only while that group has not yet been
 * played. Awake sets IsEnabled from SceneManager.PlayedGroup, and every real change of IsEnabled
 * raises OnPortalEnableChanged. Group and IsEnabled are saved and restored through GetPropertySet
 * and the nested property classes.
 */
using Brivenex.AC.Behaviour.GameProps;
using Brivenex.AC.Controller;
using Brivenex.AC.Manager;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using UnityEngine;


namespace Brivenex.AC.Behaviour.Gate
{
    [ExecuteInEditMode]
    public class HallPortalBehaviour : PropertyReceiver
    {
        public event System.EventHandler OnPortalEnableChanged;
        [SerializeField]
        [HideInInspector]
        private int _group = 1;

        [ExposeProperty]
        public int Group
        {
            get { return _group; }
            set { _group = value; }
        }

        [SerializeField]
        [HideInInspector]
        private bool _isEnabled = true;

        [ExposeProperty]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                // OnPortalEnableChanged fires only when the value actually changes.
                bool change = _isEnabled != value;
                _isEnabled = value;

                if (change && OnPortalEnableChanged != null)
                {
                    OnPortalEnableChanged(this, System.EventArgs.Empty);
                }
            }
        }

        // Use this for initialization
        private void Awake()
        {
            // Example: with PlayedGroup holding 1 and 2, a portal for group 2 starts disabled and
            // one for group 3 starts enabled.
            IsEnabled = !SceneManager.Instance.PlayedGroup.Contains(Group);
        }

        /// <summary>
        /// Calls the base, then appends Group and IsEnabled to propertySet in that order before
        /// returning it.
        /// </summary>
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new GroupProperty("Group", Group));
            propertySet.addProperty(new IsEnabledProperty("IsEnabled", IsEnabled));
            return propertySet;
        }
        public class GroupProperty : PropertyData
        {
            public GroupProperty(string name, int dirType)
            {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// Serialized values are read through ConverterHelper.getIntJson; live values are
            /// unboxed as int.
            /// </summary>
            public override void LoadData()
            {
                HallPortalBehaviour comp = rece as HallPortalBehaviour;
                if (comp)
                {
                    if (bSerialize)
                    {
                        comp.Group = ConverterHelper.getIntJson(Value);
                    }
                    else
                    {
                        comp.Group = (int)Value;
                    }
                }
            }
        }
        public class IsEnabledProperty : PropertyData
        {
            public IsEnabledProperty(string name, bool dirType)
            {
                Name = name;
                Value = dirType;
            }

            /// <summary>
            /// Goes through the IsEnabled setter, so a restored value that differs raises
            /// OnPortalEnableChanged.
            /// </summary>
            public override void LoadData()
            {
                HallPortalBehaviour comp = rece as HallPortalBehaviour;
                if (comp)
                {
                    if (bSerialize)
                    {
                        comp.IsEnabled = ConverterHelper.getBoolJson(Value);
                    }
                    else
                    {
                        comp.IsEnabled = (bool)Value;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a fixed string, so it does not follow a rename of the class.
        /// </summary>
        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.Gate.HallPortalBehaviour";
        }
    }
}
