/*
 * Scene-side GameProp wrapper for a LittleBlueUmbrellaData. The Data setter stores the value and
 * calls Initial, which re-casts it and passes it to the base. GetData and SetData read and write
 * the field as GamePropBase. GetPropertySet appends a DataProperty, and its LoadData later feeds a
 * stored value back through Data.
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
    public class LittleBlueUmbrella : GameProp
    {
        [UnityEngine.SerializeField]
        private LittleBlueUmbrellaData _data;
        public LittleBlueUmbrellaData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                // Going through Initial lets the base Initial receive the same data.
                Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            // Skips Initial, and a value that is not a LittleBlueUmbrellaData leaves null.
            _data = data as LittleBlueUmbrellaData;
        }
        public override void Initial(GamePropBase data)
        {
            _data = data as LittleBlueUmbrellaData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // The base call fills the inherited propertySet, and the data entry is added after it.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.LittleBlueUmbrella";
        }
        public class DataProperty : PropertyData
        {
            public DataProperty(string name, LittleBlueUmbrellaData dirType) {
                this.Name = name; this.Value = dirType;
            }
            public override void LoadData()
            {
                LittleBlueUmbrella p = this.rece as LittleBlueUmbrella;
                if (p)
                {
                    // The stored object is assigned directly unless bSerialize is set, in which
                    // case its string is deserialized as JSON.
                    if (!bSerialize)
                        p.Data = this.Value as LittleBlueUmbrellaData;
                    else
                        p.Data = JsonHelper.DeserializeWithoutD<LittleBlueUmbrellaData>(this.Value.ToString());
                }
            }
        }
    }
}
