/*
 * Plain data of five public strings for one cross-promoted app: bundle id, image, video and app
 * links, and name.
 */
namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// One promoted game.
    /// </summary>
    public class CrossElement
    {
        public string bundle_id;
        public string image_link;
        public string video_link;
        public string app_link;
        public string app_name;
    }
}
