namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// The cross-promotion setting (JSON). type is the rotation: "loop10", "loop5", "loop3" or
    /// "loop"; screen_ratio is width / height; times are in seconds; server_link ends with "/".
    /// </summary>
    public class InHouseCrossData
    {
        public string cross_type;
        public CrossElement[] cross_items;
        public string type;
        public float screen_ratio;
        public bool loop_video;
        public float time_wait_video;
        public int loading_type;
        public float time_wait_ads;
        public string server_link;
    }
}
