namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// One side of an interaction: a game's bundle id and its details.
    /// </summary>
    public class DataInterractElement
    {
        public string bundleID;
        public DataInterractElementInfo info;

        public DataInterractElement(string bundleID, DataInterractElementInfo info)
        {
            this.bundleID = bundleID;
            this.info = info;
        }
    }
}
