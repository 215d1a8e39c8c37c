/*
 * Stores a MoveModel and a MoveType on a Unity component, and lets the property system save and
 * restore the MoveModel. GetPropertySet adds one "MoveModel" entry that wraps the current Data. On
 * load, MoveModelProperty.LoadData writes the value back into the receiving MoveConfig. It assigns
 * the object directly, or deserializes its string form from JSON when bSerialize is set.
 */
using System;
using System.Xml.Serialization;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Foundation.Formation;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Brivenex.AC.Behaviour.Config
{
    [Serializable]
    public class MoveConfig : ConfigData
    {
        public MoveConfig()
        {
        }
        /// <summary>
        /// Unity serializes this field but hides it in the Inspector; it is read and written
        /// through the Data property instead.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private MoveModel _data;
        public MoveType Type;
        [ExposeProperty]
        public MoveModel Data
        {
            get { return _data; }
            set
            {
                {
                    _data = value;
                }
            }
        }
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // Uses the inherited propertySet field that the base call above prepares; the base
            // call's return value is discarded.
            propertySet.addProperty(new MoveModelProperty("MoveModel", Data));

            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.Config.MoveConfig";
        }
        public class MoveModelProperty : PropertyData
        {
            public MoveModelProperty(string name, MoveModel dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                MoveConfig eb = rece as MoveConfig;
                // Unity's bool conversion skips loading when the receiver is null, destroyed or
                // not a MoveConfig.
                if (eb)
                {
                    if (!this.bSerialize)
                    {
                        // The value is assigned by reference; if it is not a MoveModel, the `as`
                        // cast leaves Data null.
                        eb.Data = this.Value as MoveModel;
                    }
                    else
                    {
                        ((MoveConfig)rece).Data = JsonHelper.DeserializeWithoutD<MoveModel>(this.Value.ToString());
                    }
                }
            }
        }
    }
}
