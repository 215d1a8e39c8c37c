/*
 * Holds a ShuQianData object for a scene prop and connects it to the base class and the property
 * system. The Data setter stores the value and runs Initial. GetPropertySet publishes the value as
 * DataProperty. The nested DataProperty.LoadData reverses this on load: it takes Value as the data
 * object, or parses it as JSON when bSerialize is set, and assigns the result through Data.
 */
using UnityEngine;
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 书签，行走世界尽头的时间里，随手捡起了书签，但明明书签里装的是浪漫，为什么却剧痛不止。
    /// </summary>
    public class ShuQian : GameProp
    {
        [SerializeField]
        private ShuQianData _data;

		public ShuQian()
		{
	
		}

        public ShuQianData Data
        {
            get { return _data; }
            set
            {
				// Writing through this setter is what triggers base initialization; SetData skips
				// it.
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
            _data = data as ShuQianData;
        }

        public override void Initial(GamePropBase data)
        {
            // Data of any other type is stored as null after this cast.
            _data = data as ShuQianData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            // The entry is named "DataProperty" and carries the current Data value.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Hard-coded type name that has to follow any rename of the class or namespace.
            return "Brivenex.AC.Prop.ShuQian";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, ShuQianData dirType)
            {
                Name = name;
				Value = dirType;
            }

            public override void LoadData()
            {
                var obj = rece as ShuQian;
                // Nothing is loaded unless the receiver is a ShuQian.
                if (obj)
                {
					if(!bSerialize)
					{
						obj.Data = Value as ShuQianData;
					}
					else
					{
						obj.Data = JsonHelper.DeserializeWithoutD<ShuQianData>(this.Value.ToString());
					}
                }
            }
        }
    }
}
