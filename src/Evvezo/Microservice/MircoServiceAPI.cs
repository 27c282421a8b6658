using System;
using Evvezo.Utils;
using Newtonsoft.Json;
using UnityEngine;

namespace Evvezo.Microservice
{
    /// <summary>
    /// Turns microservice responses (JSON) into the game's response classes.
    /// </summary>
    public class MircoServiceAPI : SingletonMono<MircoServiceAPI>
    {
        /// <summary>
        /// Calls back with the parsed object and the raw text. A text that does not parse is
        /// logged and gets no callback.
        /// </summary>
        public void ConvertToObject<T>(string json, Action<T, string> callback)
        {
            T result;
            try
            {
                result = JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e)
            {
                Debug.LogError("CAN NOT PARSE RESPONSE " + typeof(T).Name + ": " + e.Message);
                return;
            }
            if (result == null)
            {
                Debug.LogError("EMPTY RESPONSE " + typeof(T).Name);
                return;
            }
            callback(result, json);
        }
    }
}
