/*
 * A scene prop that wraps a WanShengJieData so the data can be saved with the scene and restored
 * later. Initial and the Data setter store the data and then run base.Initial; SetData stores it
 * without initialising. GetPropertySet adds one DataProperty entry. That entry's LoadData assigns
 * its value back through Data, either as the stored object or deserialised from JSON text,
 * depending on bSerialize.
 */
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class WanShengJie : GameProp
    {
        [SerializeField]
        private WanShengJieData _data;

        public WanShengJieData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                // Because the setter calls Initial, restoring data through LoadData also
                // initialises the prop.
                Initial(value);
            }
        }

        /// <summary>
        /// 得到道具数据类型
        /// </summary>
        /// <returns></returns>
        public override GamePropBase GetData()
        {
            return Data;
        }
        public override void SetData(GamePropBase data)
        {
            // The as-cast leaves _data null when the argument is not a WanShengJieData.
            _data = data as WanShengJieData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as WanShengJieData;
            base.Initial(data);
        }
        /// <summary>
        /// 场景属性
        /// </summary>
        /// <returns></returns>
        public override Common.PropertySet GetPropertySet()
        {
            // Called for its effect of preparing the inherited propertySet, to which this data
            // entry is then added.
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        /// <summary>
        /// 类型时候
        /// </summary>
        /// <returns></returns>
        public override string GetFullName()
        {
            // Returns the namespace-qualified class name as a fixed string.
            return "Brivenex.AC.Prop.WanShengJie";
        }

        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, WanShengJieData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                WanShengJie obj = rece as WanShengJie;
                // This is false for null or destroyed Unity objects, which skips the load.
                if (obj)
                {
                    if (!bSerialize)
                    {
                        obj.Data = Value as WanShengJieData;
                    }
                    else
                    {
                        // In the serialised case Value holds JSON text, converted here into a new
                        // WanShengJieData.
                        obj.Data = Helper.JsonHelper.DeserializeWithoutD<WanShengJieData>(Value.ToString());
                    }
                }
            }
        }
    }

}
