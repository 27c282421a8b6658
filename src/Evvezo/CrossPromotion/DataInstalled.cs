namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// Install report sent to addInstalled.
    /// </summary>
    public class DataInstalled
    {
        public string adsID;
        public string bundleID;
        public string OS;
    }
}
