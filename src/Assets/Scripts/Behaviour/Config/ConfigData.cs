/*
 * Defines the base types for configuration objects; both expose properties through
 * PropertyReceiver and copy themselves with Clone.
 */
using Brivenex.AC.Common;
using Brivenex.AC.Foundation.Attribute;
using System;
using PropertySet = Brivenex.AC.Common.PropertySet;
using Brivenex.AC.AI;
using UnityEngine;

namespace Brivenex.AC.Behaviour.Config
{
    /// <summary>
    /// 配置信息基类
    /// </summary>
    [Serializable]
    [ExecuteInEditMode]
    [SupportSceneSerialize]
    public abstract class ConfigData : PropertyReceiver, ICloneable
        , Interface.Foundation.IConfigurationData
    {
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference fields of the copy point to the same
        /// objects as the source.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }


    /// <summary>
    /// 这个是给受击配置文件用的扩展
    /// </summary>
    public class MuiltConfigData : PropertyReceiver, ICloneable, Interface.Foundation.IMuiltConfigurationData
    {
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
