/*
 * Implements an active prop that doubles the player's ranged attack for ten seconds. Blademaster
 * is the scene component that wraps BlademasterData for the property system. Do multiplies the
 * range-combat Attack by 2 and starts DecAttack on the PlayerController. DecAttack waits ten
 * seconds and calls Undo to divide it by 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Controller;

namespace Brivenex.AC.Prop
{

    /// <summary>
    /// 剑豪
    /// </summary>
    public class Blademaster : GameProp
    {

        [SerializeField]
        private BlademasterData _data;

        /// <summary>
        /// Assigning Data runs Initial, which recasts and stores the value before the base setup.
        /// </summary>
        public BlademasterData Data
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
            _data = data as BlademasterData;
        }

        #endregion

        public override void Initial(GamePropBase data)
        {
            _data = data as BlademasterData;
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
            return "Brivenex.AC.Prop.Blademaster";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, BlademasterData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            /// <summary>
            /// Copies the property's value onto the Blademaster receiver, deserializing JSON first
            /// when bSerialize is set.
            /// </summary>
            public override void LoadData()
            {
                Blademaster ac = rece as Blademaster;
                if (ac)
                {

                    if (!bSerialize)
                    {
                        ac.Data = this.Value as BlademasterData;
                    }
                    else
                    {
                        ac.Data = JsonHelper.DeserializeWithoutD<BlademasterData>(Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class BlademasterData : GamePropActive
    {
        public BlademasterData() { }

        public override bool Do()
        {
            bool b = base.Do();
            if (b)
            {

                PlayerController player = GameObject.FindObjectOfType<PlayerController>();
                if (player == null) return false;
                IRangeCombatService combat = player.ServiceLocator.GetInstance<IRangeCombatService>();
                // Returns false without a player or combat service, so no timer is started.
                if (combat == null) return false;
                // Because the change is multiplicative, additions made during the ten seconds are
                // halved too. For example, 5 becomes 10, a +0.1 makes 10.1, and Undo leaves 5.05.
                combat.Data.Attack *= 2;
                player.StartCoroutine(DecAttack());
            }
            return b;
        }

        IEnumerator DecAttack()
        {
            // Each use starts its own timer, so two uses within ten seconds give 4x and are halved
            // one at a time.
            yield return new WaitForSeconds(10);
            Undo();
        }

        /// <summary>
        /// Finds the player again rather than keeping a reference, and skips silently if the player
        /// or the service is missing.
        /// </summary>
        public override void Undo()
        {
            PlayerController player = GameObject.FindObjectOfType<PlayerController>();
            if (player == null) return;
            IRangeCombatService combat = player.ServiceLocator.GetInstance<IRangeCombatService>();
            if (combat == null) return;
            combat.Data.Attack /= 2;
        }
    }
}
