/*
 * Links a TiggerMachineData object to a scene prop. The serialized field holds it, and the Data
 * setter stores it and calls Initial so the base class receives it. GetPropertySet adds it as a
 * DataProperty entry. On load, that nested class assigns back through Data, using the stored
 * object when bSerialize is false or a JSON-parsed copy when it is true.
 */
using UnityEngine;
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Prop
{
    public class TiggerMachine : GameProp
    {
        [SerializeField]
        private TiggerMachineData _data;

		public TiggerMachine()
		{
	
		}

        public TiggerMachineData Data
        {
            get { return _data; }
            set
            {
				// Assigning here is followed by Initial, which stores the same value and then
				// calls the base version.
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
            _data = data as TiggerMachineData;
        }

        public override void Initial(GamePropBase data)
        {
            // The cast leaves _data null for any other data type.
            _data = data as TiggerMachineData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            // The base call's return value is not used; the entry goes into the propertySet field.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Hard-coded full type name that must match the real class and namespace.
            return "Brivenex.AC.Prop.TiggerMachine";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, TiggerMachineData dirType)
            {
                Name = name;
				Value = dirType;
            }

            public override void LoadData()
            {
                var obj = rece as TiggerMachine;
                // LoadData does nothing when the receiver is not a TiggerMachine.
                if (obj)
                {
					if(!bSerialize)
					{
						obj.Data = Value as TiggerMachineData;
					}
					else
					{
						obj.Data = JsonHelper.DeserializeWithoutD<TiggerMachineData>(this.Value.ToString());
					}
                }
            }
        }
    }
}
