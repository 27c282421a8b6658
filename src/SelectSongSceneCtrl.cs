/*
 * Drives the song selection screen. On enable it drops any temporarily unlocked song recorded in
 * PlayerPrefs from the saved song dictionary, logs the scene opening, builds the item list once
 * and refreshes it, and starts the background music. Items under contentParent come in a fixed
 * order: one item per configured song, then an optional rate-us item, then a trailing empty item.
 * SetUpSongScrollView relies on this order and on listSongItem having been filled by
 * SetUpListSongs.
 */
using Evvezo.Utils;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectSongSceneCtrl : SingletonMono<SelectSongSceneCtrl>
{
    public Text lbSongObtain;

    public SongInfinityScrollView songScrollView;
    bool isInitSongScrollView = false;

    public ScrollRect scroll;
    public RectTransform contentParent;
    public GameObject SongItem;
    public GameObject EmptyItem;
    public GameObject RateUsItem;
    public RectTransform outLine;

    float ItemSize;
    List<InfinityBaseDragItem> listSongItem;

    private bool isSetUp;
    [HideInInspector]
    public int maxIdSongUnlock = 0;
    private float offset;
    private void OnEnable()
    {
           // -1 marks that no song is temporarily unlocked. After removing that song the key is
           // reset to -1 and the data saved, so the removal happens once.
           if (PlayerPrefs.GetInt("unlockTemporarySongID", -1) != -1)
        {
            
            Singleton<PlayerDataService>.instance.playerData.gameData.songDic.Remove(PlayerPrefs.GetInt("unlockTemporarySongID", -1));
            PlayerPrefs.SetInt("unlockTemporarySongID", -1);
            Singleton<PlayerDataService>.instance.SavePlayerData();
        }
        SingletonMono<AnalycticService>.Instance.LogEvent("Open_Scene", new Dictionary<string, object>()
        {
            { "SceneName","SelectSong"}
        });

        SetUpUI();
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlayBGM();
    }
    public void ShowAds()
    {
        SingletonMono<AdsService>.Instance.ShowInterstitialAds();
    }
    public void ShowAds2()
    {
        SingletonMono<AdsService>.Instance.ShowRewardedVideoAds(Evvezo.Utils.TypeReward.Ruby);
    }
    private void SetUpUI()
    {
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.CheckAndroidPermission();
        // Items are instantiated only on the first enable; later enables reuse them and only
        // reload their contents.
        if(!isSetUp)
        {
            SetUpListSongs();
        }
        SetUpSongScrollView(true);
    }

    private void SetUpListSongs()
    {
        listSongItem = new List<InfinityBaseDragItem>();
        var songCount = Singleton<ConfigManager>.Instance.configSongData.GetSongData().Count;
       
        for (int i = 0; i < songCount; i++)
        {
            GameObject songItem = Instantiate(SongItem, contentParent.transform, false);
            songItem.name = "songItem_" + i;
            listSongItem.Add(songItem.GetComponent<InfinityBaseDragItem>());
        }
        GameObject RateUs;
        // The rate-us item is created only while the game is not rated, and it starts hidden until
        // RateLater reaches RateMaxLate. SetUpSongScrollView shows it once that holds.
        if (!GameConst.isRate)
        {
           RateUs = Instantiate(RateUsItem, contentParent.transform, false);
            listSongItem.Add(RateUs.GetComponent<InfinityBaseDragItem>());
            if(GameConst.RateLater < GameConst.RateMaxLate)
            {
                listSongItem[listSongItem.Count - 1].gameObject.SetActive(false);
            }
           
        }
        
        // The empty item is placed after the others but is not added to listSongItem, so it is
        // never reloaded or repositioned.
        GameObject EmpityItem = Instantiate(EmptyItem, contentParent.transform, false);
        // ItemSize is the per-item step used by the snap calculation in SetUpSongScrollView.
        ItemSize = 250;
        offset = 10;

        isSetUp = true;
    }
        public void SetUpSongScrollView(bool isHighlightSnap = false)
    {
        var config_song_data = Singleton<ConfigManager>.Instance.configSongData;
            int unlockedSongCount = Singleton<PlayerDataService>.Instance.GetPlayerData().gameData.songDic.Count;
            lbSongObtain.text = $"Song Unlocked {unlockedSongCount}/{config_song_data.count}";

        // Song items occupy the first indices of listSongItem, so index i reloads the item for
        // song i. The rate-us item after them is not reloaded.
        for (int i = 0; i < Singleton<ConfigManager>.Instance.configSongData.GetSongData().Count; i++)
        {
            listSongItem[i].Reload(i);
        }

        int count = Singleton<PlayerDataService>.Instance.GetPlayerData().gameData.songDic.Count;

        if(!GameConst.isRate && GameConst.RateLater >= GameConst.RateMaxLate )
        {
            listSongItem[listSongItem.Count - 1].gameObject.SetActive(true);
            // Moving the rate-us item to the sibling index equal to the unlocked count places it
            // right after that many items; with 5 unlocked songs it becomes the sixth child.
            listSongItem[listSongItem.Count - 1].gameObject.transform.SetSiblingIndex(count);
	}

	if (isHighlightSnap)
        {
            // Scrolls to three items before the last unlocked one. With 10 unlocked songs and
            // ItemSize 250, (10-1-2)*250 = 1750. Fewer than 3 unlocked songs stay at the top.
            float SnapDistance = Mathf.Max(0, count-1-2) * ItemSize;
            Debug.LogError($"SnapDistance={SnapDistance}");
            contentParent.anchoredPosition = new Vector2(0, SnapDistance);
        }

    }
    /// <summary>
    /// Event click - Open charactersLayer
    /// </summary>
    public void OnShowCharacterLayer()
    {
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.OnShowCharacterlayer();
    }
}
