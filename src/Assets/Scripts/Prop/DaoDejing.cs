/*
 * Defines the scene-side wrapper for a DaoDejingData prop. It keeps the data object, returns it
 * through GetData, and adds it to its property set so that DataProperty can restore it when
 * loading.
 */
using UnityEngine;
using Brivenex.AC.Data;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;
using Brivenex.AC.Controller;
using Brivenex.AC.Manager;
using Brivenex.AC.Common;
using Brivenex.AC.EventArgs;
namespace Brivenex.AC.Prop
{
    public class DaoDejing : GameProp
    {
        [SerializeField]
        private DaoDejingData _data;

        public DaoDejingData Data
        {
            get
            {
                return _data;
            }

            set
            {
                this._data = value;
                // Goes through Initial, so the base setup runs for every value assigned, including
                // one restored by LoadData.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return this._data;
        }

        public override void SetData(GamePropBase data)
        {
            this._data = data as DaoDejingData;
        }

        public override void Initial(GamePropBase data)
        {
            // The as cast leaves _data null when the argument is not a DaoDejingData; base.Initial
            // still receives the original object.
            this._data = data as DaoDejingData;

            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));

            return propertySet;
        }

        /// <summary>
        /// Returns the namespace-qualified name as a literal, which has to be kept in step with the
        /// class if it is renamed.
        /// </summary>
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.DaoDejing";
        }



        public class DataProperty : PropertyData
        {
            public DataProperty(string name, DaoDejingData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            /// <summary>
            /// Acts only when rece is a DaoDejing. When bSerialize is set, the value's string form
            /// is parsed as JSON.
            /// </summary>
            public override void LoadData()
            {
                var temp = rece as DaoDejing;
                if (temp)
                {
                    if (this.bSerialize == false)
                    {
                        temp.Data = this.Value as DaoDejingData;
                    }
                    else
                    {
                        temp.Data = Helper.JsonHelper.DeserializeWithoutD<DaoDejingData>(this.Value.ToString());
                    }
                }
            }
        }
    }
}
