// Replacement for FullSerializer (fsJsonParser): JSON text to fsData; throws on malformed JSON.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    public static class fsJsonParser
    {
        public static fsData Parse(string input)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(input)))
            {
                // Strings stay strings (no date guessing), so ToString gives back the same text.
                reader.DateParseHandling = DateParseHandling.None;
                JToken token = JToken.ReadFrom(reader);
                while (reader.Read())
                {
                    // Anything but trailing comments makes the reader throw.
                }
                return new fsData(token);
            }
        }
    }
}
