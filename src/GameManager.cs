using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Evvezo.Data;
using FileHelpers;
using MoreMountains.Tools;
using UnityEngine;

/// <summary>
/// Drives one song in the GamePlay scene: loads its notes and music, sets up the player and the
/// road, answers the run's events ("Dead", "PreFinishGame", "FinishGame") and the result screen's
/// buttons.
/// </summary>
public class GameManager : MoreMountains.Tools.Singleton<GameManager>, MMEventListener<MMGameEvent>
{
    public LoadingCtrl loadingBar;
    public ResultCtrl resultCtrl;
    /// <summary>
    /// Pitch added to the music and the run speed for each endless round.
    /// </summary>
    public float endlessPitchStep = 0.2f;
    [HideInInspector] public float timeplaysong;

    private int endlessCount;
    private int characterID;
    // A jump held over a pause, and the time the pause began
    private bool pausedInJump;
    private float pausedAt;

    private void OnEnable()
    {
        this.MMEventStartListening<MMGameEvent>();
    }

    private void OnDisable()
    {
        this.MMEventStopListening<MMGameEvent>();
    }

    private void Start()
    {
        var main = MainGameManager.Instance;
        // The inspector test flag is read by PlayerInput under this name.
        GameConst.IS_AUTO_PLAY = main.isAuto;

        var setting = PlayerDataService.Instance.GetPlayerData().settingPlayerData;
        ConfigSongItem song = ConfigManager.Instance.configSongData.GetSongDataById(setting.song);
        TextAsset chart = Resources.Load<TextAsset>(song.noteName);
        List<NoteData> notes = new FileHelperEngine<NoteData>().ReadString(chart.text).ToList();
        AudioClip music = Resources.Load<AudioClip>(song.musicName);

        // The road reads the run speed, so the player is set up first.
        characterID = setting.character;
        SetPitch(1f);
        // The runner waits, alive off the road, until the run starts.
        PlayerInput.Instance.Controller.state = PlayerController.ActionState.UNDEAD;
        RoadManager.Instance.SetupRoad(notes, music, song.roadID, main.playCount);
        FollowCamera.Instance.SetUpBackgroundColorByID(song.roadID);
        resultCtrl.SetSongName(song.songName);
        StartCoroutine(IELoading());
    }

    /// <summary>
    /// Fills the loading bar while the road is built, then waits behind the tap-to-start window.
    /// </summary>
    private IEnumerator IELoading()
    {
        while (RoadManager.Instance.InitState < 2)
        {
            loadingBar.ShowProgressLoading(0.3f + 0.3f * RoadManager.Instance.InitState);
            yield return null;
        }

        if (MainGameManager.Instance.isNeedTutorial)
        {
            PlayerInput.Instance.AddTutorial();
        }

        loadingBar.ShowProgressLoading(1, true);
        resultCtrl.ShowStartWindow();
    }

    /// <summary>
    /// The tap-to-start window comes once the road is rebuilt (two frames) and the result window's
    /// fade (0.25 s) is over.
    /// </summary>
    private IEnumerator IEShowStartWindow()
    {
        yield return new WaitForSeconds(0.3f);
        resultCtrl.ShowStartWindow();
    }

    private void SetPitch(float pitchRate)
    {
        RoadManager.Instance.pitchRate = pitchRate;
        PlayerInput.Instance.SetupPlayer(true, characterID,
            MainGameManager.Instance.mainGameConfigs.BASE_PLAYER_SPEED * pitchRate);
    }

    /// <summary>
    /// The run starts with the music at the time of the point the player stands on: 0 at the
    /// road's start, the milestone's note after a continue.
    /// </summary>
    public void StartGame()
    {
        var road = RoadManager.Instance;
        if (road.CurAudio != null)
        {
            road.CurAudio.Stop();
        }

        road.PlayMusicNow();
        road.CurAudio.time = road.RoadPoint.pointDatas[PlayerInput.Instance.reachedPointIndex].timeAppear;
        PlayerInput.Instance.Play();
    }

    public void PauseGame()
    {
        // The runner's timed motion is held: a jump waits, alive, and the assist glide stops
        var controller = PlayerInput.Instance.Controller;
        if (controller.state == PlayerController.ActionState.JUMP)
        {
            pausedInJump = true;
            pausedAt = Time.time;
            controller.state = PlayerController.ActionState.UNDEAD;
        }
        PlayerInput.Instance.HelpTween.Pause();
        PlayerInput.Instance.Stop();
        if (RoadManager.Instance.CurAudio != null)
        {
            RoadManager.Instance.CurAudio.Pause();
        }
    }

    public void UnPauseGame()
    {
        RoadManager.Instance.CurAudio.Play();
        PlayerInput.Instance.Play();
        PlayerInput.Instance.HelpTween.Play();
        // The jump goes on from where the pause held it
        if (pausedInJump)
        {
            pausedInJump = false;
            PlayerInput.Instance.Controller.state = PlayerController.ActionState.JUMP;
            PlayerInput.Instance.Controller.jumpStartTime += Time.time - pausedAt;
        }
    }

    /// <summary>
    /// Restart from the road's start at normal speed.
    /// </summary>
    public void StartResetGame()
    {
        endlessCount = 0;
        SetPitch(1f);
        RoadManager.Instance.ResetMilestone();
        ResetCounters();
        PlayerInput.Instance.RevivePlayer();
        resultCtrl.CloseUI();
        StartCoroutine(IEShowStartWindow());
    }

    /// <summary>
    /// After the rewarded video: back to the last milestone reached.
    /// </summary>
    public void StartContinueGame()
    {
        PlayerInput.Instance.RespawnLastPoint();
        StartCoroutine(IEShowStartWindow());
    }

    /// <summary>
    /// Each endless round replays the road from its start, faster.
    /// </summary>
    public void StartEndLessMode()
    {
        endlessCount++;
        SetPitch(RoadManager.Instance.pitchRate + endlessPitchStep);
        RoadManager.Instance.ResetMilestone();
        ResetCounters();
        PlayerInput.Instance.RevivePlayer();
        StartCoroutine(IEShowStartWindow());
    }

    /// <summary>
    /// A new attempt counts its Perfects and combos afresh; a continue keeps them.
    /// </summary>
    private void ResetCounters()
    {
        PlayerInput.Instance.perfectScore = PlayerInput.Instance.maxPerfectScore = 0;
        EffectController.instance.curCombo = EffectController.instance.curMaxCombo = 0;
    }

    public void OnMMEvent(MMGameEvent gameEvent)
    {
        switch (gameEvent.EventName)
        {
            case "Dead":
                PlayerInput.Instance.Stop();
                resultCtrl.ShowFail(PlayerInput.Instance.IsContinueAvailaible(endlessCount));
                break;
            case "PreFinishGame":
                PlayerInput.Instance.Stop();
                break;
            case "FinishGame":
                resultCtrl.ShowWin();
                break;
        }
    }
}
