namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// Interaction report sent to addInteraction: what happened, from this game to the promoted one.
    /// </summary>
    public class DataInterract
    {
        public string adsID;
        public CBInteract interact;
        public DataInterractElement from;
        public DataInterractElement to;
    }
}
