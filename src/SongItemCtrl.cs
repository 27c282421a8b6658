/*
 * Draws one entry of the song list and handles taps on it. Reload binds the entry to a position in
 * the configured song list, and SelfReload redraws it at the stored position. SetUpUI sets the
 * background, the name colour, the difficulty and vocal markers, the stars and the play button
 * sprite. CheckUnlock puts the song into one of three states from the player's unlock data, and
 * OnClicked acts on that state. The unlock check can also move a highlight outline owned by
 * SelectSongSceneCtrl onto the highest-id unlocked song drawn so far.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Evvezo.Utils;

public class SongItemCtrl : InfinityBaseDragItem
{
	/// <summary>
	/// The numeric value of each state indexes btnStatus, so btnStatus needs at least three sprites
	/// in this order.
	/// </summary>
	private enum SongStatus
	{
		STAR_LOCK,
		TRIAL,
		UNLOCK
	}
	public Image itemBg;
    [SerializeField] private Image leaderboardSprite;
    [SerializeField] private Image playSprite;
    public TextMeshProUGUI lbSongName;
    public GameObject[] stars;
    public GameObject[] difficulty = new GameObject[2];

    [Header("Star Unlock")]
    [Header("References")]
    public Sprite[] backgrounds;
    /// <summary>
    /// Indexed with the same bgIndex as backgrounds, so it needs at least as many entries as
    /// backgrounds.
    /// </summary>
    public Color[] backgroundsColor;
    public Sprite[] btnStatus;
    public GameObject vocal;
    
    [HideInInspector]
    public ConfigSongItem songData;
    [SerializeField] private SongStatus songStatus;
    
    /// <summary>
    /// Position in the configured song list. The lock notice and the ad unlock read the song at one
    /// less than this, and the trial keeps it as trySongID.
    /// </summary>
    int currentIndex;
    Color unlockColor = new Color(0.99607843f, 0.40784314f, 0.9843137f);
    int starUnlock;

    public override void Reload(int _index)
    {
	    currentIndex = _index;
        starUnlock = 2;

        songData = Singleton<ConfigManager>.Instance.configSongData.GetSongData()[_index];
        SetUpUI(_index);
    }

	public override void SelfReload()
	{
		SetUpUI(currentIndex);
    }

    // set UI
    private void SetUpUI(int indexNumber)
    {
        // A bgID past the end of backgrounds falls back to 0. For example, bgID 5 with four
        // backgrounds draws backgrounds[0].
        int bgIndex = songData.bgID >= backgrounds.Length ? 0 : songData.bgID;
        // A recycled item first hides the markers of the song it showed before.
        difficulty[0].SetActive(false);
        difficulty[1].SetActive(false);
        vocal.SetActive(false);
        // Difficulty 1 shows difficulty[0] and 2 shows difficulty[1]. Zero shows no marker.
        if (songData.difficulty != 0)
        {
            difficulty[songData.difficulty - 1].SetActive(true);
        }
        if (songData.singer == 1)
        {
            vocal.SetActive(true);
        }
        itemBg.sprite = backgrounds[bgIndex];
        lbSongName.text = songData.songName;
        lbSongName.color = backgroundsColor[bgIndex];
        // This has to run before the next line, because it sets the songStatus that picks the
        // button sprite.
        CheckUnlock();
        this.playSprite.sprite = this.btnStatus[(int)this.songStatus];
    }

    private void SetStar()
    {
        // The bound is checked on the list position, but the lookup uses the song id. If the check
        // fails, the stars keep their previous state. A stored value of 2 with three star objects
        // shows the first two.
        if (currentIndex < Singleton<PlayerDataService>.Instance.GetPlayerData().gameData.songDic.Count)
        {
            int star = Singleton<PlayerDataService>.Instance.GetPlayerData().gameData.songDic[songData.id];
            for (int i = 0; i < stars.Length; i++)
            {
                if (i < star)
                {
                    stars[i].SetActive(true);
                }
                else
                {
                    stars[i].SetActive(false);
                }
            }
        }
    }

    private void CheckUnlock()
    {
        if (IsStarUnlock())
        {
            // A locked song with a nonzero canTry can be tried through a rewarded video. A locked
            // song shows no stars.
            songStatus = songData.canTry == 0 ? SongStatus.STAR_LOCK : SongStatus.TRIAL;
            foreach (GameObject star in stars)
            {
                star.SetActive(false);
            }
        }
        else
        {
            songStatus = SongStatus.UNLOCK;
            SetStar();
        }
    }

    /// <summary>
    /// Returns true when CheckSongUnlockById reports the song as not unlocked. For an unlocked song
    /// whose id reaches maxIdSongUnlock and is not the saved unlockTemporarySongID (-1 when no
    /// value is saved), it raises maxIdSongUnlock. It then reparents the outline to this item at
    /// (10, -10) as its first child, so the outline draws behind the item's other children.
    /// </summary>
    private bool IsStarUnlock()
    {
        if (Singleton<PlayerDataService>.Instance.CheckSongUnlockById(songData.id))
        {
            if (songData.id >= SingletonMono<SelectSongSceneCtrl>.Instance.maxIdSongUnlock &&
                songData.id != PlayerPrefs.GetInt("unlockTemporarySongID",-1))
            {
                SingletonMono<SelectSongSceneCtrl>.Instance.maxIdSongUnlock = songData.id;
                SingletonMono<SelectSongSceneCtrl>.Instance.outLine.SetParent(transform);
                SingletonMono<SelectSongSceneCtrl>.instance.outLine.anchoredPosition = new Vector2(10, -10f);
                SingletonMono<SelectSongSceneCtrl>.instance.outLine.transform.SetSiblingIndex(0);
            }
            return false;
        }

        return true;
    }

    private bool IsBuySong()
    {
        return Singleton<PlayerDataService>.Instance.GetPlayerData().songList.Contains(songData.id);
    }

    /// <summary>
    /// STAR_LOCK shows which earlier song to finish, TRIAL asks for a rewarded video and UNLOCK
    /// starts the song.
    /// </summary>
    public void OnClicked()
    {
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        switch (songStatus)
        {
            case SongStatus.STAR_LOCK:
                ShowLockNotice();
                break;

            case SongStatus.TRIAL:
                UnlockSongByVideoReward();
                break;

            case SongStatus.UNLOCK:
                StartToPlay();
                break;
        }
        
    }

    void StartToPlay()
    {
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.StopBGM();
        GameConst.RateLater++;
        Singleton<PlayerDataService>.Instance.SetSong(songData.id);
        // The analytic reads the song id from the player's settings, not from songData, so it runs
        // after SetSong.
        CheckSongStartAnalytic();
        SingletonMono<MainGameManager>.Instance.OpenPlaySceneUnity();
    }

    /// <summary>
    /// Expects a song before this one in the list. The notice gets that song's name, background,
    /// unlock state, star count and its id plus one.
    /// </summary>
    void ShowLockNotice()
    {
        ConfigSongItem previousSong = Singleton<ConfigManager>.Instance.configSongData.GetSongData()[currentIndex - 1];

        string name = previousSong.songName;
        int bgIndex = previousSong.bgID >= backgrounds.Length ? 0 : previousSong.bgID;
        bool isUnlockSong = Singleton<PlayerDataService>.Instance.CheckSongUnlockById(previousSong.id);
        // When the previous song is locked it passes 0 without reading songDic.
        int star = !isUnlockSong ? 0 : Singleton<PlayerDataService>.Instance.GetPlayerData().gameData.songDic[previousSong.id];

        //show notice
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.OnShowNoticeUnlock(name, backgrounds[bgIndex], isUnlockSong, star, previousSong.id + 1);
    }
	public void UnlockADayByAds()
    {
        // Stores the previous song's id on the HUD and shows a localized message with that song's
        // name put into the string.
        ConfigSongItem previousSong = Singleton<ConfigManager>.Instance.configSongData.GetSongData()[currentIndex - 1];
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.SetupPreviousSong(previousSong.id);
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.ShowMessage(string.Format(SingletonMono<CyraraLocalization>.instance.GetString(206), previousSong.songName), true);
    }

    public void CheckSongStartAnalytic()
    {
        int songID = Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song;
        AnalycticService.Instance.LogEvent("Song_start", new Dictionary<string, object> {
                   {"SongName", Singleton<ConfigManager>.Instance.configSongData.GetSongDataById(songID).songName }
               });
    }

#region Buttons Notice
    public void OnClickLeaderBoard()
    {
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.profileHUD.gameObject.SetActive(false);
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.OnShowLeaderBoard(currentIndex);
        AnalycticService.Instance.LogEvent("LBAccess", new Dictionary<string, object> { { "Value", "SongList" } });
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
    }

    /// <summary>
    /// Builds the same notice from the previous song as ShowLockNotice.
    /// </summary>
    public void OnClickNotice()
    {
        ConfigSongItem previousSong = Singleton<ConfigManager>.Instance.configSongData.GetSongData()[currentIndex -1];

        string name =  previousSong.songName;
        int bgIndex = previousSong.bgID >= backgrounds.Length ? 0 : previousSong.bgID;
        bool isUnlockSong = Singleton<PlayerDataService>.Instance.CheckSongUnlockById(previousSong.id);
        int star = !isUnlockSong ? 0 : Singleton<PlayerDataService>.Instance.GetPlayerData().gameData.songDic[previousSong.id];

        //show notice
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.OnShowNoticeUnlock(name, backgrounds[bgIndex], isUnlockSong, star, previousSong.id + 1);
    }
#endregion

#region Ads Reward
    public void UnlockSongByVideoReward()
    {
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.tryThisSong = true;
        // Holds the list position, not the song id. The trial flags stay set even when no ad is
        // requested because the network is unreachable.
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.trySongID = currentIndex;
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            SingletonMono<AdsService>.Instance.ShowRewardedVideoAds(TypeReward.Ruby);
        }
    }
#endregion
}
