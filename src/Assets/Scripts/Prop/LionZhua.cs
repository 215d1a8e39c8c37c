/*
 * Scene-side GameProp wrapper for a LionZhuaData. Data assignment stores the value and calls
 * Initial, which re-casts it and forwards it to the base. GetData and SetData expose the field as
 * GamePropBase. GetPropertySet registers a DataProperty whose LoadData restores the data onto the
 * prop.
 */
using Spine.Unity;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Foundation;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Prop
{
    public class LionZhua : GameProp
    {
        [UnityEngine.SerializeField]
        private LionZhuaData _data;
        public LionZhuaData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            // Only sets the field; another prop type becomes null through the cast, and no Initial
            // runs.
            _data = data as LionZhuaData;
        }
        public override void Initial(GamePropBase data)
        {
            _data = data as LionZhuaData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            // Base call for its work on the shared propertySet before the data entry is appended.
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.LionZhua";
        }
        public class DataProperty : PropertyData
        {
            public DataProperty(string name, LionZhuaData dirType) {
                this.Name = name; this.Value = dirType;
            }
            public override void LoadData()
            {
                LionZhua p = this.rece as LionZhua;
                if (p)
                {
                    // bSerialize picks direct assignment of Value or JSON deserialization of its
                    // string.
                    if (!bSerialize)
                        p.Data = this.Value as LionZhuaData;
                    else
                        p.Data = JsonHelper.DeserializeWithoutD<LionZhuaData>(this.Value.ToString());
                }
            }
        }
    }
}
