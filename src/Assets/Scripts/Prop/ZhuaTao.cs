/*
 * Scene-side prop that wraps a ZhuaTaoData and exposes it through the property-set mechanism so it
 * can be saved and restored. Assigning Data, or loading it back through DataProperty, runs
 * Initial, which stores the data and then lets the base class initialise from it.
 */
using System;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using UnityEngine;


namespace Brivenex.AC.Prop
{

    /// <summary>
    /// 封装数据ZhuaTaoData，对Data操作都为对data的封装
    /// 提供接口让数据属性读取ZhuaTaoData对象
    /// </summary>
    public class ZhuaTao : GameProp
    {
        [SerializeField]
        private ZhuaTaoData _data;

        #region Property

        public ZhuaTaoData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                // Setting through this property re-runs Initial; SetData below stores the value
                // without it.
                Initial(value);
            }
        }
        #endregion

        #region Function

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            // The as cast leaves _data null when data is not a ZhuaTaoData.
            _data = data as ZhuaTaoData; ;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as ZhuaTaoData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        #endregion
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.ZhuaTao";
        }
        public class DataProperty : PropertyData
        {
            public DataProperty(String name, ZhuaTaoData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                ZhuaTao c = rece as ZhuaTao;
                if (c)
                {
                    // Unless bSerialize is set, Value already holds the data object; otherwise it
                    // holds JSON text that is deserialized first.
                    if (!bSerialize)
                        c.Data = Value as ZhuaTaoData;
                    else
                        c.Data = JsonHelper.DeserializeWithoutD<ZhuaTaoData>(Value.ToString());
                }
            }
        }
    }
}
