/*
 * Describes a saved game object as plain data. A GameobjectData holds a name, a prefab path, a
 * TransformData and a list of ComponentData; each ComponentData names a component and lists
 * Property name/value pairs. PropertyData extends Property with a PropertyReceiver and two virtual
 * hooks for subclasses to override: LoadData, which does nothing, and GetObjectValue, which
 * returns the stored Value. TransformData captures position, scale and rotation as Vector3 values
 * that Newtonsoft.Json writes through Vector3Converter. ServantData only holds a prefab path.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Brivenex.AC.Common;
using UnityEngine;

namespace Brivenex.AC.Data
{
    [Serializable]
    public class GameobjectData
    {
        public GameobjectData()
        {
        }

        public string Name { get; set; }

        public string PrefabPath { get; set; }

        public TransformData Transform { get; set; }

        public List<ComponentData> ComponentDatas { get; set; }
    }

    [Serializable]
    public class ComponentData
    {
        public ComponentData()
        {
        }

        public string ComponentName { get; set; }

        public List<Property> PropertyDatas { get; set; }
    }

    [Serializable]
    public class Property
    {

        public Property()
        {
            // Every Property, including each PropertyData, starts with bSerialize false, since the
            // PropertyData constructors call this one implicitly.
            bSerialize = false;
        }

        public string Name { get; set; }

        public object Value { get; set; }

        public bool bSerialize { get; set; }
    }

    [Serializable]
    public class PropertyData : Property
    {
        public PropertyData()
        {

        }

        public PropertyData(PropertyReceiver rcv)
        {
            rece = rcv;
        }

        public PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public PropertyReceiver rece { get; set; }

        public virtual void LoadData()
        { }

        public virtual object GetObjectValue()
        {
            return Value;
        }
    }

    [Serializable]
    public class TransformData
    {
        [JsonConverter(typeof(Vector3Converter))]
        public UnityEngine.Vector3 Position;

        [JsonConverter(typeof(Vector3Converter))]
        public UnityEngine.Vector3 Scale;

        [JsonConverter(typeof(Vector3Converter))]
        public UnityEngine.Vector3 Rotation;

        public TransformData()
        {
        }

        /// <summary>
        /// Mixes coordinate spaces: position is world-space, scale is localScale, and rotation is
        /// the world rotation converted to Euler degrees. Applying these values back to a parented
        /// object therefore needs the same spaces.
        /// </summary>
        public TransformData(Transform transform)
        {
            Position = transform.position;
            Scale = transform.localScale;
            Rotation = transform.rotation.eulerAngles;
        }
    }

    [Serializable]
    public class ServantData
    {
        private string _servantPrefabPath;

        public ServantData()
        {
        }

        /// <summary>
        /// 仆从预制体的文件位置
        /// </summary>
        public string ServantPrefabPath
        {
            get
            {
                return _servantPrefabPath;
            }

            set
            {
                _servantPrefabPath = value;
            }
        }
    }
}
