/*
 * Drives the game's top-level flow as a singleton component. On its first Start it indexes the
 * scene prefabs by name, opens the initialization screen and starts the Facebook manager. Menu
 * screens are prefab instances parented under mainSizeScreen and swapped by OpeneScene, which
 * caches them in sceneDic so that reopening a screen only reactivates it. Play starts by spending
 * a life and loading the "GamePlay" Unity scene with the menu UI hidden, and the return path
 * reloads "SceneManager" and shows the UI again. It also sets up IAP, lets ads show only for
 * non-premium players and reports pause and resume to analytics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Linq;
using System;
using Evvezo.Utils;
using MoreMountains.Tools;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// This is main control of the game
/// </summary>
 
public class MainGameManager : SingletonMono<MainGameManager>
    {

    #region variable
    [Header("Test")]
   
    public bool isAuto;

    [HideInInspector]
    public int playCount;
    [Header("Game Setting")]
    public GameConfigs mainGameConfigs;
    public string mainGameConfigUrl;
    public OptionConfig option;

    public int matID = -1;

    [Header("Background")]
    public List<BackgroundInfo> backgroundList = new List<BackgroundInfo>();
    //check time to show interstial ads
    public DateTime lastTimeShowAds = new DateTime();
    //check tutorial status
    public bool isNeedTutorial;
    /// <summary>
    /// A value of -1 means no background has been picked yet; GetBackgroundInfo picks one on its
    /// first call and keeps it.
    /// </summary>
    private int currentActiveBackround = -1;

    public GameObject initScenePreb;
    public RectTransform mainSizeScreen;
    public GameObject mainCamera;

    [Header("Scenemanager")]
    public HUDSceneCtrl hUDSceneCtrl;

    private int dieIntervalAdsCount = 0;
    private bool isShowPermissionRequest = false;
    public int DieIntervalAdsCount
    {
        get
        {
            return dieIntervalAdsCount;
        }
        set
        {
            dieIntervalAdsCount = value;
        }
    }

    public bool IsShowPermissionRequest
    {
        get
        {
            return isShowPermissionRequest;
        }
        set
        {
            isShowPermissionRequest = value;
        }
    }

    public List<GameObject> scenePrefabs;
    /// <summary>
    /// Holds the live screen instances by name; an entry is removed only when OpeneScene destroys
    /// that screen.
    /// </summary>
    private Dictionary<string, GameObject> sceneDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Starts empty, so the first OpeneScene call passes the same-screen check and finds no
    /// previous screen to hide.
    /// </summary>
    public string currentSceneName = string.Empty;

    /// <summary>
    /// Maps each prefab's GameObject name to its prefab, filled once by InitScenePrefab.
    /// </summary>
    private Dictionary<string, GameObject> scenePrefabDic = new Dictionary<string, GameObject>();
    #endregion

    bool isInit = false;

    /// <summary>
    /// Cached half-second wait used by IEStartGamePlay before the HUD is hidden.
    /// </summary>
    WaitForSeconds waitTime = new WaitForSeconds(0.5f);

    #region Unity API
    private void Start()
    {
        if(isInit)
        {
            return;
        }
        isInit = true;
        InitScenePrefab();
        OpeneScene("InitializeScene", false);
        SingletonMono<FacebookManager>.Instance.Init();
        
    }

    /// <summary>
    /// Returns null when the list is empty. Otherwise, with 3 backgrounds, Range(0, 3) gives an
    /// index from 0 to 2 (the int upper bound is exclusive), and later calls return the same entry.
    /// </summary>
    public BackgroundInfo GetBackgroundInfo()
    {
        if(backgroundList.Count <= 0)
        {
            return null;
        }

        if(currentActiveBackround < 0)
        {
            currentActiveBackround = UnityEngine.Random.Range(0, backgroundList.Count);
        }

        return backgroundList[currentActiveBackround];
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {

            }
        }
    }

    private void OnApplicationPause(bool isPause)
    {
        if(isPause)
        {
            UserPropertiesHelper.Instance.ProcessDataBigQuery(TypeProcessBQ.ApplicationPauseState);
        } else
        {
            UserPropertiesHelper.Instance.ProcessDataBigQuery(TypeProcessBQ.ApplicationResumeState);
        }
        
    }
    #endregion

    /// <summary>
    /// Dictionary.Add throws if two prefabs share a name, so prefab names must be unique.
    /// </summary>
    void InitScenePrefab()
    {
        foreach(var scenePrefab in scenePrefabs)
        {
            scenePrefabDic.Add(scenePrefab.name, scenePrefab);
        }
    }
    /// <summary>
    /// Hides the current screen, or destroys it and drops it from the cache when asked, then
    /// reactivates or instantiates the target. A name found in neither dictionary throws
    /// KeyNotFoundException. Passing false to Instantiate keeps the prefab's local layout under
    /// mainSizeScreen.
    /// </summary>
    public void OpeneScene(string sceneName, bool isNeedDestroyPreviousScene = false)
    {
        if(currentSceneName.Equals(sceneName))
        {
            return;
        }
        if (sceneDic.ContainsKey(currentSceneName))
        {
            if(isNeedDestroyPreviousScene)
            {
                Destroy(sceneDic[currentSceneName]);
                sceneDic.Remove(currentSceneName);
            }
            else
            {
                sceneDic[currentSceneName].SetActive(false);
            }
        }
        if (sceneDic.ContainsKey(sceneName))
        {
            sceneDic[sceneName].SetActive(true);
        }else
        {
            GameObject sceneObject = Instantiate(scenePrefabDic[sceneName], mainSizeScreen, false);
            sceneDic.Add(sceneName, sceneObject);
        }
        currentSceneName = sceneName;
        // The settings button is shown only on SelectSongScene and hidden elsewhere, except on
        // InitializeScene, where its state is left as it was.
        if(currentSceneName == "SelectSongScene")
        {
            PersistentSingleton<HUDSceneCtrl>.Instance.settingBtn.SetActive(true);
        }else if(currentSceneName != "InitializeScene")
        {
            PersistentSingleton<HUDSceneCtrl>.Instance.settingBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Returns false and shows a message when no life can be spent; otherwise gameplay loading
    /// starts.
    /// </summary>
    public bool OpenPlaySceneUnity()
    {
        if (PlayerDataService.Instance.SpendOneLive())
        {
            StartCoroutine(IEStartGamePlay());
            return true;
        }else
        {
            PersistentSingleton<HUDSceneCtrl>.Instance.ShowMessage("Not enough life", false);
            return false;
        }

    }

    IEnumerator IEStartGamePlay()
    {
        UserPropertiesHelper.Instance.ProcessDataBigQuery(TypeProcessBQ.StartPlaySingle);
        mainSizeScreen.gameObject.SetActive(false);
        AdsService.instance.SetConditionalSpaceShowAds(false);
        yield return waitTime;
        hUDSceneCtrl.gameObject.SetActive(false);
        // Activation is allowed from the first loop frame on, and unused assets are unloaded on
        // every frame until the load finishes.
        AsyncOperation asynLoad = SceneManager.LoadSceneAsync("GamePlay", LoadSceneMode.Single);
        asynLoad.allowSceneActivation = false;
        while (!asynLoad.isDone)
        {
            Resources.UnloadUnusedAssets();

            asynLoad.allowSceneActivation = true;

            yield return null;
        }
        MainCameraUICtrl.Instance.Hide();
    }

    public void ComeBackMainMenuSceneUnity()
    {
        StartCoroutine(IEComeBackMainMenu());
    }

    IEnumerator IEComeBackMainMenu()
    {
        AdsService.instance.SetConditionalSpaceShowAds(false);
        Resources.UnloadUnusedAssets();
        // LoadScene completes on the next frame, so the yield lets the new scene load before the
        // menu UI and camera are shown again.
        SceneManager.LoadScene("SceneManager");
        yield return null;

         

        mainSizeScreen.gameObject.SetActive(true);
        hUDSceneCtrl.gameObject.SetActive(true);
        hUDSceneCtrl.CheckGiftResult();
        MainCameraUICtrl.Instance.Show();


    }

    public void ShowHUD(bool isShow = true)
    {
        hUDSceneCtrl.gameObject.SetActive(isShow);
    }

    public void InitIAPService()
    {
        // The callback gets the store's success flag; the premium check runs on both outcomes,
        // before the result is logged.
        PersistentSingleton<IAPService>.Instance.Init(ConfigManager.Instance.configIAPData.consumableProductIDs, ConfigManager.Instance.configIAPData.nonConsumableProductIDs, ConfigManager.Instance.configIAPData.subscriptionProductIDs,
        (bool onComplete) =>
        {
            Debug.Log("=== > is show "+ PlayerDataService.Instance.GetPlayerData().isPremiumGame);
            CheckPremiumVersion();
            if (onComplete)
            {
                AnalycticService.Instance.LogEvent("Init_IAP", new Dictionary<string, object> { { "Value", "Successed" } }, ANALYTIC_MODULE.ALL);
            }
            else
            {
                Debug.LogError("INIT STORE FAILED - MAKE SURE YOU ALREADY LOG GMAIL");
                AnalycticService.Instance.LogEvent("Init_IAP", new Dictionary<string, object> { { "Value", "Failed" } }, ANALYTIC_MODULE.ALL);
            }
        }
        );
    }

    void CheckPremiumVersion()
    {
        // Ads may show only while the saved player data is not marked premium.
        bool isAds = PlayerDataService.Instance.GetPlayerData().isPremiumGame == false;
        AdsService.Instance.isCanShowAds = isAds;
    }

    #region Tools
    /// <summary>
    /// Runs from the component's context menu in the Inspector and wipes every PlayerPrefs key.
    /// </summary>
    [ContextMenu("Delete player prefs")]
    public void DeletePlayerPrefs()
    {
        PlayerPrefs.DeleteAll();

        Debug.LogWarning("Delete all player prefs");
    }
    #endregion




}
