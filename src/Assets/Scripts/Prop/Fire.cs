/*
 * Scene component for the fire prop. It holds a FireData, whose Do adds a fire status to the
 * player's range combat service, and exposes it through GetPropertySet so that LoadData can
 * restore it directly or from JSON. FireData itself is declared alongside FireBabyData.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class Fire : GameProp
    {
        [SerializeField]
        private FireData _data;

        public FireData Data
        {
            get { return _data; }
            // Replacing the data goes through Initial, so base initialization runs with the new
            // value.
            set { _data = value; Initial(value); }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = (data) as FireData;
        }

		public override void Initial(GamePropBase data)
		{
			_data = (data) as FireData;
			base.Initial(data);
		}

		public override Common.PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			propertySet.addProperty(new DataProperty("DataProperty", this.Data));
			return propertySet ;
		}

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Fire";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, FireData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                Fire BaseObj = this.rece as Fire;
                if (BaseObj)
                {
                    // bSerialize decides whether Value holds the data object itself or a JSON
                    // string of it.
                    if (!bSerialize)
                    {
                        BaseObj.Data = this.Value as FireData;
                    }
                    else
                    {
                        // Deserializes through JsonHelper and then assigns through the Data
                        // setter, so Initial runs.
                        BaseObj.Data = JsonHelper.DeserializeWithoutD<FireData>(this.Value.ToString());
                    }
                }
            }
        }
    }
}
