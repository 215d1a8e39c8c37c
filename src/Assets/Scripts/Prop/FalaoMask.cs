/*
 * Pairs a scene prop component with a mask data object that swaps the player's ranged weapon while
 * worn. FalaoMask holds the FalaoMaskData and publishes it through GetPropertySet as a
 * DataProperty. LoadData restores it via the Data setter, so Initial runs again. FalaoMaskData.Do
 * calls ChangeLHFIREWeapon on the player's PlayerRangeCombatService once the GamePropMask check
 * passes, and Undo calls ChangeBackWeapon.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    [SupportSceneSerialize]
    public class FalaoMask : GameProp
    {
        [SerializeField]
        private FalaoMaskData _data;
        [ExposeProperty]
        public FalaoMaskData Data
        {
            get { return _data; }
            // The setter hands the value to Initial, which stores it and then runs the base
            // initialization.
            set { _data = value; Initial(value); }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = (data) as FalaoMaskData;
        }


		public override void Initial(GamePropBase data)
		{
			_data = (data) as FalaoMaskData;
			// The field is set before the base call, so _data is already in place while
			// base.Initial runs.
			base.Initial(data);
		}

		public override Common.PropertySet GetPropertySet()
		{
			base.GetPropertySet();
			propertySet.addProperty(new DataProperty("DataProperty", this.Data));
			return propertySet;
		}

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.FalaoMask";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, FalaoMaskData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                FalaoMask BaseObj = this.rece as FalaoMask;
                // Fails when the receiver is not a FalaoMask, leaving nothing to load into.
                if (BaseObj)
                {
                    if (!bSerialize)
                    {
                        BaseObj.Data = this.Value as FalaoMaskData;
                    }
                    else
                    {
                        BaseObj.Data = JsonHelper.DeserializeWithoutD<FalaoMaskData>(this.Value.ToString());
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class FalaoMaskData : GamePropMask
    {

        public FalaoMaskData() {

        }
        public override bool Do()
        {
            // The weapon change depends on the GamePropMask result; a false result skips it and is
            // returned as is.
            var ret = base.Do();
            if (ret)
            {
                PlayerController player = Object.FindObjectOfType<PlayerController>();
                if (player == null)
                {
                    // Returns false without touching the weapon when no player exists.
                    return false;
                }

                PlayerRangeCombatService service = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                if (service != null)
                {
                    service.ChangeLHFIREWeapon();
                }
            }

            return ret;
        }

        public override void Undo()
        {
            // Undo does not call base.Undo and only reverts the weapon. It looks the player up
            // again rather than keeping a reference from Do.
            PlayerController player = Object.FindObjectOfType<PlayerController>();
            if (player == null)
            {
                return;
            }

            PlayerRangeCombatService service = player.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
            if (service != null)
            {
                service.ChangeBackWeapon();
            }
        }

    }
}
