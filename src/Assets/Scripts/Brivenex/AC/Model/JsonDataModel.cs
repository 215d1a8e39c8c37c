/*
 * Wraps a payload under JSON key "d", as the prefab path config uses.
 */
using Newtonsoft.Json;

namespace Brivenex.AC.Model
{
    public class JsonDataModel
    {
        [JsonProperty(PropertyName = "d")]
        public object Data { get; set; }
    }
}
