/*
 * Scene-side GameProp wrapper for a LionData. The Data setter stores the value and runs Initial,
 * and GetData and SetData expose it as GamePropBase. GetPropertySet appends a DataProperty. On
 * restore, that property's LoadData assigns either the stored object or its JSON-deserialized form
 * back through Data.
 */
using Spine.Unity;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Foundation;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller;
using Brivenex.AC.Service.Move;

namespace Brivenex.AC.Prop
{
    public class Lion : GameProp
    {
        [UnityEngine.SerializeField]
        private LionData _data;
        public LionData Data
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
            // As cast only: a non-LionData argument leaves _data null, and Initial is skipped.
            _data = data as LionData;
        }
        public override void Initial(GamePropBase data)
        {
            _data = data as LionData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            // Called for its side effect on the inherited propertySet; its result is discarded.
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Lion";
        }
        public class DataProperty : PropertyData
        {
            public DataProperty(string name, LionData dirType) {
                this.Name = name; this.Value = dirType;
            }
            public override void LoadData()
            {
                // Loads nothing when rece is not a Lion, because the cast gives null.
                Lion p = this.rece as Lion;
                if (p)
                {
                    if (!bSerialize)
                        p.Data = this.Value as LionData;
                    else
                        p.Data = JsonHelper.DeserializeWithoutD<LionData>(this.Value.ToString());
                }
            }
        }
    }
}
