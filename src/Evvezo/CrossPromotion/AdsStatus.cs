namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// Where the cross-promotion panel is in its show cycle.
    /// </summary>
    public enum AdsStatus
    {
        BeforeUsing,
        CallShowAds,
        FinishAds,
        Background
    }
}
