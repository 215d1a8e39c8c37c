/*
 * A scene prop that keeps a ZhanTieJianData and exposes it to scene saving and loading. Assigning
 * Data or calling Initial stores the data and runs base.Initial, whereas SetData only stores it.
 * GetPropertySet registers a DataProperty around the data. When the scene loads, that property's
 * LoadData hands the value back to the prop through the Data setter, so the prop is initialised
 * again.
 */
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class ZhanTieJian : GameProp
    {
        [SerializeField]
        private ZhanTieJianData _data;

        public ZhanTieJianData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                // Every assignment here, including from LoadData, runs Initial as well.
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
            // _data becomes null if the argument is some other data type.
            _data = data as ZhanTieJianData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as ZhanTieJianData;
            base.Initial(data);
        }
        /// <summary>
        /// 场景属性
        /// </summary>
        /// <returns></returns>
        public override Common.PropertySet GetPropertySet()
        {
            // The inherited propertySet is filled by the base call before the data entry is
            // appended.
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
            // A literal string matching this class's namespace and name.
            return "Brivenex.AC.Prop.ZhanTieJian";
        }

        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, ZhanTieJianData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                ZhanTieJian obj = rece as ZhanTieJian;
                // Unity treats null and destroyed objects as false here, so the load is skipped
                // for them.
                if (obj)
                {
                    if (!bSerialize)
                    {
                        obj.Data = Value as ZhanTieJianData;
                    }
                    else
                    {
                        // With bSerialize set, Value is JSON text and becomes a new
                        // ZhanTieJianData here.
                        obj.Data = Helper.JsonHelper.DeserializeWithoutD<ZhanTieJianData>(Value.ToString());
                    }
                }
            }
        }
    }

}
