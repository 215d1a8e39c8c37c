/*
 * Wraps a TailData object for use as a scene prop. The field stores it, the Data setter calls
 * Initial so the base class receives it, and GetPropertySet exposes it as DataProperty. Reloading
 * goes through the nested DataProperty. Its LoadData casts or JSON-deserializes Value and assigns
 * the result through Data, which runs Initial once more.
 */
using UnityEngine;
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 毛尾巴，主角的头上长出毛耳朵和尾巴，会猎杀人类的狼人才可这样变身。吃沙鹤肉可得
    /// </summary>
    public class Tail : GameProp
    {
        [SerializeField]
        private TailData _data;

		public Tail()
		{
	
		}

        public TailData Data
        {
            get { return _data; }
            set
            {
				// The field is written before Initial, which writes the same value again.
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
            _data = data as TailData;
        }

        public override void Initial(GamePropBase data)
        {
            // The as cast stores null for data that is not a TailData.
            _data = data as TailData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            // The entry is added to the propertySet field under the name DataProperty.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Hard-coded full name; change it together with the class or namespace.
            return "Brivenex.AC.Prop.Tail";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, TailData dirType)
            {
                Name = name;
				Value = dirType;
            }

            public override void LoadData()
            {
                var obj = rece as Tail;
                if (obj)
                {
					// With bSerialize false, Value is used as the TailData itself.
					if(!bSerialize)
					{
						obj.Data = Value as TailData;
					}
					else
					{
						obj.Data = JsonHelper.DeserializeWithoutD<TailData>(this.Value.ToString());
					}
                }
            }
        }
    }
}
