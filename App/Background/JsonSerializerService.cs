/*
 * Adapts Newtonsoft.Json to the formatter and serializer interfaces: typed and untyped
 * deserialization, and serialization that omits null members.
 */
using System;
using Newtonsoft.Json;

namespace App.Background
{
    public class JsonSerializerService : ITextFormatter, NativeBridge.ISerializer
    {
        // Methods
        public object Deserialize(String value, System.Type type)
        {
            return JsonConvert.DeserializeObject(value, type);
        }
        public String Serialize(object value)
        {
            // Null-valued properties are left out of the output instead of being written as null.
            return JsonConvert.SerializeObject(value, new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore});
        }
        public object Load(String value)
        {
            // Load is the untyped path, so callers get whatever structure Json.NET builds from the
            // text.
            return Deserialize(value);
        }
        public object Deserialize(String value)
        {
            return JsonConvert.DeserializeObject(value);
        }
    }
}
