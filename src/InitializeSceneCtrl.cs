using Evvezo.Utils;
using UnityEngine;

/// <summary>
/// The init screen: loads the main settings, the config tables and the profile, starts the
/// services and the HUD, then opens the song list in its place.
/// </summary>
public class InitializeSceneCtrl : MonoBehaviour
{
    // Start, not Awake: Awake runs inside MainGameManager.OpeneScene, before that call records
    // this screen as the current one.
    void Start()
    {
        MainGameManager mainGameManager = SingletonMono<MainGameManager>.Instance;

        TextAsset mainConfig = Resources.Load<TextAsset>(GameConst.FILE_NAME_LOCAL_CONFIG_MAIN);
        if (mainConfig != null)
        {
            mainGameManager.mainGameConfigs = JsonUtility.FromJson<GameConfigs>(mainConfig.text);
        }
        else
        {
            Debug.LogError("CAN NOT LOAD MAIN CONFIG " + GameConst.FILE_NAME_LOCAL_CONFIG_MAIN);
        }

        // Tables and profile come before anything that reads them: the IAP product lists, the HUD.
        Singleton<ConfigManager>.Instance.LoadAllConfig();
        Singleton<PlayerDataService>.Instance.Init();

        // InitWhenOpenGame must run before InitSegmentGame on the first launch.
        Singleton<UserPropertiesHelper>.Instance.IsInit = true;
        Singleton<UserPropertiesHelper>.Instance.InitWhenOpenGame();
        Singleton<UserPropertiesHelper>.Instance.InitSegmentGame();

        mainGameManager.InitIAPService();
        // AdsService starts its ad network when it wakes.
        SingletonMono<AdsService>.Instance.ResetRoutineAds();
        SingletonMono<LocalPushManager>.Instance.Initial();

        mainGameManager.ShowHUD();
        mainGameManager.OpeneScene("SelectSongScene", true);
    }
}
