/*
 * Provides the scene component for the Sands_of_Time prop, whose behaviour is held in
 * Sands_of_TimeData. Assigning Data stores the object and runs Initial, which also passes it to
 * the base prop. GetPropertySet adds a DataProperty carrying the data. LoadData restores it either
 * as the object itself or, when bSerialize is set, by deserializing Value's string form.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 时间之沙
    /// </summary>
    public class Sands_of_Time : GameProp
    {
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, Sands_of_TimeData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                Sands_of_Time factory = rece as Sands_of_Time;
                // The cast is null when rece is another prop type, so the load does nothing.
                if(factory)
                {
                    if (!bSerialize)
                    {
                        factory.Data = Value as Sands_of_TimeData;
                    }
                    else
                    {
                        factory.Data = JsonHelper.DeserializeWithoutD<Sands_of_TimeData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private Sands_of_TimeData _data;

        public Sands_of_TimeData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
                // Unlike SetData, this path re-initialises the base prop.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            // A data object of another type becomes null here.
            _data = data as Sands_of_TimeData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as Sands_of_TimeData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // Added after the base call has filled propertySet.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            // The literal equals this class's namespace and name, so a rename must edit it too.
            return "Brivenex.AC.Prop.Sands_of_Time";
        }
    }
}
