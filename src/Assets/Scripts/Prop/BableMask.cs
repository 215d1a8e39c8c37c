/*
 * Defines a passive mask prop whose only behaviour comes from GamePropPassive. Do returns
 * base.Do's result with nothing added, and Undo changes nothing. BableMask is the scene component
 * that wraps BableMaskData for the property system. It follows the same Data, GetData/SetData and
 * property-loading pattern as the other props.
 */
using System;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Common;

namespace Brivenex.AC.Prop
{
    public class BableMask : GameProp
    {
        [UnityEngine.SerializeField]
        private BableMaskData _data;

        /// <summary>
        /// Data's setter routes through Initial so the base setup runs, while SetData skips it.
        /// </summary>
        public BableMaskData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
                Initial(value);
            }
        }

        #region GetData & SetData

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as BableMaskData;
        }

        #endregion

        public override void Initial(GamePropBase data)
        {
            _data = data as BableMaskData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            propertySet.addProperty(new DataProperty("DataProperty", this.Data));

            return propertySet;
        }

        /// <summary>
        /// The returned name is a string literal matching this class's namespace and name.
        /// </summary>
        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.BableMask";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, BableMaskData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            /// <summary>
            /// Casts the receiver to BableMask, and if that fails the implicit bool check skips
            /// loading.
            /// </summary>
            public override void LoadData()
            {
                BableMask ac = rece as BableMask;
                if (ac)
                {

                    if (!bSerialize)
                    {
                        ac.Data = this.Value as BableMaskData;
                    }
                    else
                    {
                        ac.Data = JsonHelper.DeserializeWithoutD<BableMaskData>(Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class BableMaskData : GamePropPassive
    {
        public BableMaskData() { }
        public override bool Do()
        {
            bool b = base.Do();
            if (b)
            {

            }
            return b;
        }

        /// <summary>
        /// Nothing to reverse, since Do applies no change of its own.
        /// </summary>
        public override void Undo()
        {

        }
    }
}
