/*
 * Implements a passive prop that turns on DoublePropsManager's IsDoubleKey flag while held.
 * Babel_Tour_Keychain is the scene component that wraps the data object for the property system.
 * Babel_Tour_KeychainData sets the flag in Do and clears it in Undo.
 */
using System;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Controller;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Manager.Other;

namespace Brivenex.AC.Prop
{
    public class Babel_Tour_Keychain : GameProp
    {

        [SerializeField]
        private Babel_Tour_KeychainData _data;

        /// <summary>
        /// Assigning Data also calls Initial, which stores the value (null if it is another type)
        /// and runs the base setup.
        /// </summary>
        public Babel_Tour_KeychainData Data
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
            _data = data as Babel_Tour_KeychainData;
        }

        #endregion

        public override void Initial(GamePropBase data)
        {
            _data = data as Babel_Tour_KeychainData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            propertySet.addProperty(new DataProperty("DataProperty", this.Data));

            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Babel_Tour_Keychain";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, Babel_Tour_KeychainData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            /// <summary>
            /// Rebuilds the receiver's data from this property. Value is used directly, or its
            /// string is parsed as JSON when bSerialize is set.
            /// </summary>
            public override void LoadData()
            {
                Babel_Tour_Keychain ac = rece as Babel_Tour_Keychain;
                if (ac)
                {

                    if (!bSerialize)
                    {
                        ac.Data = this.Value as Babel_Tour_KeychainData;
                    }
                    else
                    {
                        ac.Data = JsonHelper.DeserializeWithoutD<Babel_Tour_KeychainData>(Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class Babel_Tour_KeychainData : GamePropPassive
    {

        public Babel_Tour_KeychainData() { }

        public override bool Do()
        {
            bool b = base.Do();

            if (b)
            {
                // Only a successful base.Do turns the flag on, and the result is passed back
                // unchanged.
                DoublePropsManager.Instance.IsDoubleKey = true;
            }

            return b;
        }

        /// <summary>
        /// Clears the flag unconditionally, whether or not Do set it.
        /// </summary>
        public override void Undo()
        {
            DoublePropsManager.Instance.IsDoubleKey = false;
        }

        /// <summary>
        /// Runs the base serDo, then Do again so the flag is set once more.
        /// </summary>
        public override void serDo()
        {
            base.serDo();
            this.Do();
        }
    }
}
