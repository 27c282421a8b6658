/*
 * Plain data holder for an app's OS, version, name and store link; the constructor fills all four,
 * and the public fields stay writable afterwards.
 */
namespace Evvezo.CrossPromotion
{
    public class DataInterractElementInfo
    {
        public string OS;
        public string version;
        public string appName;
        public string storeLink;

        public DataInterractElementInfo(string OS, string version, string appName, string storeLink)
        {
            this.OS = OS;
            this.version = version;
            this.appName = appName;
            this.storeLink = storeLink;
        }
    }
}
