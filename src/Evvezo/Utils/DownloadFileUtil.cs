using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Evvezo.Utils
{
    /// <summary>
    /// Posts reports to a server with WWW.
    /// </summary>
    public class DownloadFileUtil : SingletonMono<DownloadFileUtil>
    {
        /// <summary>
        /// Posts the JSON (Content-Type application/json) and calls back with the answer.
        /// </summary>
        public void OnReportToServer(string url, string json, Action<WWW> callback)
        {
            StartCoroutine(PostRoutine(url, json, callback));
        }

        private IEnumerator PostRoutine(string url, string json, Action<WWW> callback)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json";
            WWW www = new WWW(url, Encoding.UTF8.GetBytes(json), headers);
            yield return www;
            callback(www);
        }
    }
}
