/*
 * Hosts a StrongShieldData object on a scene prop. The Data setter stores it and calls Initial,
 * which passes it to the base class. GetPropertySet adds it under the name DataProperty so the
 * prop's state can be saved. During load, the nested DataProperty resolves the value and writes it
 * back through Data, so initialization repeats. The value is the stored object when bSerialize is
 * false and JSON parsed from Value when it is true.
 */
using UnityEngine;
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 坚固的盾，重明护盾可抵御火焰伤害。得到重明护盾的角色将无法通过有红莲业火的无限坡道。
    /// </summary>
    public class StrongShield : GameProp
    {
        [SerializeField]
        private StrongShieldData _data;

		public StrongShield()
		{
	
		}

        public StrongShieldData Data
        {
            get { return _data; }
            set
            {
				// Setting the field here and again in Initial leaves both holding the same value.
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
            _data = data as StrongShieldData;
        }

        public override void Initial(GamePropBase data)
        {
            // The cast gives null if the data is not a StrongShieldData.
            _data = data as StrongShieldData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            // The value is published under the name the nested loader expects.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Hard-coded full name that has to match the real type.
            return "Brivenex.AC.Prop.StrongShield";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, StrongShieldData dirType)
            {
                Name = name;
				Value = dirType;
            }

            public override void LoadData()
            {
                var obj = rece as StrongShield;
                // LoadData returns without effect unless the receiver is a StrongShield.
                if (obj)
                {
					if(!bSerialize)
					{
						obj.Data = Value as StrongShieldData;
					}
					else
					{
						obj.Data = JsonHelper.DeserializeWithoutD<StrongShieldData>(this.Value.ToString());
					}
                }
            }
        }
    }
}
