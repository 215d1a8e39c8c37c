/*
 * Scene-side GameProp wrapper for a KylinData. The Data setter stores the value and calls Initial,
 * which re-casts it and passes it on to the base. GetData and SetData expose the field as
 * GamePropBase. GetPropertySet registers a DataProperty so LoadData can restore the data through
 * Data.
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
    public class Kylin : GameProp
    {
        [UnityEngine.SerializeField]
        private KylinData _data;
        public KylinData Data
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
            // Direct field write with an as cast, so another prop type leaves null and Initial is
            // not run.
            _data = data as KylinData;
        }
        public override void Initial(GamePropBase data)
        {
            _data = data as KylinData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }
        /// <summary>
        /// Hard-coded to the class's namespace-qualified name, so a rename leaves this string
        /// stale.
        /// </summary>
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Kylin";
        }
        public class DataProperty : PropertyData
        {
            public DataProperty(string name, KylinData dirType) {
                this.Name = name; this.Value = dirType;
            }
            public override void LoadData()
            {
                Kylin p = this.rece as Kylin;
                if (p)
                {
                    // bSerialize decides between assigning Value itself and deserializing its
                    // string form as JSON.
                    if (!bSerialize)
                        p.Data = this.Value as KylinData;
                    else
                        p.Data = JsonHelper.DeserializeWithoutD<KylinData>(this.Value.ToString());
                }
            }
        }
    }
}
