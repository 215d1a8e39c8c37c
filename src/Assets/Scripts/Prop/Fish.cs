/*
 * Declares the fish prop component and its passive data. FishData.Do raises the player's ranged
 * attack by 2 and defense by 1, then refills health and soul to their maximums. Undo subtracts the
 * attack and defense again but leaves health and soul as they are. serDo replays Do after the base
 * hook, which applies the bonuses and the refills once more.
 */
using Brivenex.AC.Behaviour;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class Fish : GameProp
    {
        [SerializeField]
        private FishData _data;

        public FishData Data
        {
            get { return _data; }
            set { _data = value; Initial(value); }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = (data) as FishData;
        }

		public override void Initial(GamePropBase data)
		{
			_data = (data) as FishData;
			base.Initial(data);
		}

		public override Common.PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			propertySet.addProperty(new DataProperty("DataProperty", this.Data));
			return propertySet ;
		}

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Fish";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, FishData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                // LoadData only acts when rece is a Fish.
                Fish BaseObj = this.rece as Fish;
                if (BaseObj)
                {
                    if (!bSerialize)
                    {
                        BaseObj.Data = this.Value as FishData;
                    }
                    else
                    {
                        BaseObj.Data = JsonHelper.DeserializeWithoutD<FishData>(this.Value.ToString());
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class FishData : GamePropPassive
    {

        public FishData() {

        }

        public override bool Do()
        {
            var ret = base.Do();
            if (ret)
            {
                PlayerController player = Object.FindObjectOfType<PlayerController>();
                if (player == null)
                {
                    // Without a player nothing is changed and the use fails.
                    return false;
                }

                var service = player.ServiceLocator.GetInstance<Interface.IRangeCombatService>();
                // The bonus is additive: an attack of 10 becomes 12 here and returns to 10 in
                // Undo.
                service.Data.Attack += 2;

                var pdb = player.GetComponent<PlayerDamageBehaviour>();
                pdb.Defense += 1;
                // Health is set to MaxHealth after the defense change, so the player ends at full
                // health.
                pdb.CurrentHealth = pdb.MaxHealth;

                DrainSoulBehaviour drain=player.GetComponent<DrainSoulBehaviour>();
                // Soul is refilled to MaxSoul on the DrainSoulBehaviour attached to the same
                // player object.
                drain.CurrentSoul = drain.MaxSoul;
            }

            return ret;
        }

        public override void Undo()
        {
            PlayerController player = Object.FindObjectOfType<PlayerController>();
            if (player == null)
            {
                return;
            }

            var service = player.ServiceLocator.GetInstance<Interface.IRangeCombatService>();
            // Undo must mirror Do's amounts exactly, or stats drift after each Do and Undo pair.
            service.Data.Attack -= 2;

            var pdb = player.GetComponent<PlayerDamageBehaviour>();
            // The health and soul refills are not reversed.
            pdb.Defense -= 1;
        }

        public override void serDo()
        {
            base.serDo();
            Do();
        }

    }
}
