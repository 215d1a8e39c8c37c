/*
 * Prop wrapper around an AvalongData payload. Setting Data stores the payload and reruns Initial,
 * which casts and stores it again before base initialization; SetData only stores it.
 * GetPropertySet adds a DataProperty holding the payload, and DataProperty.LoadData writes a
 * payload back through Data, so loading also reinitializes the prop.
 */
using UnityEngine;
using Brivenex.AC.Data.GameInitData;
using Brivenex.AC.Data;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Manager;
using Brivenex.AC.Effect;
using Brivenex.AC.Helper;
using Brivenex.AC.NewStatus;
using Brivenex.AC.Controller.Bullet.Assist;
using Brivenex.AC.Interface;
using Brivenex.AC.Controller.Bullet;
using Brivenex.AC.Data.GameData;

namespace Brivenex.AC.Prop
{
    public class Avalong : GameProp
    {
        [SerializeField]
        AvalongData _data;

        public AvalongData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                Initial(value);
            }
        }
        
        public override GamePropBase GetData()
        {
			return _data;
        }
        
        public override void SetData(GamePropBase data)
        {
			// The as-cast yields null for data of any other type, which leaves _data null.
			_data = data as AvalongData;
        }
        
        public override void Initial(GamePropBase data)
        {
			_data = data as AvalongData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            // The base call fills the inherited propertySet before this entry is added to it.
            base.GetPropertySet();
            //DataProperty
            propertySet.addProperty(new DataProperty("DataProperty", Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Avalong";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, AvalongData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData ()
            {
				Avalong _self = rece as Avalong;
				if (_self)
				{
                    // Unserialized values are already AvalongData. Serialized ones are parsed from
                    // their string form with JsonHelper.DeserializeWithoutD.
                    if (bSerialize == false)
                    {
                        _self.Data = Value as AvalongData;
                    }
                    else
                    {
                        _self.Data = JsonHelper.DeserializeWithoutD<AvalongData>(Value.ToString());
                    }
				}
			}
        }
    }
}
