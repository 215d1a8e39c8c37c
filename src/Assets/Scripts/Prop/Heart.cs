/*
 * Scene-side GameProp wrapper for a HeartData. The Data setter stores the value and runs Initial,
 * which re-casts it and forwards it to the base. GetData and SetData expose the same field as
 * GamePropBase. GetPropertySet adds a DataProperty so a stored value can later be fed back through
 * Data.
 */
using Spine.Unity;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller;
using Brivenex.AC.Service.RangeCombat;

namespace Brivenex.AC.Prop
{
    public class Heart : GameProp
    {
        [UnityEngine.SerializeField]
        private HeartData _data;
        public HeartData Data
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
            // Skips Initial, unlike the Data setter. A value of another type becomes null through
            // the as cast.
            _data = data as HeartData;
        }
        public override void Initial(GamePropBase data)
        {
            _data = data as HeartData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            // Called only for its work on the inherited propertySet; its return value is unused.
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Heart";
        }
        public class DataProperty : PropertyData
        {
            public DataProperty(string name, HeartData dirType) {
                this.Name = name; this.Value = dirType;
            }
            public override void LoadData()
            {
                Heart p = this.rece as Heart;
                // The bool test on p stops loading when rece is not a Heart.
                if (p)
                {
                    if (!bSerialize)
                        p.Data = this.Value as HeartData;
                    else
                        p.Data = JsonHelper.DeserializeWithoutD<HeartData>(this.Value.ToString());
                }
            }
        }
    }
}
