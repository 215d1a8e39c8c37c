/*
 * Carries a ShihuaData object for a scene prop. Assigning through Data stores it and runs Initial,
 * which passes it to the base class. GetPropertySet adds it to the property set under DataProperty
 * so it can be saved. The nested DataProperty restores it on load, from the stored object or from
 * JSON text, and always goes back through the Data setter.
 */
using UnityEngine;
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 石化牢笼，被奇怪的宫殿女人石化后施加了一个石化牢笼，让玩家感到前所未有的行动不便。
    /// </summary>
    public class Shihua : GameProp
    {
        [SerializeField]
        private ShihuaData _data;

		public Shihua()
		{
	
		}

        public ShihuaData Data
        {
            get { return _data; }
            set
            {
				// Initial receives the same value, so base setup always follows a replacement made
				// here.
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
            _data = data as ShihuaData;
        }

        public override void Initial(GamePropBase data)
        {
            // The as cast yields null for data of another type.
            _data = data as ShihuaData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            // The base call's result is not used; the field propertySet receives this entry.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Must stay equal to the real namespace and class name.
            return "Brivenex.AC.Prop.Shihua";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, ShihuaData dirType)
            {
                Name = name;
				Value = dirType;
            }

            public override void LoadData()
            {
                var obj = rece as Shihua;
                if (obj)
                {
					// bSerialize picks between using Value directly and deserializing its string
					// form.
					if(!bSerialize)
					{
						obj.Data = Value as ShihuaData;
					}
					else
					{
						obj.Data = JsonHelper.DeserializeWithoutD<ShihuaData>(this.Value.ToString());
					}
                }
            }
        }
    }
}
