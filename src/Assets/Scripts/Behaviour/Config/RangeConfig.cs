/*
 * Stores a RangeCombatModel and a RangeCombatType on a component, and saves and restores the model
 * through the property system. GetPropertySet adds a "RangeCombatModel" entry wrapping Data.
 * RangeCombatModelProperty.LoadData writes it back. When the value comes from JSON, the loader
 * also pushes the new model into the player's PlayerRangeCombatService, if this GameObject has a
 * PlayerController. That keeps the service in step with the restored data.
 */
using System;
using System.Xml.Serialization;
using Brivenex.AC.Common;
using Brivenex.AC.Controller;
using Brivenex.AC.Data;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Foundation.Formation;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using Brivenex.AC.Service.RangeCombat;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Brivenex.AC.Behaviour.Config
{
    [Serializable]
    [ExecuteInEditMode]
    public class RangeConfig : ConfigData
    {
        public RangeConfig()
        {
        }
        [HideInInspector]
        [SerializeField]
        private RangeCombatModel _data;
        public RangeCombatType Type;
        [ExposeProperty]
        public RangeCombatModel Data
        {
            get { return _data; }
            set
            {
                {
                    _data = value;
                }
            }
        }
        public override PropertySet GetPropertySet()
        {
            base.GetPropertySet();
            // The base call prepares the inherited propertySet field; its return value is
            // discarded.
            propertySet.addProperty(new RangeCombatModelProperty("RangeCombatModel", Data));

            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.Config.RangeConfig";
        }
        public class RangeCombatModelProperty : PropertyData
        {
            public RangeCombatModelProperty(string name, RangeCombatModel dirType)
            {
                this.Name = name;
                this.Value = dirType;
            }
            public override void LoadData()
            {
                RangeConfig eb = rece as RangeConfig;
                if (eb)
                {
                    if (!this.bSerialize)
                    {
                        // In the direct-object branch only Data is set; the player's combat
                        // service is not updated here.
                        eb.Data = this.Value as RangeCombatModel;
                    }
                    else
                    {                        
                        // The service sync below only happens in this JSON branch.
                        eb.Data = JsonHelper.DeserializeWithoutD<RangeCombatModel>(this.Value.ToString());

                        //复制了第二份，因为存储的数据那里已经是基于配表改过的值了
                        var playerCtr = eb.gameObject.GetComponent<PlayerController>();
                        // Only objects carrying a PlayerController on the same GameObject get
                        // their service updated.
                        if (playerCtr != null)
                        {
                            // The `as` cast yields null when the registered range combat service
                            // is not the player version, and the sync is then skipped.
                            var playerRangeCombat = playerCtr.ServiceLocator.GetInstance<IRangeCombatService>() as PlayerRangeCombatService;
                            if (playerRangeCombat != null)
                            {
                                // The service gets the same model instance as Data, so later
                                // changes through either reference affect both.
                                playerRangeCombat.Data = eb.Data;
                                playerRangeCombat.SetShotModelData(eb.Data);
                            }
                        }
                    }

                }
            }
        }
    }
}
