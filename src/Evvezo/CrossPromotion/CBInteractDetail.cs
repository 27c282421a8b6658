namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// creativeType is "image" or "video".
    /// </summary>
    public class CBInteractDetail
    {
        public string creativeType;

        public CBInteractDetail(string creativeType)
        {
            this.creativeType = creativeType;
        }
    }
}
