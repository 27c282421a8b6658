// Replacement for FullSerializer (fsData): a parsed JSON value; ToString gives compact JSON.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FullSerializer
{
    public sealed class fsData
    {
        internal readonly JToken token;

        internal fsData(JToken token)
        {
            this.token = token;
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
