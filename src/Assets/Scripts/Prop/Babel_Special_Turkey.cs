/*
 * Implements a passive prop that raises the player's maximum health by addMaxHealth while held and
 * shows an effect attached to the player. Babel_Special_Turkey is the scene component that wraps
 * Babel_Special_TurkeyData for the property system. Do loads the effect prefab through BaseLoader
 * on first use, and OnLoaded spawns it. Later calls restart the existing instance instead. Undo
 * lowers maximum health by the same amount and destroys the effect.
 */
using System;
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Manager;
using Brivenex.AC.Controller;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;

namespace Brivenex.AC.Prop
{
    public class Babel_Special_Turkey : GameProp
    {

        [SerializeField]
        private Babel_Special_TurkeyData _data;

        /// <summary>
        /// The setter also runs Initial with the new value, while SetData stores it without that
        /// step.
        /// </summary>
        public Babel_Special_TurkeyData Data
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
            _data = data as Babel_Special_TurkeyData;
        }

        #endregion

        public override void Initial(GamePropBase data)
        {
            _data = data as Babel_Special_TurkeyData;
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
            return "Brivenex.AC.Prop.Babel_Special_Turkey";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, Babel_Special_TurkeyData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            /// <summary>
            /// Pushes this property's value into the receiver through the Data setter. A serialized
            /// value is first parsed from JSON.
            /// </summary>
            public override void LoadData()
            {
                Babel_Special_Turkey ac = rece as Babel_Special_Turkey;
                if (ac)
                {

                    if (!bSerialize)
                    {
                        ac.Data = this.Value as Babel_Special_TurkeyData;
                    }
                    else
                    {
                        ac.Data = JsonHelper.DeserializeWithoutD<Babel_Special_TurkeyData>(Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class Babel_Special_TurkeyData : GamePropPassive
    {

        /// <summary>
        /// Spawned effect instance, reused across Do calls until Undo destroys it.
        /// </summary>
        UnityEngine.Object effect;
        /// <summary>
        /// Added to MaxHealth by Do and subtracted by Undo, so a paired call returns the stat to
        /// its start, e.g. 100 becomes 110 and then 100 again.
        /// </summary>
        [SerializeField]
        float addMaxHealth = 10;

        public Babel_Special_TurkeyData() { }

        public override bool Do()
        {
            bool b = base.Do();
            if (b)
            {
                PlayerController player = GameObject.FindObjectOfType<PlayerController>();
                // Returns false when there is no player, before the health change, so nothing is
                // applied in that case.
                if (player == null) return false;
                PlayerDamageBehaviour _playerDamage = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
                if (_playerDamage != null)
                {
                    _playerDamage.MaxHealth += addMaxHealth;
                }
                // An existing effect is toggled off and on to restart it rather than loading
                // another copy.
                if (effect == null)
                    player.StartCoroutine(Foundation.BaseLoader.Instance.Load("Add blood", OnLoaded));
                else
                {
                    (effect as GameObject).SetActive(false);
                    (effect as GameObject).SetActive(true);
                }
            }

            return b;
        }

        void OnLoaded(GameObject go)
        {
            PlayerController player = GameObject.FindObjectOfType<PlayerController>();
            if (player == null) return;
            // Instantiated without a position and parented with worldPositionStays false, so it
            // keeps the prefab's local placement relative to the player.
            effect = GameObject.Instantiate(go);
            (effect as GameObject).transform.SetParent(player.transform, false);
        }

        public override void Undo()
        {
            PlayerController player = GameObject.FindObjectOfType<PlayerController>();
            if (player == null) return ;
            PlayerDamageBehaviour _playerDamage = GameObject.FindObjectOfType<PlayerDamageBehaviour>();
            if (_playerDamage != null)
            {
                _playerDamage.MaxHealth -= addMaxHealth;
            }
            if (effect != null)
            {
                GameObject.Destroy(effect);
            }
        }
    }
}
