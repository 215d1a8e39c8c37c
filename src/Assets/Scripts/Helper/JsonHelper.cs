/*
 * Converts objects to and from JSON with Newtonsoft.Json. Serialize wraps the value in a
 * JsonDataModel before writing it, Deserialize reads the value from the root's "d" property, and
 * DeserializeWithoutD maps the whole root object.
 */
using UnityEngine;
using Brivenex.AC.Common;
using Brivenex.AC.Manager;
using Brivenex.AC.Data.Save;
using Brivenex.AC.Manager.Level;
using Brivenex.AC.Data.Level;
using Brivenex.AC.Model;
using Brivenex.AC.Model.Save;
using Brivenex.AC.Model.Level;
using Brivenex.AC.Data.Task;
using Brivenex.AC.Manager.Task;
using Brivenex.AC.LevelScript;
using Brivenex.AC.Manager.History;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Brivenex.AC.Helper
{
    public static class JsonHelper
    {
        /// <summary>
        /// 序列化对象为Json字符串
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string Serialize(object obj)
        {
            var jsonModel = new JsonDataModel { Data = obj };
            return JsonConvert.SerializeObject(jsonModel);
        }
        /// <summary>
        /// 反序列化Json字符串为对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="str"></param>
        /// <returns></returns>
        public static T Deserialize<T>(string str) where T : class
        {
            // JObject.Parse needs the text to be a single JSON object; an array or primitive at
            // the root throws.
            var jObject = JObject.Parse(str);
            var jObj = jObject["d"];
            return jObj.ToObject<T>();
        }

        public static T DeserializeWithoutD<T>(string str)
        {
            var jObject = JObject.Parse(str);
            // This method has no class constraint, so T may also be a struct.
            return jObject.ToObject<T>();
        }
    }
}
