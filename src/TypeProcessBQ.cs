/// <summary>
/// Actions UserPropertiesHelper.ProcessDataBigQuery counts or times.
/// </summary>
public enum TypeProcessBQ
{
    ShowResultSingle,
    PauseInGamePlay,
    ResumeInGamePlay,
    StartPlaySingle,
    BuyIAP,
    BuyPremiumSong,
    ShowAdsFullScreen,
    ShowVideoRewardAds,
    ChangeLevel,
    ApplicationPauseState,
    ApplicationResumeState
}
