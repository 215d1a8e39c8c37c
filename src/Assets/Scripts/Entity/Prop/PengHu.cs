/*
 * Implements a passive prop that switches the player's ranged weapon to a random spiral weapon and
 * slows its firing. On a successful activation, Do gets the player's IRangeCombatService. If that
 * service is a PlayerRangeCombatService, Do calls ChangeRandomSpiralWeapon and multiplies
 * FiringCooling by 1.5. It then records the pickup with GameInfo.PickPenghu. Undo switches back to
 * the normal weapon and divides FiringCooling by 1.5. For example, a cooling of 0.4 becomes 0.6
 * and returns to 0.4. The component side stores PengHuData and restores it through DataProperty.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Damage;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Manager;
using Brivenex.AC.Service.RangeCombat;
using System;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class PengHu : GameProp
    {
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, PengHuData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                PengHu factory = rece as PengHu;
                // A cast to the wrong prop type is null, so loading is skipped.
                if(factory)
                {
                    if (!bSerialize)
                    {
                        factory.Data = Value as PengHuData;
                    }
                    else
                    {
                        factory.Data = JsonHelper.DeserializeWithoutD<PengHuData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private PengHuData _data;
        public PengHuData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
                // Initial also forwards the value to the base prop.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            _data = data as PengHuData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as PengHuData;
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
            return "Brivenex.AC.Prop.PengHu";
        }
    }

    [Serializable]
    public class PengHuData : GamePropPassive
    {
        public PengHuData()
        {
        }

        public override bool Do()
        {
            bool bDo = base.Do();
            if(bDo)
            {

                PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();

                if (player == null)
                {
                    // Without a player, neither the weapon change nor the pickup record happens,
                    // and the activation fails.
                    return false;
                }

                //判断玩家使用的射击方法
                Service.RangeCombat.PlayerRangeCombatService serice = player.ServiceLocator.GetInstance<IRangeCombatService>() as Service.RangeCombat.PlayerRangeCombatService;
                if (serice != null)
                {
                    serice.ChangeRandomSpiralWeapon();
                    // The factor is multiplicative, so two activations give 0.4 × 1.5 × 1.5 = 0.9,
                    // and one Undo brings that back only to 0.6.
                    serice.Data.FiringCooling = serice.Data.FiringCooling * 1.5f;
                }

                // Recorded whenever a player exists, even if the combat service is not the player
                // type.
                GameInfo.Instance.PickPenghu();
            }
            return bDo;
        }

        public override void Undo()
        {
            PlayerController player = UnityEngine.Object.FindObjectOfType<PlayerController>();

            if (player == null)
            {
                // Without a player, the weapon and cooling are left unchanged.
                return;
            }

            //判断玩家使用的射击方法
            Service.RangeCombat.PlayerRangeCombatService serice = player.ServiceLocator.GetInstance<IRangeCombatService>() as Service.RangeCombat.PlayerRangeCombatService;
            if (serice != null)
            {
                serice.ChangeNormalWeapon();
                // Dividing by the same factor reverses exactly one activation's multiplication.
                serice.Data.FiringCooling = serice.Data.FiringCooling / 1.5f;
            }
        }

    }
}
