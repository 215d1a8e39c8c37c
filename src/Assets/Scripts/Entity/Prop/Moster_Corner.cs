/*
 * Implements a passive prop that, on a successful activation, gives the player's ranged-combat
 * service a FearStatus. Do finds the PlayerController and asks its service locator for
 * IRangeCombatService. Only when that service is a PlayerRangeCombatService does it add a new
 * FearStatus. The component side stores Moster_CornerData and restores it through DataProperty,
 * either as an object or from serialized text. serDo runs the base step and then applies Do again.
 */
using Brivenex.AC.Behaviour;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Damage;
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.NewStatus;
using System;
using UnityEngine;

namespace Brivenex.AC.Prop
{
    public class Moster_Corner : GameProp
    {
        public class DataProperty : Data.PropertyData
        {
            public DataProperty(string name, Moster_CornerData dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                Moster_Corner factory = rece as Moster_Corner;
                // If rece is not a Moster_Corner, the cast is null and loading is skipped.
                if(factory)
                {
                    if (!bSerialize)
                    {
                        factory.Data = Value as Moster_CornerData;
                    }
                    else
                    {
                        factory.Data = JsonHelper.DeserializeWithoutD<Moster_CornerData>(Value.ToString());
                    }
                }
            }
        }

        [SerializeField]
        private Moster_CornerData _data;

        public Moster_CornerData Data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
                // Routing through Initial keeps the base prop in sync with the stored data.
                this.Initial(value);
            }
        }

        public override GamePropBase GetData()
        {
            return _data;
        }

        public override void SetData(GamePropBase data)
        {
            // A mismatched data type leaves the field null.
            _data = data as Moster_CornerData;
        }

        public override void Initial(GamePropBase data)
        {
            _data = data as Moster_CornerData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // The base set is filled first, then this prop's data is added under "DataProperty".
            propertySet.addProperty(new DataProperty("DataProperty", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            return "Brivenex.AC.Prop.Moster_Corner";
        }
    }

    [Serializable]
    public class Moster_CornerData : GamePropPassive
    {
        public Moster_CornerData()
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
                    // Without a player in the scene, no status is added and the activation reports
                    // failure.
                    return false;
                }

                //判断玩家使用的射击方法
                Service.RangeCombat.PlayerRangeCombatService serice = player.ServiceLocator.GetInstance<IRangeCombatService>() as Service.RangeCombat.PlayerRangeCombatService;
                // The as-cast yields null for any other IRangeCombatService implementation, so
                // only the player's service type gets the status.
                if(serice!=null)
                {
                    // A fresh FearStatus instance is created on each call, so each activation adds
                    // another one.
                    serice.AddStatus(new FearStatus());
                }
            }
            return bDo;
        }

        public override void serDo()
        {
            base.serDo();
            // Applies the effect again after the base step, adding another FearStatus.
            Do();
        }

    }
}
