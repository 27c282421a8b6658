// Replacement for FullSerializer (fsSerializer): objects to and from fsData through Newtonsoft.Json
// (public fields and properties, dictionaries with int keys, lists, nested classes; enums read as numbers or names).
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    public class fsSerializer
    {
        readonly JsonSerializer json = JsonSerializer.Create(new JsonSerializerSettings
        {
            // Deserialized lists and dictionaries replace what the constructor put there.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None
        });

        public fsResult TrySerialize<T>(T instance, out fsData data)
        {
            try
            {
                StringWriter text = new StringWriter();
                json.Serialize(text, instance, typeof(T));
                data = fsJsonParser.Parse(text.ToString());
                return new fsResult(false);
            }
            catch (JsonException)
            {
                data = null;
                return new fsResult(true);
            }
        }

        // A null instance is created; an existing object is filled from the data.
        public fsResult TryDeserialize<T>(fsData data, ref T instance)
        {
            try
            {
                if (instance != null && data.token is JObject && !typeof(T).IsValueType)
                {
                    using (JsonReader reader = data.token.CreateReader())
                    {
                        json.Populate(reader, instance);
                    }
                }
                else
                {
                    instance = data.token.ToObject<T>(json);
                }
                return new fsResult(false);
            }
            catch (Exception e) when (e is JsonException || e is ArgumentException)
            {
                return new fsResult(true);
            }
        }
    }
}
