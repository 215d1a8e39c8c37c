/*
 * Status definitions that are serialized to JSON and XML. Each status has clear and trigger types,
 * a list of bonus effects, and an appearance. The appearance holds color, effect-prefab host, path
 * and position offsets. The Vector3 values go through Vector3Converter. Runtime-only members are
 * excluded from serialization: AddtionData, EffectPrefab, and the fields of StatusAddtionData.
 * After loading, these must be filled in by code; a deserialized status has them unset.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brivenex.AC.Common;
using Brivenex.AC.NewStatus;
using UnityEngine;

namespace Brivenex.AC.Data
{
    [Serializable]
    public class StatusData : StatusBase
    {
        public StatusData()
        {
        }
        /// <summary>
        /// 清除类型
        /// </summary>
        public StatusClearType ClearType { get; set; }

        /// <summary>
        /// 触发方式
        /// </summary>
        public StatusTriggerType TriggerType { get; set; }

        public StatusAppearance Appearance { get; set; }

        public List<Effect.BonusEffectData> Effect { get; set; }
        


        /// <summary>
        /// Runtime-only data, ignored by both the JSON and the XML serializer.
        /// </summary>
        [JsonIgnore, System.Xml.Serialization.XmlIgnore]
        public StatusAddtionData AddtionData { get; set; }

        public override string ToString()
        {
            // Gives the name of the StatusType inherited from StatusBase.
            return StatusType.ToString();
        }
    }

    public class StatusAppearance
    {
        public StatusAppearance()
        {
        }

        /// <summary>
        /// 颜色色彩
        /// </summary>
        public jsonColor? Color { get; set; }

        /// <summary>
        ///     上帝视角专用颜色，此颜色=》如果 <see cref="Color" /> 有值则覆盖；如果 <see cref="Color" /> 不存在，则显示本颜色；（即本颜色作为
        ///     <see cref="Color" /> 的补充）
        /// </summary>
        public bool GodModeColor { get; set; }

        /// <summary>
        /// 技能特效挂载类型
        /// </summary>
        public StatusHostType PrefabHostType { get; set; }

        /// <summary>
        ///     技能特效实例化类型
        /// </summary>
        public string EffectPrefabPath { get; set; }
        
        /// <summary>
        /// Only the path is saved; the loaded prefab is held here at runtime.
        /// </summary>
        [JsonIgnore, System.Xml.Serialization.XmlIgnore]
        public GameObject EffectPrefab { get; set; }

        /// <summary>
        /// 技能特效播放位置
        /// </summary>
        [JsonConverter(typeof(Vector3Converter))]
        public Vector3 TransformPosition { get; set; }

        /// <summary>
        /// 技能特效挂载偏移值
        /// </summary>
        [JsonConverter(typeof(Vector3Converter))]
        public Vector3 OffsetPosition { get; set; }
    }

    public class StatusAddtionData
    {
        /// <summary>
        /// Excluded from serialization on both fields, together with the ignore attributes on the
        /// owning property.
        /// </summary>
        [NonSerialized]
        public object Data;
        [NonSerialized]
        public Func<object, bool> Func;
    }
}
