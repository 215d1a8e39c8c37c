/*
 * Holds the god-mode configuration as a GodModeModel and exchanges it through the PropertyReceiver
 * property mechanism. GetPropertySet adds one GodModeModelProperty that wraps Data. That
 * property's LoadData writes a value back into the receiving GodModeConfig.
 */
using Brivenex.AC.Data;
using Brivenex.AC.Foundation.Attribute;
using Brivenex.AC.Helper;
using Brivenex.AC.Model;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Config
{
    /// <summary>
    /// 养家无敌模式的配置类
    /// </summary>
    [System.Serializable]
    public class GodModeConfig : ConfigData
    {
        [HideInInspector]
        [SerializeField]
        private GodModeModel _data;

        [ExposeProperty]
        public GodModeModel Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public override Common.PropertySet GetPropertySet()
        {
            // The base call runs first; the property is then added to the inherited propertySet,
            // and that same set is returned.
            base.GetPropertySet();
            propertySet.addProperty(new GodModeModelProperty("GodModeModel", this.Data));
            return propertySet;
        }

        public override string GetFullName()
        {
            return typeof(GodModeConfig).FullName;
        }

        /// <summary>
        /// GodMode模型数据属性
        /// </summary>
        public class GodModeModelProperty : PropertyData
        {
            public GodModeModelProperty(string name, GodModeModel dirType)
            {
                Name = name;
                Value = dirType;
            }

            public override void LoadData()
            {
                GodModeConfig godMode = rece as GodModeConfig;
                if (godMode)
                {
                    // Without serialization, Value is taken as the model object itself; otherwise
                    // it is read as JSON text and deserialized. A receiver that isn't a
                    // GodModeConfig is left unchanged.
                    if (!bSerialize)
                    {
                        godMode.Data = Value as GodModeModel;
                    }
                    else
                    {
                        godMode.Data = JsonHelper.DeserializeWithoutD<GodModeModel>(Value.ToString());
                    }
                }
            }
        }
    }
}
