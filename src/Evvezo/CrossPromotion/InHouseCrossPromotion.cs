/*
 * Downloads a JSON cross-promotion config from crossSettingLink, keeps its usable items, and picks
 * one by a rotating index stored in PlayerPrefs. It then preloads that item's image, cached on
 * disk under a hashed name, and its optional video, kept in one cache file tied to its URL by a
 * PlayerPrefs entry. ShowCrossAds moves adsStatus to CallShowAds, and ProcessShowInHouseAds is
 * reached both from that call and from each preload completion, so whichever comes last opens the
 * panel, provided it is within time_wait_ads. OnClose hides the panel, advances the index and sets
 * FinishAds, so the next ShowCrossAds reprocesses the config for the next item. Impressions,
 * clicks and a one-time install report are posted as JSON to the server link.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Evvezo.CrossPromotion;
using Evvezo.Utils;
using MultiThread;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using UnityEngine.UI;

namespace Evvezo.CrossPromotion

{
    public class InHouseCrossPromotion : SingletonMono<InHouseCrossPromotion>
    {
        /// <summary>
        /// Index of the item to show next; OnClose increments it and ProcessingFilterCrossAds wraps
        /// it back into range.
        /// </summary>
        private const string PREF_AMA_INDEX = "Ama_CR_Index";
        /// <summary>
        /// Video URL whose bytes are currently in the single video cache file; empty while no
        /// complete write is recorded.
        /// </summary>
        private const string PREF_AMA_VIDEO_CACHE = "Ama_CR_Video";
        /// <summary>
        /// Becomes 1 once the server answers the install report with resultCode 200, after which
        /// ReportInitialize sends nothing.
        /// </summary>
        private const string PREF_AMA_INITIAL = "Ama_CR_Initialed";

        /// <summary>
        /// Base URL for the install report, used only while inHouseAdsData is still null; endpoint
        /// names are appended directly, so it keeps its trailing slash.
        /// </summary>
        private const string SERVER_LINK = "https://crosspromo-server.example/";

        [SerializeField] private bool isShowLog = true;
        /// <summary>
        /// URL of the JSON config; when it is empty only a message is logged and the download is
        /// still requested.
        /// </summary>
        [SerializeField] private string crossSettingLink;
        /// <summary>
        /// Its activeSelf is the only marker of whether the ad is on screen, and the load callbacks
        /// branch on it.
        /// </summary>
        [SerializeField] private GameObject panelCR;
        [SerializeField] private VideoCrossPromotion videoCross;
        [SerializeField] private Image imageCross;
        /// <summary>
        /// Resized once, so that its height matches its width divided by screen_ratio.
        /// </summary>
        [SerializeField] private Image panel;

        /// <summary>
        /// Stays empty until the advertising id callback runs; every report carries it.
        /// </summary>
        private string advertisingId = string.Empty;
        /// <summary>
        /// Null until the config parses; ProcessingFilterCrossAds replaces its cross_items with the
        /// filtered array.
        /// </summary>
        private InHouseCrossData inHouseAdsData;

        /// <summary>
        /// Item chosen by the rotating index; it is read by the preload, by OnClick and by the
        /// reports.
        /// </summary>
        private CrossElement currentAdsItem;
        private Sprite imageSpr;
        /// <summary>
        /// These two flags and imageSpr carry over between showings until ShowCrossAds clears the
        /// flags on FinishAds.
        /// </summary>
        private bool isLoadImageCrossSuccess;
        private bool isLoadVideoCrossSuccess;

        private List<string> AppInstalledList = new List<string>();
        /// <summary>
        /// Makes the panel resize happen at most once per instance, because repeating it would
        /// stack the delta.
        /// </summary>
        private bool isScalePanel = false;
        /// <summary>
        /// Limits the click report to one per showing; ShowCrossAds clears it whenever it starts
        /// one.
        /// </summary>
        private bool isClickAds = false;

        /// <summary>
        /// Selects StartCoroutineAsync or StartCoroutine for file saves and also whether
        /// SaveFileRoutine yields the MultiThreadNinja markers, so both uses agree.
        /// </summary>
        private bool isThread = true;
        /// <summary>
        /// Starts true, so ShowCrossAds accepts calls before the config arrives; it becomes false
        /// when the config fails or is unusable.
        /// </summary>
        private bool isInitial = true;

        /// <summary>
        /// Compared with time_wait_ads when the panel is about to open.
        /// </summary>
        private float timeBeginCallShowAd = 0;
        /// <summary>
        /// Compared with time_wait_video when a video finishes preparing while the panel is already
        /// open.
        /// </summary>
        private float timeBeginShowPopup = 0;

        private AdsStatus adsStatus = AdsStatus.BeforeUsing;

        #region UNITY

        /// <summary>
        /// Starts the advertising id request and the config download side by side; if the id
        /// arrives first, the install report goes to SERVER_LINK, otherwise to the config's
        /// server_link.
        /// </summary>
        private void Start()
        {
            Application.RequestAdvertisingIdentifierAsync(
                delegate(string advertising, bool trackingEnabled, string error)
                {
                    Debug.Log("advertisingId " + advertising + "," + trackingEnabled + "," + error);
                    advertisingId = advertising;

                    // A null id is turned into an empty string so that concatenation and
                    // serialization get "", and an empty id skips the install report.
                    if (advertisingId == null)
                    {
                        advertisingId = string.Empty;
                    }

                    if (string.IsNullOrEmpty(advertisingId) == false)
                    {
                        ReportInitialize();
                    }
                }
            );


            OnServerInitialized();
        }

        private void Update()
        {
        }

        #endregion

        #region PUBLIC

        /// <summary>
        /// Returns isInitial, so true can come back before the config has loaded, and false only
        /// after it has failed or proved unusable.
        /// </summary>
        public bool ShowCrossAds()
        {
            if (isInitial)
            {
                if (adsStatus == AdsStatus.BeforeUsing)
                {
                    // Starts the time_wait_ads window; a preload that finishes after it expires
                    // shows nothing.
                    timeBeginCallShowAd = Time.realtimeSinceStartup;
                    adsStatus = AdsStatus.CallShowAds;
                    isClickAds = false;
                    // Preloading may already be running from Start; if the image is ready this
                    // shows now, otherwise the load completion shows it later.
                    ProcessShowInHouseAds();
                }
                else if (adsStatus == AdsStatus.FinishAds)
                {
                    timeBeginCallShowAd = Time.realtimeSinceStartup;
                    // The flags are cleared so the previous item's media don't count, and the
                    // config is reprocessed to load the item at the index OnClose advanced.
                    isLoadImageCrossSuccess = false;
                    isLoadVideoCrossSuccess = false;
                    adsStatus = AdsStatus.CallShowAds;
                    isClickAds = false;
                    ProcessInHouseConfig();
                }

                // In the CallShowAds or Background status nothing is started, yet true is still
                // returned while isInitial holds.
                return true;
            }

            return false;
        }


        #endregion

        #region PRIVATE

        /// <summary>
        /// Only logs whether the link is set; LoadConfig runs either way.
        /// </summary>
        private void OnServerInitialized()
        {
            if (string.IsNullOrEmpty(crossSettingLink))
            {
                ShowLog("Please Setting Cross Promotion Link");
            }
            else
            {
                ShowLog("crossSettingLink:" + crossSettingLink);
            }

            LoadConfig();
        }

        private void LoadConfig()
        {
            ResourceLoaderManager.Instance.DownLoadWWW(
                crossSettingLink,
                delegate(WWW res)
                {
                    // A null or failed response changes nothing, so isInitial stays true.
                    if (res != null && string.IsNullOrEmpty(res.error))
                    {
                        try
                        {
                            // A body without the text "cross_items" is ignored and isInitial is
                            // left unchanged.
                            if (string.IsNullOrEmpty(res.text) == false && res.text.Contains("cross_items"))
                            {
                                var json = res.text;
                                try
                                {
                                    inHouseAdsData = JsonReader.Deserialize<InHouseCrossData>(json);
                                    // Called inside the try, so an exception thrown while
                                    // filtering or preloading also sets isInitial to false.
                                    ProcessInHouseConfig();
                                }
                                catch (System.Exception e)
                                {
                                    isInitial = false;
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            isInitial = false;
                            Debug.LogError("Decode Cross Promotion Setting Error");
                        }
                    }
                },
                3, 0f);
        }

        /// <summary>
        /// Gate before filtering: a usable config is non-null, has a cross_type containing
        /// "in-house" in any letter case, for example "In-House-V2", and has at least one item.
        /// </summary>
        void ProcessInHouseConfig()
        {
            if (inHouseAdsData == null)
            {
                isInitial = false;
                return;
            }

            if (!inHouseAdsData.cross_type.ToLower().Contains("in-house"))
            {
                isInitial = false;
                return;
            }

            if (inHouseAdsData.cross_items == null || inHouseAdsData.cross_items.Length < 1)
            {
                isInitial = false;
                return;
            }

            // Marks the config usable again, since only this line sets isInitial back to true.
            isInitial = true;

            ProcessingFilterCrossAds();
        }

        /// <summary>
        /// Filters the items, normalizes the stored rotation index for the config's type, takes the
        /// item at that index and starts preloading it.
        /// </summary>
        private void ProcessingFilterCrossAds()
        {
            var items = new List<CrossElement>();
            for (int i = 0; i < inHouseAdsData.cross_items.Length; i++)
            {
                var bundleID = inHouseAdsData.cross_items[i].bundle_id;
                // Drops an item for which CheckBundleId.IsExistBundleID returns true, and the item
                // promoting this app itself.
                if (CheckBundleId.IsExistBundleID(bundleID) == false && bundleID.Equals(Application.identifier) == false)
                {
                    items.Add(inHouseAdsData.cross_items[i]);
                }
            }

            // With nothing left it returns before touching cross_items or currentAdsItem, and no
            // preload starts.
            if (items.Count < 1)
            {
                ShowLog("There are no in house cross ads allow");
                return;
            }

            // Later passes and the index now refer to the filtered array, so the index counts only
            // allowed items.
            inHouseAdsData.cross_items = items.ToArray();

            ShowLog("Now Show Ads:" + JsonWriter.Serialize(inHouseAdsData.cross_items));

            int currentIndex = PlayerPrefs.GetInt(PREF_AMA_INDEX, 0);
            ShowLog("current Ads Index:" + currentIndex);
            if (currentIndex < 0)
            {
                currentIndex = 0;
            }

            // The type caps the rotation. With loop5 and 8 items a stored 5 wraps to 0 and a
            // stored 3 picks item 3. With loop10 and 4 items a stored 4 wraps to 0. An unknown
            // type always picks item 0.
            if (inHouseAdsData.type.ToLower().Equals("loop10"))
            {
                if (currentIndex >= 10 || currentIndex >= inHouseAdsData.cross_items.Length)
                {
                    currentIndex = 0;
                }
            }
            else if (inHouseAdsData.type.ToLower().Equals("loop5"))
            {
                if (currentIndex >= 5 || currentIndex >= inHouseAdsData.cross_items.Length)
                {
                    currentIndex = 0;
                }
            }
            else if (inHouseAdsData.type.ToLower().Equals("loop3"))
            {
                if (currentIndex >= 3 || currentIndex >= inHouseAdsData.cross_items.Length)
                {
                    currentIndex = 0;
                }
            }
            else if (inHouseAdsData.type.ToLower().Equals("loop"))
            {
                if (currentIndex >= inHouseAdsData.cross_items.Length)
                {
                    currentIndex = 0;
                }
            }
            else
            {
                currentIndex = 0;
            }

            // The normalized index is written back so OnClose increments from it and not from the
            // stale value.
            PlayerPrefs.SetInt(PREF_AMA_INDEX, currentIndex);


            // Every branch above keeps the index between 0 and Length - 1, and Length is at least
            // 1 here.
            currentAdsItem = inHouseAdsData.cross_items[currentIndex];
            // A null entry in the JSON array leaves nothing preloaded for this round.
            if (currentAdsItem == null)
            {
                return;
            }

            PreloadData();
        }

        /// <summary>
        /// Loads the image and the video independently, and each completion calls back into the
        /// show logic, so they can finish in either order.
        /// </summary>
        private void PreloadData()
        {
            bool isLocal = false;
            string urlImage = currentAdsItem.image_link;
            // The cache name is the link's file name and a hash of the whole link, with ".jpg", so
            // ".../a/banner.png" and ".../b/banner.png" are cached apart.
            string cacheFile = FileUtilities.GetWritablePath(GetFileCache(currentAdsItem.image_link));
            if (FileUtilities.IsFileExist(cacheFile, true))
            {
                ShowLog("Use Cache Image CR");
                isLocal = true;
                urlImage = "file://" + cacheFile;
            }
            else
            {
                ShowLog("Download new Image CR");
            }

            ResourceLoaderManager.Instance.DownLoadWWW(
                urlImage,
                delegate(WWW res)
                {
                    if (res != null && string.IsNullOrEmpty(res.error))
                    {
                        try
                        {
                            // A null texture leaves isLoadImageCrossSuccess false, so with
                            // loading_type 0 the ad is not shown this round.
                            if (res.texture != null)
                            {
                                // Only a network download is saved; OnCompleteLoadImage runs after
                                // the save whether or not it succeeded.
                                if (!isLocal)
                                {
                                    // save image cross
                                    if (isThread)
                                    {
                                        // With isThread set, SaveFileRoutine yields JumpToUnity
                                        // before invoking this callback.
                                        this.StartCoroutineAsync(SaveFileRoutine(res.bytes, cacheFile,
                                            delegate(bool resSave) { OnCompleteLoadImage(res); }));
                                    }
                                    else
                                    {
                                        StartCoroutine(SaveFileRoutine(res.bytes, cacheFile,
                                            delegate(bool resSave) { OnCompleteLoadImage(res); }));
                                    }
                                }
                                else
                                {
                                    OnCompleteLoadImage(res);
                                }
                            }
                        }
                        catch (System.Exception e)
                        {
                            // Failures are only logged, and the image flag stays false.
                            Debug.LogError("Decode Cross Promotion Image Error:" + e.Message);
                        }
                    }
                },
                3, 0f
            );


            // One cache path serves every item, so the cached file is valid only for the URL
            // stored under PREF_AMA_VIDEO_CACHE.
            var cacheVideoFile = FileUtilities.GetWritablePath(GetFileCacheVideo());
            // An item without video_link skips the video entirely, and isLoadVideoCrossSuccess
            // stays false.
            if (string.IsNullOrEmpty(currentAdsItem.video_link) == false)
            {
                // Stops any video from an earlier item before loading this one.
                videoCross.Reset();
                var urlVideo = currentAdsItem.video_link;
                var localURL = "file://" + cacheVideoFile;
                var isCacheVideo = FileUtilities.IsFileExist(cacheVideoFile, true);
                var videoURL = PlayerPrefs.GetString(PREF_AMA_VIDEO_CACHE, string.Empty);

                // Both the stored URL and the file must match. Rotating from item A to item B with
                // different videos downloads B over the file, and returning to A downloads A
                // again.
                if (videoURL.Equals(urlVideo) && isCacheVideo != false)
                {
                    ShowLog("Use Cache Video CR");
                    OnCompleteDownloadVideo(localURL);
                }
                else
                {
                    ShowLog("Download new Video CR");
                    ResourceLoaderManager.Instance.DownLoadWWW(
                        urlVideo,
                        delegate(WWW res)
                        {
                            if (res != null && string.IsNullOrEmpty(res.error))
                            {
                                try
                                {
                                    if (res.bytes != null)
                                    {
                                        // The earlier URL is cleared before the file is rewritten and
                                        // the new one recorded only once the write succeeds, so a
                                        // failed or cut-off write never passes for either. A failed
                                        // write plays the video from its link.
                                        PlayerPrefs.SetString(PREF_AMA_VIDEO_CACHE, string.Empty);
                                        PlayerPrefs.Save();
                                        if (isThread)
                                        {
                                            this.StartCoroutineAsync(SaveFileRoutine(res.bytes, cacheVideoFile,
                                                delegate(bool resSave)
                                                {
                                                    OnCompleteDownloadVideo(resSave ? localURL : urlVideo);
                                                    if (resSave)
                                                    {
                                                        PlayerPrefs.SetString(PREF_AMA_VIDEO_CACHE, urlVideo);
                                                    }
                                                }));
                                        }
                                        else
                                        {
                                            StartCoroutine(SaveFileRoutine(res.bytes, cacheVideoFile,
                                                delegate(bool resSave)
                                                {
                                                    OnCompleteDownloadVideo(resSave ? localURL : urlVideo);
                                                    if (resSave)
                                                    {
                                                        PlayerPrefs.SetString(PREF_AMA_VIDEO_CACHE, urlVideo);
                                                    }
                                                }));
                                        }
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    // Video download errors are only logged, and the image alone
                                    // remains.
                                    Debug.LogError("Decode Cross Promotion Image");
                                }
                            }
                        },
                        3, 0f
                    );
                }
            }
        }

        /// <summary>
        /// Builds a sprite over the whole texture with a centered pivot. If the panel is already
        /// open, for example because loading_type is not 0, it swaps in the image; otherwise it
        /// tries to open the panel.
        /// </summary>
        private void OnCompleteLoadImage(WWW res)
        {
            Rect rect = new Rect(0, 0, res.texture.width, res.texture.height);
            imageSpr = Sprite.Create(res.texture, rect, new Vector2(0.5f, 0.5f));
            isLoadImageCrossSuccess = true;
            if (panelCR.activeSelf)
            {
                imageCross.sprite = imageSpr;
            }
            else
            {
                ProcessShowInHouseAds();
            }
        }

        /// <summary>
        /// The argument is the remote URL when the cache write failed. If preparation fails nothing
        /// happens. If the panel is already open, the video plays only within time_wait_video
        /// seconds of it opening: with a limit of 3 and the video ready 5 seconds after opening,
        /// the image stays alone.
        /// </summary>
        private void OnCompleteDownloadVideo(string localURL)
        {
            videoCross.LoadCrossVideo(
                localURL,
                inHouseAdsData.screen_ratio,
                inHouseAdsData.loop_video,
                delegate(bool isPrepared)
                {
                    if (isPrepared)
                    {
                        isLoadVideoCrossSuccess = true;
                        if (panelCR.activeSelf)
                        {
                            float timeCurrent = Time.realtimeSinceStartup;
                            if ((timeCurrent - timeBeginShowPopup) < inHouseAdsData.time_wait_video)
                            {
                                videoCross.ShowAdsVideo();
                            }
                            else
                            {
                                ShowLog("Over time wait for video");
                            }
                        }
                        else
                        {
                            ProcessShowInHouseAds();
                        }
                    }
                }
            );
        }


        /// <summary>
        /// The callback receives false if the write throws.
        /// </summary>
        private IEnumerator SaveFileRoutine(byte[] bytes, string pathFile, System.Action<bool> callback)
        {
            // Any exception from the write turns the result to false, and the callback still runs.
            bool isSaved = true;
            try
            {
                FileUtilities.SaveFileOtherThread(bytes, pathFile);
            }
            catch (System.Exception e)
            {
                isSaved = false;
            }

            // The markers are yielded only when isThread is set, so a routine started with plain
            // StartCoroutine never sees them.
            if (isThread)
                yield return MultiThreadNinja.JumpToUnity;
            //...back on the main thread
            if (callback != null)
            {
                callback.Invoke(isSaved);
            }

            // Hands control back after the callback has run.
            if (isThread)
                yield return MultiThreadNinja.JumpBack;
        }

        /// <summary>
        /// Acts only in the CallShowAds status. With loading_type 0 it waits for the image. Any
        /// other value opens the panel at once, and media that arrive later are filled in by the
        /// load callbacks.
        /// </summary>
        private void ProcessShowInHouseAds()
        {
            if (adsStatus == AdsStatus.CallShowAds)
            {
                ShowLog("ProcessShowInHouseAds:" + isLoadImageCrossSuccess + "," + isLoadVideoCrossSuccess);

                if (inHouseAdsData == null)
                {
                    return;
                }


                if (inHouseAdsData.loading_type == 0)
                {
                    if (isLoadImageCrossSuccess)
                    {
                        OnShowInHouseAds();
                    }
                }
                else
                {
                    OnShowInHouseAds();
                }
            }
        }

        /// <summary>
        /// If more than time_wait_ads seconds have passed since ShowCrossAds, the status becomes
        /// Background and nothing shows. For example, with a limit of 5, a call at 10 and an image
        /// ready at 16 give 6 &gt; 5. Later ShowCrossAds calls then start nothing.
        /// </summary>
        private void OnShowInHouseAds()
        {
            //check time 
            float timeCurrent = Time.realtimeSinceStartup;
            if ((timeCurrent - timeBeginCallShowAd) > inHouseAdsData.time_wait_ads)
            {
                adsStatus = AdsStatus.Background;
                ShowLog("Over Time Show Ads");
                return;
            }

            //Show Ads

            if (!panelCR.activeSelf)
            {
                timeBeginShowPopup = Time.realtimeSinceStartup;

                panelCR.SetActive(true);

                //process Scale Background
                if (!isScalePanel)
                {
                    isScalePanel = true;
                    float width = panel.rectTransform.rect.width;
                    float height = panel.rectTransform.rect.height;
                    // For example, width 900 and screen_ratio 1.5 give a target of 600; against a
                    // height of 500 the delta is 100, so sizeDelta.y grows by 100.
                    float targetHeight = width / inHouseAdsData.screen_ratio;
                    float delta = targetHeight - height;
                    panel.rectTransform.sizeDelta = new Vector3(panel.rectTransform.sizeDelta.x,
                        panel.rectTransform.sizeDelta.y + (delta));
                }

                if (isLoadImageCrossSuccess)
                {
                    imageCross.sprite = imageSpr;
                }

                if (isLoadVideoCrossSuccess)
                {
                    videoCross.ShowAdsVideo();
                }

                // One impression per opening, typed "video" only if the video was already prepared
                // at this moment.
                ReportInHouseImpression();
            }
        }

        /// <summary>
        /// The MD5 of the link becomes 32 uppercase hex characters once BitConverter's dashes are
        /// removed, and ".jpg" is appended whatever the source format.
        /// </summary>
        private string GetFileCache(string link)
        {
            return "AmaCross/" + Path.GetFileNameWithoutExtension(link) + "_" + System.BitConverter.ToString(
                System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(link))).Replace("-", "") + ".jpg";
        }

        private string GetFileCacheVideo()
        {
            return "AmaCross/video.mp4";
        }

        private void ShowLog(string msg)
        {
            if (isShowLog)
            {
                Debug.Log("InHouse-CrossPromotion:" + msg);
            }
        }

        /// <summary>
        /// Stops the video, hides the panel, asks the loader to free memory and advances the stored
        /// index. For example, 2 becomes 3, which loop3 wraps to 0 on the next pass. Setting
        /// FinishAds lets the next ShowCrossAds start a new round.
        /// </summary>
        public void OnClose()
        {
            ShowLog("OnClose");
            videoCross.Reset();
            panelCR.SetActive(false);
            ResourceLoaderManager.Instance.FreeMemory();
            //Caching next index
            int currentIndex = PlayerPrefs.GetInt(PREF_AMA_INDEX, 0);
            currentIndex++;
            PlayerPrefs.SetInt(PREF_AMA_INDEX, currentIndex);

            adsStatus = AdsStatus.FinishAds;
        }

        /// <summary>
        /// Opens the item's app_link on every click, but reports only the first click of each
        /// showing.
        /// </summary>
        public void OnClick()
        {
            ShowLog("OnClick");
            Application.OpenURL(currentAdsItem.app_link);
            if (!isClickAds)
            {
                isClickAds = true;
                ReportInHouseClick();
            }
        }

        /// <summary>
        /// Runs only while PREF_AMA_INITIAL is 0, and the flag is set only on resultCode 200, so an
        /// attempt that fails is repeated the next time Start receives a non-empty id.
        /// </summary>
        void ReportInitialize()
        {
            int cacheInitial = PlayerPrefs.GetInt(PREF_AMA_INITIAL, 0);
            if (cacheInitial == 0)
            {
                //Do Initialize Server 
                DataInstalled data = new DataInstalled();
                data.adsID = advertisingId;
                data.bundleID = Application.identifier;
                data.OS = "android";

                string url = SERVER_LINK;
                if (inHouseAdsData != null)
                {
                    url = inHouseAdsData.server_link;
                }

                var json = JsonWriter.Serialize(data);
                SingletonMono<DownloadFileUtil>.Instance.OnReportToServer(url + "addInstalled", json,
                    delegate(WWW resultCallback)
                    {
                        if (resultCallback != null && string.IsNullOrEmpty(resultCallback.error))
                        {
                            if (string.IsNullOrEmpty(resultCallback.text) == false)
                            {
                                try
                                {
                                    var response = JsonReader.Deserialize<DataInstalledResponse>(resultCallback.text);
                                    // A missing dataReturn becomes an empty list.
                                    AppInstalledList = response.dataReturn;
                                    if (AppInstalledList == null)
                                    {
                                        AppInstalledList = new List<string>();
                                    }

                                    if (response.resultCode == 200)
                                    {
                                        PlayerPrefs.SetInt(PREF_AMA_INITIAL, 1);
                                    }
                                }
                                catch (System.Exception e)
                                {
                                }
                            }

                            ShowLog(resultCallback.text);
                        }
                    });
            }
        }

        void ReportInHouseImpression()
        {
            ReportAction(0);
        }

        void ReportInHouseClick()
        {
            ReportAction(1);
        }

        /// <summary>
        /// Type 0 is an impression and 1 a click. "from" is built from this app's identifier,
        /// version and product name plus the item's app_link. "to" is built from the item's
        /// bundle_id and app_name. The request goes to server_link with no SERVER_LINK fallback.
        /// </summary>
        void ReportAction(int type)
        {
            if (currentAdsItem == null)
            {
                return;
            }

            var cType = "image";

            if (isLoadVideoCrossSuccess)
            {
                cType = "video";
            }

            var OS = "android";
            var data = new DataInterract();
            data.adsID = advertisingId;
            data.interact = new CBInteract(type, new CBInteractDetail(cType));
            data.from = new DataInterractElement(
                Application.identifier,
                new DataInterractElementInfo(
                    OS,
                    Application.version,
                    Application.productName,
                    currentAdsItem.app_link
                )
            );
            data.to = new DataInterractElement(
                currentAdsItem.bundle_id,
                new DataInterractElementInfo(
                    OS,
                    string.Empty,
                    currentAdsItem.app_name,
                    string.Empty
                )
            );

            var json = JsonWriter.Serialize(data);
            SingletonMono<DownloadFileUtil>.Instance.OnReportToServer(inHouseAdsData.server_link + "addInteraction",
                json,
                delegate(WWW resultCallback)
                {
                    if (resultCallback != null && string.IsNullOrEmpty(resultCallback.error))
                    {
                        ShowLog("ReportAction:" + resultCallback.text);
                    }
                });
        }

        #endregion
    }
}
