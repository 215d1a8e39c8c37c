/*
 * Pairs a scene-serializable prop component with an active-prop data object. Data, Initial and
 * SetData keep the component and the base prop pointing at the same Mask_of_NougakuData.
 * DataProperty stores that object in the property set and restores it on load. The restored value
 * is either the object itself or, when bSerialize is set, one deserialized from its string form.
 * Do passes on the base activation result.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using System;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [SupportSceneSerialize]
    public class Mask_of_Nougaku : GameProp
    {
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, Mask_of_NougakuData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                Mask_of_Nougaku factory = rece as Mask_of_Nougaku;
                // Props of another type make the cast null, so nothing is assigned.
                if(factory)
                {
                    if (!bSerialize)
                    {
                        factory.Data = Value as Mask_of_NougakuData;
                    }
                    else
                    {
                        // In serialized mode Value holds the data as text, and ToString hands that
                        // text to the generic deserializer for this data type.
                        factory.Data = JsonHelper.DeserializeWithoutD<Mask_of_NougakuData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private Mask_of_NougakuData _data;

        [ExposeProperty]
        public Mask_of_NougakuData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
                // Initial both stores the field and forwards the value to the base prop, so
                // setting Data is the full re-initialisation path.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            // A value of another data type becomes null here, because the as-cast fails silently
            // instead of throwing.
            _data = data as Mask_of_NougakuData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as Mask_of_NougakuData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // Registered under the key "DataProperty"; the base call must run first so that
            // propertySet is filled.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // The literal equals this class's namespace and name, so renaming either leaves the
            // string unchanged unless it is edited too.
            return "Brivenex.AC.Prop.Mask_of_Nougaku";
        }
    }

    [Serializable]
    public class Mask_of_NougakuData : GamePropActive
    {
        public Mask_of_NougakuData()
        {
        }

        public override bool Do()
        {
            // The result of base.Do is returned unchanged, so success is decided only by the base
            // active prop.
            bool bdo = base.Do();
            if(bdo)
            {
                PlayerController controller = UnityEngine.Object.FindObjectOfType<PlayerController>();
            }
            return bdo;
        }

        public override void Undo()
        {
        }
    }
}
