/*
 * Stores a RangeCombatModel on a component that Unity forces to sit next to a RangeConfig on the
 * same GameObject. ExecuteInEditMode makes its Unity callbacks run in the editor as well.
 * GetPropertySet adds one "RangeCombatModel" entry wrapping Data.
 * RangeCombatModelProperty.LoadData restores it by direct assignment, or by JSON deserialization
 * when bSerialize is set. Unlike RangeConfig's loader, this one only sets Data and does not touch
 * any combat service.
 */
using System;
using System.Xml.Serialization;
using Brivenex.AC.Common;
using Brivenex.AC.Data;
using Brivenex.AC.Extension;
using Brivenex.AC.Foundation;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Foundation.Formation;
using Brivenex.AC.Helper;
using Brivenex.AC.Interface;
using Brivenex.AC.Model;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Brivenex.AC.Behaviour.Config
{
    [Serializable]
    [RequireComponent(typeof(RangeConfig))]
    [ExecuteInEditMode]
    public class MuiltRangeConfig : MuiltConfigData
    {
        public MuiltRangeConfig()
        {
        }
        /// <summary>
        /// Serialized by Unity but hidden; edited and exposed only through Data.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private RangeCombatModel _data;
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
            // Relies on the base call to prepare the inherited propertySet field; the returned set
            // is ignored.
            base.GetPropertySet();
            propertySet.addProperty(new RangeCombatModelProperty("RangeCombatModel", Data));

            return propertySet;
        }
        public override string GetFullName()
        {
            return "Brivenex.AC.Behaviour.Config.MuiltRangeConfig";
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
                MuiltRangeConfig eb = rece as MuiltRangeConfig;
                // Unity's bool conversion skips loading when the receiver is null, destroyed or
                // another type.
                if (eb)
                {
                    if (!this.bSerialize)
                    {
                        eb.Data = this.Value as RangeCombatModel;
                    }
                    else
                    {                        
                        // Deserializing produces a fresh model instance, so Data no longer shares
                        // a reference with the saved value.
                        eb.Data = JsonHelper.DeserializeWithoutD<RangeCombatModel>(this.Value.ToString());
                    }
                }
            }
        }
    }
}
