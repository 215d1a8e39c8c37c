/*
 * Scene-side GameProp wrapper for a HunYuanUnbrallerData. Assigning Data stores it and runs
 * Initial so the base also receives it, while GetData and SetData read and write the field as
 * GamePropBase. GetPropertySet registers a DataProperty whose LoadData later restores the data
 * onto the prop.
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
    public class HunYuanUnbraller : GameProp
    {
        [UnityEngine.SerializeField]
        private HunYuanUnbrallerData _data;
        public HunYuanUnbrallerData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                // Initial re-casts value into _data before calling the base Initial, so the field
                // ends up set either way.
                Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            // Sets only the field, without Initial; a mismatched type yields null.
            _data = data as HunYuanUnbrallerData;
        }
        public override void Initial(GamePropBase data)
        {
            _data = data as HunYuanUnbrallerData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.HunYuanUnbraller";
        }
        public class DataProperty : PropertyData
        {
            public DataProperty(string name, HunYuanUnbrallerData dirType) {
                this.Name = name; this.Value = dirType;
            }
            public override void LoadData()
            {
                HunYuanUnbraller p = this.rece as HunYuanUnbraller;
                if (p)
                {
                    // With bSerialize set, Value holds a JSON string that is deserialized into a
                    // new data object; otherwise the object itself is assigned.
                    if (!bSerialize)
                        p.Data = this.Value as HunYuanUnbrallerData;
                    else
                        p.Data = JsonHelper.DeserializeWithoutD<HunYuanUnbrallerData>(this.Value.ToString());
                }
            }
        }
    }
}
