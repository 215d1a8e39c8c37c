/*
 * A scene component that holds a TornadoData and saves and restores it through the scene property
 * system. Setting Data, or calling Initial, stores the value and runs the base initialisation;
 * SetData only stores it. GetPropertySet appends a DataProperty that wraps the current data. That
 * property's LoadData later writes the value back onto the receiving object through the Data
 * setter.
 */
using Brivenex.AC.Data;
using UnityEngine;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Prop
{
    [SupportSceneSerialize]
    public class TornadoActiveProp : GameProp
    {
        [SerializeField]
        private TornadoData _data;

        [ExposeProperty]
        public TornadoData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                // The setter re-runs Initial, so assigning Data from LoadData fully initialises
                // the prop, which SetData does not.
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
            // The as-cast stores null when the argument is not a TornadoData.
            _data = data as TornadoData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as TornadoData;
            base.Initial(data);
        }
        /// <summary>
        /// 场景属性
        /// </summary>
        /// <returns></returns>
        public override Common.PropertySet GetPropertySet()
        {
            // The base call fills the inherited propertySet first; this override then appends the
            // data entry to it.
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
            // A string kept equal to this class's namespace and name.
            return "Brivenex.AC.Prop.TornadoActiveProp";
        }

        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, TornadoData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                TornadoActiveProp obj = rece as TornadoActiveProp;
                // Unity's bool conversion is false for null and for destroyed objects, so nothing
                // is loaded in those cases.
                if (obj)
                {
                    // Without bSerialize, Value already holds the object; with it, Value is JSON
                    // text that is deserialised into a new TornadoData.
                    if (!bSerialize)
                    {
                        obj.Data = Value as TornadoData;
                    }
                    else
                    {
                        obj.Data = Helper.JsonHelper.DeserializeWithoutD<TornadoData>(Value.ToString());
                    }
                }
            }
        }
    }

}
