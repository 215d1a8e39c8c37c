/*
 * Spawns one named game prop when it starts, and exposes that name as an editable property. Start
 * asks a GamePropsController on the same object to generate the prop named by _propName. If the
 * object has no controller, it does nothing. PropNameProperty carries the name, and its LoadData
 * writes the name back onto the receiving behaviour.
 */
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using System.Runtime.CompilerServices;
using Brivenex.AC;
using Brivenex.AC.Controller.Props;
using Brivenex.AC.Prop;

namespace Brivenex.AC.Behaviour.GameProps
{
    public class AnyPropsBehaviour : PropertyReceiver
    {
        /// <summary>
        /// 道具的名称
        /// </summary>
        [HideInInspector, SerializeField]
        private string _propName;

        [ExposeProperty]
        public string PropName
        {
            get { return this._propName; }
            set { this._propName = value; }
        }
        void Start()
        {
            GamePropsController controller = gameObject.GetComponent<GamePropsController>();
            // The controller is looked up on this object only. Without one, no prop appears.
            if (controller)
                controller.GenerateAnyGameProp(_propName, true);
        }

        #region PropertyInfo
        public class PropNameProperty : PropertyData
        {
            public PropNameProperty(string name, string dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                var behaviour = this.rece as AnyPropsBehaviour;
                // If the receiver is not an AnyPropsBehaviour, the stored value is dropped.
                if (behaviour)
                {
                    if (bSerialize)
                    {
                        // A serialized value is turned into text with ToString. A live value is
                        // cast directly and must already be a string.
                        behaviour.PropName = Value.ToString();
                    }
                    else
                    {
                        behaviour.PropName = (string)Value;
                    }
                }
            }

        }
        #endregion
    }
}
