/*
 * Keeps a SwordData object on a scene prop and ties it to the base class and the property set. The
 * Data setter assigns it and runs Initial. GetPropertySet adds the value as DataProperty for
 * saving. When properties load, the nested DataProperty assigns back through Data. The value is
 * the stored object directly or a copy deserialized from JSON text, depending on bSerialize.
 */
using UnityEngine;
using Holoville.HOTween;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 精神气力具象化的剑，围绕游戏角色旋转，攻击附近的怪物，但不增加范围
    /// </summary>
    public class Sword : GameProp
    {
        [SerializeField]
        private SwordData _data;
        
		public Sword()
		{
	
		}

        public SwordData Data
        {
            get { return _data; }
            set
            {
				// Going through this setter re-runs base initialization; SetData only stores the
				// value.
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
            _data = data as SwordData;
        }

        public override void Initial(GamePropBase data)
        {
            // Data of another type leaves _data null after the cast.
            _data = data as SwordData;
            base.Initial(data);
        }

        public override Common.PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            // The entry carries the current Data under the name DataProperty.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // Hard-coded type name that must follow any rename.
            return "Brivenex.AC.Prop.Sword";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, SwordData dirType)
            {
                Name = name;
				Value = dirType;
            }

            public override void LoadData()
            {
                var obj = rece as Sword;
                if (obj)
                {
					if(!bSerialize)
					{
						obj.Data = Value as SwordData;
					}
					else
					{
						// This path builds a fresh SwordData from Value's string form.
						obj.Data = JsonHelper.DeserializeWithoutD<SwordData>(this.Value.ToString());
					}
                }
            }
        }
    }
}
