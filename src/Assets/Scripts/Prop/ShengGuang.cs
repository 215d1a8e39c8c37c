/*
 * Binds a ShengGuangData payload to a scene prop. The field keeps the data, the Data setter
 * forwards it to the base Initial, and GetPropertySet adds it as a DataProperty entry for saving.
 * When loaded, the nested DataProperty assigns back through the Data setter. It uses either the
 * original object or one deserialized from JSON, depending on bSerialize.
 */
using UnityEngine;
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 镇魂棒的子弹发射出去后随机产生无数条圣光，旋转一段时间攻击。
    /// </summary>
    public class ShengGuang : GameProp
    {
        [SerializeField]
        private ShengGuangData _data;

		public ShengGuang()
		{
	
		}

        public ShengGuangData Data
        {
            get { return _data; }
            set
            {
				// The field is set before Initial runs, although Initial assigns it again from the
				// same value.
				_data = value;
				Initial (value);
            }
        }

  
        public override GamePropBase GetData()
        {
            return _data;
        }


        public override void SetData(GamePropBase data)
        {
            _data = data as ShengGuangData;
        }

        public override void Initial(GamePropBase data)
        {
            // Any data that is not a ShengGuangData leaves _data null after this cast.
            _data = data as ShengGuangData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            // The entry name "DataProperty" is what pairs this value with the nested loader.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Hard-coded full type name; it must be updated if the class or namespace changes.
            return "Brivenex.AC.Prop.ShengGuang";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, ShengGuangData dirType)
            {
                Name = name;
				Value = dirType;
            }

            public override void LoadData()
            {
                // A receiver that is missing or of another prop type makes LoadData do nothing.
                var obj = rece as ShengGuang;
                if (obj)
                {
					if(!bSerialize)
					{
						obj.Data = Value as ShengGuangData;
					}
					else
					{
						// The serialized path builds a new data object from the JSON text in
						// Value.
						obj.Data = JsonHelper.DeserializeWithoutD<ShengGuangData>(this.Value.ToString());
					}
                }
            }
        }
    }
}
