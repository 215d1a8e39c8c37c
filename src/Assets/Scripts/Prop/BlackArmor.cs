/*
 * Implements a passive prop that adds 3 defense while held. BlackArmor is the scene component that
 * wraps BlackArmorData for the property system. Do and Undo find the player's
 * PlayerDamageBehaviour and add or subtract the same 3, so a paired Do and Undo leave defense
 * where it started.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using UnityEngine;
using System;
using Brivenex.AC.Controller;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;

namespace Brivenex.AC.Prop
{

    public class BlackArmor : GameProp
    {
        [SerializeField]
        private BlackArmorData _data;

        /// <summary>
        /// Setting Data also calls Initial, while SetData assigns without it.
        /// </summary>
        public BlackArmorData Data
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
            _data = data as BlackArmorData;
        }

        #endregion

        public override void Initial(GamePropBase data)
        {
            _data = data as BlackArmorData;
            base.Initial(data);
        }

        /// <summary>
        /// Lets the base populate propertySet, then adds this prop's data under the name
        /// DataProperty.
        /// </summary>
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();

            propertySet.addProperty(new DataProperty("DataProperty", this.Data));

            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.BlackArmor";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, BlackArmorData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            /// <summary>
            /// Restores the data onto a BlackArmor receiver, taking Value directly or parsing it
            /// from JSON depending on bSerialize.
            /// </summary>
            public override void LoadData()
            {
                BlackArmor ac = rece as BlackArmor;
                if (ac)
                {

                    if (!bSerialize)
                    {
                        ac.Data = this.Value as BlackArmorData;
                    }
                    else
                    {
                        ac.Data = JsonHelper.DeserializeWithoutD<BlackArmorData>(Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class BlackArmorData : GamePropPassive
    {
        public BlackArmorData() { }

        public override bool Do()
        {
            bool b = base.Do();
            if (b)
            {
                PlayerDamageBehaviour _playerDamage = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
                // Without a damage behaviour in the scene the bonus is skipped, but Do still
                // returns the base result.
                if (_playerDamage != null)
                {
                    _playerDamage.Defense += 3;
                }
            }
            return b;
        }

        /// <summary>
        /// Undo always subtracts, so calling it without a matching Do lowers defense below its
        /// start, e.g. 5 to 2.
        /// </summary>
        public override void Undo()
        {
            PlayerDamageBehaviour _playerDamage = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
            if (_playerDamage != null)
            {
                _playerDamage.Defense -= 3;
            }
        }

        /// <summary>
        /// Runs base serDo, then Do, which adds the 3 defense again.
        /// </summary>
        public override void serDo()
        {
            base.serDo();
            this.Do();
        }
    }
}
