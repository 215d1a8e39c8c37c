/*
 * Pairs a scene prop component with a serializable data object that switches the player's ranged
 * weapon to a double gun. DoubleGun stores its DoubleGunData, and GetPropertySet exposes it as a
 * DataProperty. That property's LoadData writes the data back, either as the object itself or
 * deserialized from JSON. DoubleGunData.Do asks the player's range combat service to change to the
 * double gun weapon, and Undo asks it to change back.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class DoubleGun : GameProp
    {
        [SerializeField]
        private DoubleGunData _data;

        public DoubleGunData Data
        {
            get { return _data; }
            // Assigning through the property also runs Initial, unlike SetData, which only stores
            // the reference.
            set { _data = value; Initial(value); }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            // The as cast turns a data object of another type into null here.
            _data = (data) as DoubleGunData;
        }

		public override void Initial(GamePropBase data)
		{
			_data = (data) as DoubleGunData;
			base.Initial(data);
		}

		public override Common.PropertySet GetPropertySet()
		{
			// The base call fills the shared propertySet first, and the data entry is then added
			// to it.
			base.GetPropertySet();
			propertySet.addProperty(new DataProperty("DataProperty", this.Data));
			return propertySet ;
		}

        public override string GetFullName()
        {
            // Returned as a literal, so it does not follow a rename of the class or namespace.
            return "Brivenex.AC.Prop.DoubleGun";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, DoubleGunData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                DoubleGun BaseObj = this.rece as DoubleGun;
                if (BaseObj)
                {
                    // Without serialization the value is already a DoubleGunData; otherwise its
                    // string form is JSON to deserialize.
                    if (!bSerialize)
                    {
                        BaseObj.Data = this.Value as DoubleGunData;
                    }
                    else
                    {
                        BaseObj.Data = JsonHelper.DeserializeWithoutD<DoubleGunData>(this.Value.ToString());
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class DoubleGunData : GamePropPassive
    {

        public DoubleGunData() {

        }

        public override bool Do()
        {
            var ret = base.Do();
            if (ret)
            {
                PlayerController player = Object.FindObjectOfType<PlayerController>();
                if (player == null)
                {
                    // With no player there is nothing to change, so the use is reported as failed.
                    return false;
                }

                PlayerRangeCombatService service = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                if (service != null)
                {
                    // The cast yields null for a service of another implementation, in which case
                    // the weapon is left alone but Do still returns true.
                    service.ChangeDoubleGunWeapon();
                }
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

            PlayerRangeCombatService service = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
            if (service != null)
            {
                service.UnChangeDoubleGunWeapon();
            }
        }

    }
}
