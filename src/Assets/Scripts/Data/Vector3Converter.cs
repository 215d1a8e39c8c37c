/*
 * Json.NET converter for Vector3 that writes an object holding only x, y and z and rebuilds the
 * vector from those three keys, which keeps computed properties such as magnitude and normalized
 * out of the JSON.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Brivenex.AC.Data
{
    /// <summary>
    /// Vector3只序列化x、y、z
    /// </summary>
    public class Vector3Converter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Vector3);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var vector = (Vector3)value;
            writer.WriteStartObject();
            writer.WritePropertyName("x");
            writer.WriteValue(vector.x);
            writer.WritePropertyName("y");
            writer.WriteValue(vector.y);
            writer.WritePropertyName("z");
            writer.WriteValue(vector.z);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loads the whole object first, so the order of the keys in the JSON does not matter.
            var jObject = JObject.Load(reader);
            return new Vector3(jObject.Value<float>("x"), jObject.Value<float>("y"), jObject.Value<float>("z"));
        }
    }
}
