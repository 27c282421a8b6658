/// <summary>
/// How a rewarded video request ended.
/// </summary>
public enum RewardVideoResult
{
    FINISH_REWARD_ADS,
    JUST_CLOSE,
    NO_INTERNET,
    NOT_AVAILABLE
}
