namespace Evvezo.Utils
{
    /// <summary>
    /// Reward asked for with a rewarded video; AdsService hands it back when the video pays out.
    /// </summary>
    public enum TypeReward
    {
        Ruby
    }
}
