/*
 * Implements an active prop that rerolls the player's equipment. BaGua is the scene component that
 * carries a BaGuaData and exposes it to the property system, and BaGuaData.Do does the work. With
 * even odds it takes one of two paths. One replaces every passive item and the mask with the same
 * number of random ones. The other removes them all and grants half as many random props of any
 * type. Every removed item is undone before the bag is cleared so its stat changes are reversed.
 */
using Brivenex.AC.Controller;
using Brivenex.AC.Service.RangeCombat;
using Brivenex.AC.Interface;
using System.Collections.Generic;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Helper;
using System;
using UnityEngine;
using Brivenex.AC.Manager;
using Brivenex.AC.Behaviour.Player;

namespace Brivenex.AC.Prop
{
    /// <summary>
    /// 八卦
    /// </summary>
    public class BaGua : GameProp
    {
        [SerializeField]
        private BaGuaData _data;

        /// <summary>
        /// Assigning Data also runs Initial, while SetData only stores the value.
        /// </summary>
        public BaGuaData Data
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
            // The as cast leaves _data null when given data of another type.
            _data = data as BaGuaData;
        }

        #endregion

        public override void Initial(GamePropBase data)
        {
            _data = data as BaGuaData;
            base.Initial(data);
        }

        public override PropertySet GetPropertySet()
        {
            // The base call fills the inherited propertySet. Its return value is ignored, and the
            // same set is returned with the data entry added.
            base.GetPropertySet();

            propertySet.addProperty(new DataProperty("DataProperty", this.Data));

            return propertySet;
        }

        public override string GetFullName()
        {
            // Returns the namespace-qualified class name as a literal, so it does not follow a
            // rename.
            return "Brivenex.AC.Prop.BaGua";
        }

        public class DataProperty : PropertyData
        {
            public DataProperty(string name, BaGuaData dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }

            public override void LoadData()
            {
                BaGua ac = rece as BaGua;
                if (ac)
                {

                    // When not serialized, Value already holds the data object; otherwise its
                    // string form is parsed as JSON. Either way the Data setter runs Initial.
                    if (!bSerialize)
                    {
                        ac.Data = this.Value as BaGuaData;
                    }
                    else
                    {
                        ac.Data = JsonHelper.DeserializeWithoutD<BaGuaData>(Value.ToString());
                    }
                }
            }
        }
    }
    [System.Serializable]
    public class BaGuaData : GamePropActive
    {
        public BaGuaData() { }

        public override bool Do()
        {
            bool b = base.Do();
            if (b)
            {
                // Counted before the roll, so both outcomes register.
                GameInfo.Instance.AddBaGuaCount();
                // The int overload excludes the upper bound, so num is 0 or 1 with equal chance.
                int num = UnityEngine.Random.Range(0, 2);
                if (num == 0)
                {
                    PlayerEquipPropsBehaviour playerProp = GameObject.FindObjectOfType<PlayerEquipPropsBehaviour>();
                    int propNum = playerProp.PassiveItemsBag.propList.Count;

                    // Each passive is undone before removal so its effect is reversed. Only items
                    // that are GamePropsData are also passed to UnUsedProps.
                    for (int i = 0; i < propNum; i++)
                    {
                        playerProp.PassiveItemsBag.propList[i].Undo();
                        GamePropsData data = playerProp.PassiveItemsBag.propList[i] as GamePropsData;
                        if (data != null)
                        {
                            playerProp.UnUsedProps(data);
                        }
                    }
                    playerProp.PassiveItemsBag.propList.Clear();
                    // Draws as many random passives as were removed. A null draw is skipped, so
                    // the bag can end up smaller. Each new item is added and then applied.
                    for (int i = 0; i < propNum; i++)
                    {
                        GamePropBase prop = GamePropsManager.Instance.GetSpecificTypeProps(GamePropsType.Passive);
                        if (prop == null) continue;
                        playerProp.PassiveItemsBag.propList.Add(prop);
                        prop.Do();
                    }
                    PlayerMaskEquipBehaviour playerMask = GameObject.FindObjectOfType<PlayerMaskEquipBehaviour>();

                    // The old mask is undone and unequipped before a random mask replaces it, and
                    // DoMaskPicked applies the new one.
                    if (playerMask.CurrentMask != null)
                    {
                        playerMask.CurrentMask.Undo();
                        playerMask.UnUsedMask();
                    }
                    playerMask.CurrentMask = GamePropsManager.Instance.GetSpecificTypeProps(GamePropsType.Mask);
                    playerMask.DoMaskPicked();
                }
                else
                {
                    // limitCount counts every removed passive plus the mask, if one was worn.
                    int limitCount = 0;
                    PlayerEquipPropsBehaviour playerProp = GameObject.FindObjectOfType<PlayerEquipPropsBehaviour>();
                    int propNum = playerProp.PassiveItemsBag.propList.Count;
                    for (int i = 0; i < propNum; i++)
                    {
                        limitCount++;
                        playerProp.PassiveItemsBag.propList[i].Undo();
                        GamePropsData data = playerProp.PassiveItemsBag.propList[i] as GamePropsData;
                        if (data != null)
                        {
                            playerProp.UnUsedProps(data);
                        }
                    }
                    playerProp.PassiveItemsBag.propList.Clear();
                    PlayerMaskEquipBehaviour playerMask = GameObject.FindObjectOfType<PlayerMaskEquipBehaviour>();
                    if (playerMask.CurrentMask != null)
                    {
                        limitCount++;
                        playerMask.CurrentMask.Undo();
                        playerMask.UnUsedMask();
                    }
                    playerMask.CurrentMask = null;
                    playerMask.DoMaskPicked();

                    // Integer division halves the count: 3 passives and a mask give 4 and so 2
                    // random props, while a single item gives 0.
                    List<GamePropBase> propList = GamePropsManager.Instance.GetRandomProp(limitCount/2);
                    for (int i = 0; i < propList.Count; i++)
                    {
                        GamePropBase prop = propList[i];
                        // Type is an int, so each case casts the enum. An active prop replaces the
                        // current one. A passive is registered, applied and bagged. A mask is
                        // equipped and applied. Other types are ignored.
                        switch (prop.Type)
                        {
                            case (int)GamePropsType.Active:
                                playerProp.CurrentActiveProps = prop;
                                break;
                            case (int)GamePropsType.Passive:
                                GamePropsData data = prop as GamePropsData;
                                if (data != null)
                                {
                                    playerProp.UsedProps(data);
                                }
                                prop.Do();
                                playerProp.PassiveItemsBag.propList.Add(prop);
                                break;
                            case (int)GamePropsType.Mask:
                                playerMask.CurrentMask = prop;
                                playerMask.DoMaskPicked();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            return b;
        }

        /// <summary>
        /// Empty, so the reroll is not reversed.
        /// </summary>
        public override void Undo()
        {
        }
    }
}
