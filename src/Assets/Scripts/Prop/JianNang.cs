/*
 * Scene-side GameProp wrapper for a JianNangData. The Data setter stores it and runs Initial, and
 * GetData and SetData expose it as GamePropBase. GetPropertySet appends a DataProperty carrying
 * the data. That property's LoadData assigns a stored value back through Data, so Initial runs on
 * restore too.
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
    public class JianNang : GameProp
    {
        [UnityEngine.SerializeField]
        private JianNangData _data;
        public JianNangData Data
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
            // Leaves _data null when the argument is not a JianNangData, and does not call
            // Initial.
            _data = data as JianNangData;
        }
        public override void Initial(GamePropBase data)
        {
            _data = data as JianNangData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            // Refreshes the inherited propertySet before the data entry is added to it.
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.JianNang";
        }
        public class DataProperty : PropertyData
        {
            public DataProperty(string name, JianNangData dirType) {
                this.Name = name; this.Value = dirType;
            }
            public override void LoadData()
            {
                // A failed cast makes the bool test on p false, and nothing is loaded.
                JianNang p = this.rece as JianNang;
                if (p)
                {
                    if (!bSerialize)
                        p.Data = this.Value as JianNangData;
                    else
                        p.Data = JsonHelper.DeserializeWithoutD<JianNangData>(this.Value.ToString());
                }
            }
        }
    }
}
