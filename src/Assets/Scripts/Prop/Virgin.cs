/*
 * A scene prop that carries a VirginData and makes it part of the scene's saved properties. The
 * Data setter and Initial both store the data and call base.Initial, while SetData only stores it.
 * GetPropertySet adds a DataProperty for this data. On load, that property's LoadData pushes the
 * value back through the Data setter, so restoring the prop also re-initialises it.
 */
using Brivenex.AC.Foundation.Attribute;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class Virgin : GameProp
    {
        [SerializeField]
        private VirginData _data;

        public VirginData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                // Any assignment, including one from LoadData, re-runs initialisation.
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
            // Stores null if data is a different prop data type.
            _data = data as VirginData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as VirginData;
            base.Initial(data);
        }
        /// <summary>
        /// 场景属性
        /// </summary>
        /// <returns></returns>
        public override Common.PropertySet GetPropertySet()
        {
            // The base fills propertySet before this entry is added.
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
            return "Brivenex.AC.Prop.Virgin";
        }

        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, VirginData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                // rece holds the object being restored; the as-cast gives null for other types,
                // and the check below also rejects destroyed objects.
                Virgin obj = rece as Virgin;
                if (obj)
                {
                    // When bSerialize is set, Value is read as JSON text and deserialised into a
                    // new VirginData.
                    if (!bSerialize)
                    {
                        obj.Data = Value as VirginData;
                    }
                    else
                    {
                        obj.Data = Helper.JsonHelper.DeserializeWithoutD<VirginData>(Value.ToString());
                    }
                }
            }
        }
    }

}
