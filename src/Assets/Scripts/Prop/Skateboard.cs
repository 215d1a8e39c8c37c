/*
 * Wraps a SkateboardData object so a scene prop can carry it and save it. The data is kept in a
 * serialized field, Initial hands it to the base class, and GetPropertySet lists it as
 * DataProperty. On load, the nested DataProperty puts the value back through Data, which re-runs
 * Initial. That value is either the original object or a JSON-parsed copy.
 */
using UnityEngine;
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Prop
{
    public class Skateboard : GameProp
    {
        [SerializeField]
        private SkateboardData _data;

		public Skateboard()
		{
	
		}

        public SkateboardData Data
        {
            get { return _data; }
            set
            {
				// The field is set first and then Initial runs with the same value.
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
            _data = data as SkateboardData;
        }

        public override void Initial(GamePropBase data)
        {
            // A value of another data type becomes null through the as cast.
            _data = data as SkateboardData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            // The entry is added to the propertySet field after the base call.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Hard-coded full name; keep it in step with the class and namespace.
            return "Brivenex.AC.Prop.Skateboard";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, SkateboardData dirType)
            {
                Name = name;
				Value = dirType;
            }

            public override void LoadData()
            {
                var obj = rece as Skateboard;
                if (obj)
                {
					if(!bSerialize)
					{
						obj.Data = Value as SkateboardData;
					}
					else
					{
						// Value's string form is treated as JSON only when bSerialize is true.
						obj.Data = JsonHelper.DeserializeWithoutD<SkateboardData>(this.Value.ToString());
					}
                }
            }
        }
    }
}
