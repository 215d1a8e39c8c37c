/*
 * Wraps a mask prop whose data object, when activated, sets the double-effect flag on the player's
 * equip-props behaviour and clears it again on undo. The component side keeps one
 * Mask_of_Lich_KingData in a serialized field. Assigning Data stores it and runs Initial, which
 * also passes it to the base prop. GetPropertySet adds a DataProperty that carries that object.
 * DataProperty.LoadData later writes a value back through Data, either the object as it is or,
 * when bSerialize is set, one rebuilt from its string form.
 */
using Brivenex.AC.Behaviour.Player;
using Brivenex.AC.Common;
using Brivenex.AC.Helper;
using System;
using UnityEngine;

namespace Brivenex.AC.Prop
{

    public class Mask_of_Lich_King : GameProp
    {
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, Mask_of_Lich_KingData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                // The as-cast gives null when rece is not this prop type, and Unity's bool
                // conversion then skips the whole load, so the property does nothing on another
                // prop.
                Mask_of_Lich_King factory = rece as Mask_of_Lich_King;
                if(factory)
                {
                    if (!bSerialize)
                    {
                        factory.Data = Value as Mask_of_Lich_KingData;
                    }
                    else
                    {
                        factory.Data = JsonHelper.DeserializeWithoutD<Mask_of_Lich_KingData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private Mask_of_Lich_KingData _data;

        public Mask_of_Lich_KingData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
                // Going through Initial re-initialises the base prop with the new value; SetData
                // below only stores the field and skips that step.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as Mask_of_Lich_KingData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as Mask_of_Lich_KingData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            // The base call fills propertySet first, so the data entry is added after whatever the
            // base class puts there.
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Mask_of_Lich_King";
        }
    }

    [Serializable]
    public class Mask_of_Lich_KingData : GamePropMask
    {
        public Mask_of_Lich_KingData()
        {
        }

        public override bool Do()
        {
            bool bDo = base.Do();
            // The flag is only set when the base activation succeeds; if no
            // PlayerEquipPropsBehaviour is in the scene, Do returns false even though base Do
            // already returned true.
            if(bDo)
            {
                PlayerEquipPropsBehaviour behavior = UnityEngine.Object.FindObjectOfType<PlayerEquipPropsBehaviour>();

                if (behavior == null)
                {
                    return false;
                }

                behavior.IsDoubleEffect = true;
            }
            return bDo;
        }

        public override void Undo()
        {
            PlayerEquipPropsBehaviour behavior = UnityEngine.Object.FindObjectOfType<PlayerEquipPropsBehaviour>();

            if (behavior == null)
            {
                return;
            }

            // The flag is cleared before base.Undo runs; when the behaviour cannot be found, the
            // early return also skips base.Undo.
            behavior.IsDoubleEffect = false;

            base.Undo();
        }
    }
}
