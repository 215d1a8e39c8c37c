/*
 * Scene-side GameProp wrapper for a LianDaoData. Setting Data stores it and runs Initial, which
 * re-casts it and forwards it to the base. GetData and SetData hand the field over as
 * GamePropBase. GetPropertySet adds a DataProperty whose LoadData feeds a stored value back
 * through Data.
 */
using Spine.Unity;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Foundation;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Prop
{
    public class LianDao : GameProp
    {
        [UnityEngine.SerializeField]
        private LianDaoData _data;
        public LianDaoData Data
        {
            get { return _data; }
            set
            {
                _data = value;
                // Runs Initial so the base class is set up with the new data as well.
                Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as LianDaoData;
        }
        public override void Initial(GamePropBase data)
        {
            _data = data as LianDaoData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // The base call prepares the inherited propertySet; the data entry is added to that
            // same set.
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.LianDao";
        }
        public class DataProperty : PropertyData
        {
            public DataProperty(string name, LianDaoData dirType) {
                this.Name = name; this.Value = dirType;
            }
            public override void LoadData()
            {
                LianDao p = this.rece as LianDao;
                if (p)
                {
                    // Without bSerialize the stored object is used directly; with it, the value's
                    // string is read as JSON.
                    if (!bSerialize)
                        p.Data = this.Value as LianDaoData;
                    else
                        p.Data = JsonHelper.DeserializeWithoutD<LianDaoData>(this.Value.ToString());
                }
            }
        }
    }
}
