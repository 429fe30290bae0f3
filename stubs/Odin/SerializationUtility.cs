// Stand-in for Odin Serializer (Sirenix.Serialization): reading a value that Odin wrote, here a plain
// JSON file whose polymorphic members name their type in "$type". Not Odin's code: the JSON work is
// Newtonsoft.Json's.
using System.Text;
using Newtonsoft.Json;

namespace Sirenix.Serialization
{
    public enum DataFormat { Binary, JSON, Nodes }

    public static class SerializationUtility
    {
        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>Only the JSON format is read here.</summary>
        public static T DeserializeValue<T>(byte[] bytes, DataFormat format)
        {
            if (format != DataFormat.JSON) throw new System.NotSupportedException("only DataFormat.JSON is read here");
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(bytes), s_Settings);
        }
    }
}
