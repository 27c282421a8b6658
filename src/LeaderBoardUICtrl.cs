/*
 * Drives a per-song leaderboard screen. OnShow titles it with the chosen song, stores the song
 * index in player data, and then either shows a Facebook login panel or, when a Facebook id is
 * already saved, goes straight to OnLogin. OnLogin, or the Facebook login chain through
 * LoginFaceBook, ends in a LeaderBoardRequest call. The TypeUpdate passed to OnShow chooses that
 * call, and its callbacks parse the reply, fill the header labels and copy level, rank and score
 * into player data before saving it. The per-song ranking callback either requests a user data
 * update when the server reports the song missing, or builds one row per listed user under
 * parentItem, and OnHide destroys those rows.
 */
using Evvezo.Microservice;
using Evvezo.Utils;
using BestHTTP;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each header value has a TextMeshPro label and a legacy Text label, and every place in this class
/// that changes one of them writes both of the pair with the same value.
/// </summary>
public class LeaderBoardUICtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awoken instance, and returned by Instance; it stays null
    /// until one has awoken.
    /// </summary>
    public static LeaderBoardUICtrl instance;
    [SerializeField] private TextMeshProUGUI topTMP;
    [SerializeField] private Text          topText;
    [SerializeField] private TextMeshProUGUI nameTMP;
    [SerializeField] private Text          nameText;
    [SerializeField] private TextMeshProUGUI scoreTMP;
    [SerializeField] private Text          scoreText;
    [SerializeField] private TextMeshProUGUI levelTMP;
    [SerializeField] private Text          levelText;
    [SerializeField] private TextMeshProUGUI titleTMP;
    [SerializeField] private Text          titleText;
    [SerializeField] private Transform parentItem;
    [SerializeField] private GameObject ItemLeaderBoardPrefab;
    [SerializeField] private Animator loadingAnimator;

    [SerializeField] private GameObject panelLeaderBoard;
    [SerializeField] private GameObject    panelLoginFacebook;
    /// <summary>
    /// Both start as empty objects so they are not null before a reply arrives; the parse callbacks
    /// replace them with the parsed result.
    /// </summary>
    private          LeaderBoardRequest.LoginResponse       dataLoginResponse  = new LeaderBoardRequest.LoginResponse();
    private          LeaderBoardRequest.DataEachSongResponse dataEachSongResponse = new LeaderBoardRequest.DataEachSongResponse();

    private readonly string KEY_ID_USERFACEBOOK = "keyUserIdFacebook";
    /// <summary>
    /// Compared with resultCode in the per-song ranking reply; a match sends a user data update
    /// instead of building rows.
    /// </summary>
    private readonly int SONGID_NOT_EXIST = -400;

    [SerializeField] private GameObject btnHome;

    /// <summary>
    /// Set by OnShow and read by OnLogin to pick the first request: UpdateUserData for Update,
    /// GetEachSongRanking for NoUpdate.
    /// </summary>
    private TypeUpdate typeUpdateApi;

    public enum TypeUpdate
    {
        Update,
        NoUpdate,
    }

    /// <summary>
    /// Selects which LeaderBoardRequest call GetApiLeaderBoard sends and which callback receives
    /// its response.
    /// </summary>
    public enum TypeApiLeaderBoard
    {
        Login,
        GetFrinedInfo,
        UpdateUserData,
        GetEachSongRanking,
    }

    public static LeaderBoardUICtrl Instance
    {
        get
        {
            return instance;
        }
    }

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Both panels are hidden first so only the one chosen below ends up visible. The song index
    /// goes into settingPlayerData.song because the reply callbacks later look up the player's
    /// score by that index as a string key.
    /// </summary>
    public void OnShow(int currentIndex, TypeUpdate typeUpdate)
    {
        panelLeaderBoard.SetActive(false);
        panelLoginFacebook.SetActive(false);

        typeUpdateApi = typeUpdate;

        titleTMP.text = Singleton<ConfigManager>.Instance.configSongData.GetSongDataById(currentIndex).songName;
        titleText.text  = Singleton<ConfigManager>.Instance.configSongData.GetSongDataById(currentIndex).songName;
        Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song = currentIndex;

        var faceboodId = Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookId;
        
        // A null or empty saved id leaves the login panel waiting for user input instead of
        // starting any request.
        if (string.IsNullOrEmpty(faceboodId))
        {
            panelLoginFacebook.SetActive(true);
        }
        else
        {
            panelLeaderBoard.SetActive(true);
            OnLogin();
        }
    }

    /// <summary>
    /// Shows the leaderboard panel with the loading animation, then either starts Facebook login
    /// when no id is stored, or blanks the header and sends the request picked by typeUpdateApi.
    /// OnShow calls it only once an id exists, so the login branch runs only when it is called from
    /// elsewhere without one.
    /// </summary>
    public void OnLogin()
    {
        panelLeaderBoard.SetActive(true);
        panelLoginFacebook.SetActive(false);
        loadingAnimator.gameObject.SetActive(true);
        loadingAnimator.Play("LoadingLeaderBoardAnim");
        var faceboodId = Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookId;
        if (string.IsNullOrEmpty(faceboodId))
        {
            LoginFaceBook();
        }
        else
        {
            // Clears rank, score and level before the request so values left from a previous song
            // are not shown while it runs.
            SetContent();
            
            switch(typeUpdateApi)
            {
                case TypeUpdate.Update:
                    GetApiLeaderBoard(TypeApiLeaderBoard.UpdateUserData);
                    break;
                case TypeUpdate.NoUpdate:
                    GetApiLeaderBoard(TypeApiLeaderBoard.GetEachSongRanking);
                    break;
            }
        }
    }

    /// <summary>
    /// Only the name is known locally; the other header labels stay empty until a reply fills them.
    /// </summary>
    private void SetContent()
    {
        topTMP.text = string.Empty;
        topText.text = string.Empty;

        nameTMP.text = Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookName;
        nameText.text = Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookName;

        scoreTMP.text = string.Empty;
        scoreText.text = string.Empty;

        levelTMP.text = string.Empty;
        levelText.text = string.Empty;
    }

    /// <summary>
    /// Restores the home button and profile HUD, removes every row built by GenerationItem so the
    /// next showing starts with an empty list, then deactivates this object.
    /// </summary>
    public void OnHide()
    {
        if (btnHome != null)
        {
            btnHome.SetActive(true);
        }
        MoreMountains.Tools.Singleton<SoundPalette>.Instance.PlaySoundEffect(SoundPalette.SOUND_EFFECT.CLICK);
        MoreMountains.Tools.PersistentSingleton<HUDSceneCtrl>.Instance.profileHUD.gameObject.SetActive(true);
        // Destroy is deferred to the end of the frame, so the children stay in place while this
        // loop walks them.
        foreach (Transform item in parentItem)
        {
            Destroy(item.gameObject);
        }
        
        this.gameObject.SetActive(false);
    }

    private void LoginFaceBook()
    {
        panelLeaderBoard.SetActive(true);
        panelLoginFacebook.SetActive(false);
        loadingAnimator.gameObject.SetActive(true);
        loadingAnimator.Play("LoadingLeaderBoardAnim");
        // The login outcome arrives in OnCompleteLoginFB; the loading animation keeps playing
        // until then.
        FacebookManager.instance.FBLogin(OnCompleteLoginFB);
    }

    private void OnCompleteLoginFB(CallbackFromFacebook callbackFromFacebook)
    {
        // On success the user id is stored and saved, and a second Facebook request for profile
        // info continues the chain in OnCompleteGetInfoFB.
        if (FB.IsLoggedIn == true)
        {
            // Assumes the login result holds a user_id entry.
            Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookId = callbackFromFacebook.result.ResultDictionary["user_id"].ToString();
            FacebookManager.instance.InitInformationFacebook(OnCompleteGetInfoFB);
            // The data saved here has the new id but not yet FacebookName, which
            // OnCompleteGetInfoFB sets later; the leaderboard reply callbacks save again.
            Singleton<PlayerDataService>.Instance.SavePlayerData();
            SingletonMono<AnalycticService>.Instance.LogEvent("Facebook_Login");
        }
        else
        {
            // Cancelled or failed: back to the login panel so the user can retry.
            loadingAnimator.gameObject.SetActive(false);
            panelLeaderBoard.SetActive(false);
            panelLoginFacebook.SetActive(true);
        }
    }

    /// <summary>
    /// Stores the profile name, then sends the leaderboard login request; the name is persisted by
    /// the SavePlayerData call in OnCompleteLogin.
    /// </summary>
    private void OnCompleteGetInfoFB(IGraphResult iGraphResult)
    {
        Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookName = iGraphResult.ResultDictionary["name"].ToString();
        GetApiLeaderBoard(TypeApiLeaderBoard.Login);
    }

    /// <summary>
    /// Each case pairs one request with the method that handles its reply; GetFrinedInfo and
    /// GetEachSongRanking share OnCompleteEachSong.
    /// </summary>
    public void GetApiLeaderBoard(TypeApiLeaderBoard typeApiLeaderBoard)
    {
        switch (typeApiLeaderBoard)
        {
            case TypeApiLeaderBoard.Login:
                LeaderBoardRequest.Instance.SendLoginApi(OnCompleteLogin);
                break;
            case TypeApiLeaderBoard.GetFrinedInfo:
                LeaderBoardRequest.Instance.SendGetFriendInfo(OnCompleteEachSong);
                break;
            case TypeApiLeaderBoard.UpdateUserData:
                LeaderBoardRequest.Instance.SendUpdateUserData(OnCompleteUpdate);
                break;
            case TypeApiLeaderBoard.GetEachSongRanking:
                LeaderBoardRequest.Instance.SendGetEachSongRanking(OnCompleteEachSong);
                break;
        }
    }

    /// <summary>
    /// The ranking request is sent before this reply is parsed, and nothing here orders the two
    /// replies; both write topLeaderBoard, so whichever is handled last leaves its value.
    /// </summary>
    private void OnCompleteLogin(HTTPResponse response)
    {
        GetApiLeaderBoard(TypeApiLeaderBoard.GetEachSongRanking);

        SingletonMono<MircoServiceAPI>.Instance.ConvertToObject<LeaderBoardRequest.LoginResponse>(response.DataAsText, (loginResponse, json) =>
        {
            dataLoginResponse = new LeaderBoardRequest.LoginResponse();
            dataLoginResponse = loginResponse;

            nameTMP.text = Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookName;
            nameText.text = Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookName;

            // For example, a changed.level of 7 is shown as "Lv 7".
            levelTMP.text = "Lv " + dataLoginResponse.dataReturn.data.changed.level;
            levelText.text = "Lv " + dataLoginResponse.dataReturn.data.changed.level;

            Singleton<PlayerDataService>.Instance.GetPlayerData().UpdateIndexLeaderBoard = dataLoginResponse.dataReturn.data.changed.updatedIndex;
            // The score is shown and stored only when songData has an entry keyed by the current
            // song index as a string, so song 3 looks up "3"; otherwise the score labels and
            // scoreLeaderBoard keep their previous values.
            if (dataLoginResponse.dataReturn.data.songData.ContainsKey(Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song.ToString()))
            {
                scoreTMP.text = dataLoginResponse.dataReturn.data.songData[Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song.ToString()].score.ToString();
                scoreText.text = dataLoginResponse.dataReturn.data.songData[Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song.ToString()].score.ToString();
                Singleton<PlayerDataService>.Instance.GetPlayerData().scoreLeaderBoard = dataLoginResponse.dataReturn.data.songData[Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song.ToString()].score;
            }

            Singleton<PlayerDataService>.Instance.GetPlayerData().levelLeaderBoard = dataLoginResponse.dataReturn.data.changed.level;                
            Singleton<PlayerDataService>.Instance.GetPlayerData().topLeaderBoard = dataLoginResponse.dataReturn.data.changed.totalRanking;
            // Persists level, rank, update index, any score, and the Facebook name set earlier in
            // the chain.
            Singleton<PlayerDataService>.Instance.SavePlayerData();
        });
    }

    private void OnCompleteFriendInfo(HTTPResponse response)
    {
    }

    /// <summary>
    /// Parses the update reply into the same LoginResponse shape and applies it the same way as
    /// OnCompleteLogin, again after the ranking request has already been sent.
    /// </summary>
    private void OnCompleteUpdate(HTTPResponse response)
    {
        GetApiLeaderBoard(TypeApiLeaderBoard.GetEachSongRanking);

        SingletonMono<MircoServiceAPI>.Instance.ConvertToObject<LeaderBoardRequest.LoginResponse>(response.DataAsText, (updateResponse, json) =>
        {
            dataLoginResponse = new LeaderBoardRequest.LoginResponse();
            dataLoginResponse = updateResponse;

            nameTMP.text = Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookName;
            nameText.text = Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookName;

            levelTMP.text = "Lv " + dataLoginResponse.dataReturn.data.changed.level;
            levelText.text = "Lv " + dataLoginResponse.dataReturn.data.changed.level;

            Singleton<PlayerDataService>.Instance.GetPlayerData().UpdateIndexLeaderBoard = dataLoginResponse.dataReturn.data.changed.updatedIndex;
            if (dataLoginResponse.dataReturn.data.songData.ContainsKey(Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song.ToString()))
            {
                scoreTMP.text = dataLoginResponse.dataReturn.data.songData[Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song.ToString()].score.ToString();
                scoreText.text = dataLoginResponse.dataReturn.data.songData[Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song.ToString()].score.ToString();
                Singleton<PlayerDataService>.Instance.GetPlayerData().scoreLeaderBoard = dataLoginResponse.dataReturn.data.songData[Singleton<PlayerDataService>.Instance.GetPlayerData().settingPlayerData.song.ToString()].score;
            }

            Singleton<PlayerDataService>.Instance.GetPlayerData().levelLeaderBoard = dataLoginResponse.dataReturn.data.changed.level;
            Singleton<PlayerDataService>.Instance.GetPlayerData().topLeaderBoard = dataLoginResponse.dataReturn.data.changed.totalRanking;
            Singleton<PlayerDataService>.Instance.SavePlayerData();
        });
    }

    /// <summary>
    /// indexMe goes to the rank labels and topLeaderBoard before the result code check, so it is
    /// shown even when the song is missing; topLeaderBoard is changed in memory only, not saved
    /// here.
    /// </summary>
    private void OnCompleteEachSong(HTTPResponse response)
    {
        SingletonMono<MircoServiceAPI>.Instance.ConvertToObject<LeaderBoardRequest.DataEachSongResponse>(response.DataAsText, (eachSongResponse, json) =>
        {
            dataEachSongResponse = eachSongResponse;

            topTMP.text = dataEachSongResponse.indexMe.ToString();
            topText.text = dataEachSongResponse.indexMe.ToString();
            Singleton<PlayerDataService>.Instance.GetPlayerData().topLeaderBoard = dataEachSongResponse.indexMe;
            // On this code the update request follows, and its callback asks for the ranking
            // again, so the cycle repeats for as long as the server keeps returning this code.
            if (dataEachSongResponse.resultCode == SONGID_NOT_EXIST)
            {
                GetApiLeaderBoard(TypeApiLeaderBoard.UpdateUserData);
            }
            else
            {
                GenerationItem();
            }              
        });
    }

    /// <summary>
    /// Adds rows under parentItem in sibling order: listUsersUp from last to first, then
    /// listUsersDown from first to last, skipping entries whose index is negative. For example, up
    /// indexes [5, 4] and down [7, 8] produce rows 4, 5, 7, 8.
    /// </summary>
    private void GenerationItem()
    {
        for (int i = dataEachSongResponse.dataReturn.listUsersUp.Length - 1; i >= 0; i--)
        {
            if (dataEachSongResponse.dataReturn.listUsersUp[i].index >= 0)
            {
                GameObject go = Instantiate(ItemLeaderBoardPrefab, parentItem);
                ItemLeaderBoard itemLeaderBoard = go.GetComponent<ItemLeaderBoard>();
                itemLeaderBoard.InitContent(dataEachSongResponse.dataReturn.listUsersUp[i]);

                // When a row carries the player's own Facebook id, the header takes that row's
                // index, score and level, replacing indexMe and any values set from the login
                // reply.
                if (dataEachSongResponse.dataReturn.listUsersUp[i].fbID == Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookId)
                {
                    topTMP.text = dataEachSongResponse.dataReturn.listUsersUp[i].index.ToString();
                    topText.text = dataEachSongResponse.dataReturn.listUsersUp[i].index.ToString();
                    scoreTMP.text = dataEachSongResponse.dataReturn.listUsersUp[i].score.ToString();
                    scoreText.text = dataEachSongResponse.dataReturn.listUsersUp[i].score.ToString();
                    levelTMP.text = "Lv " + dataEachSongResponse.dataReturn.listUsersUp[i].level.ToString();
                    levelText.text = "Lv " + dataEachSongResponse.dataReturn.listUsersUp[i].level.ToString();
                }
            }
        }

        for (int i = 0; i < dataEachSongResponse.dataReturn.listUsersDown.Length; i++)
        {
            if (dataEachSongResponse.dataReturn.listUsersDown[i].index >= 0)
            {
                GameObject go = Instantiate(ItemLeaderBoardPrefab, parentItem);
                ItemLeaderBoard itemLeaderBoard = go.GetComponent<ItemLeaderBoard>();
                itemLeaderBoard.InitContent(dataEachSongResponse.dataReturn.listUsersDown[i]);

                if (dataEachSongResponse.dataReturn.listUsersDown[i].fbID == Singleton<PlayerDataService>.Instance.GetPlayerData().FacebookId)
                {
                    topTMP.text = dataEachSongResponse.dataReturn.listUsersDown[i].index.ToString();
                    topText.text = dataEachSongResponse.dataReturn.listUsersDown[i].index.ToString();
                    scoreTMP.text = dataEachSongResponse.dataReturn.listUsersDown[i].score.ToString();
                    scoreText.text = dataEachSongResponse.dataReturn.listUsersDown[i].score.ToString();
                    levelTMP.text = "Lv " + dataEachSongResponse.dataReturn.listUsersDown[i].level.ToString();
                    levelText.text = "Lv " + dataEachSongResponse.dataReturn.listUsersDown[i].level.ToString();
                }
            }                
        }

        // Resets the list's local y and z to 0 while keeping x, then hides the loading animation,
        // which stays visible on every path that does not reach here or the failed Facebook login
        // branch.
        parentItem.transform.localPosition = new Vector3(parentItem.transform.localPosition.x, 0, 0);
        loadingAnimator.gameObject.SetActive(false);
    }
}
