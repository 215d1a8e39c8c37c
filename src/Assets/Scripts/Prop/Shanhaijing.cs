/*
 * Wraps a ShanhaijingData object so the prop can sit in a scene and be saved. The data lives in a
 * serialized field, the Data setter hands it to the base Initial, and GetPropertySet exposes it
 * under the name DataProperty. On load, the nested DataProperty writes either the stored object or
 * a JSON copy back through the Data setter, so base initialization runs again.
 */
using UnityEngine;
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 山海经
    /// </summary>
    public class Shanhaijing : GameProp
    {
        [SerializeField]
        private ShanhaijingData _data;

		public Shanhaijing()
		{
	
		}

        public ShanhaijingData Data
        {
            get { return _data; }
            // SetData stores the value without calling Initial; only this setter and Initial
            // itself reach the base class.
            set
            {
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
            _data = data as ShanhaijingData;
        }

        public override void Initial(GamePropBase data)
        {
            // The as cast turns data of any other type into null here.
            _data = data as ShanhaijingData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            // The base call's return value is dropped; the data entry is added to the propertySet
            // field instead.
            base.GetPropertySet();

            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // This hard-coded name must match the namespace and class if either is renamed.
            return "Brivenex.AC.Prop.Shanhaijing";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, ShanhaijingData dirType)
            {
                Name = name;
				Value = dirType;
            }

            public override void LoadData()
            {
                var obj = rece as Shanhaijing;
                if (obj)
                {
					// Without serialization, Value already holds the data object; otherwise its
					// string form is parsed as JSON.
					if(!bSerialize)
					{
						obj.Data = Value as ShanhaijingData;
					}
					else
					{
						obj.Data = JsonHelper.DeserializeWithoutD<ShanhaijingData>(this.Value.ToString());
					}
                }
            }
        }
    }


   
}
