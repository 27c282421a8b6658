using System;
using System.Collections;
using UnityEngine;

namespace Evvezo.Utils
{
    /// <summary>
    /// Downloads with WWW in coroutines.
    /// </summary>
    public class ResourceLoaderManager : SingletonMono<ResourceLoaderManager>
    {
        /// <summary>
        /// On an error the download is tried again up to retries times, delay seconds apart; the
        /// callback gets the last result.
        /// </summary>
        public void DownLoadWWW(string url, Action<WWW> callback, int retries, float delay)
        {
            StartCoroutine(DownloadRoutine(url, callback, retries, delay));
        }

        private IEnumerator DownloadRoutine(string url, Action<WWW> callback, int retries, float delay)
        {
            WWW www = new WWW(url);
            yield return www;
            while (!string.IsNullOrEmpty(www.error) && retries > 0)
            {
                retries--;
                yield return new WaitForSeconds(delay);
                www = new WWW(url);
                yield return www;
            }
            callback(www);
        }

        /// <summary>
        /// Releases downloaded assets nothing refers to any more.
        /// </summary>
        public void FreeMemory()
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
