namespace Evvezo.CrossPromotion
{
    /// <summary>
    /// type 0 is an impression, 1 a click.
    /// </summary>
    public class CBInteract
    {
        public int type;
        public CBInteractDetail detail;

        public CBInteract(int type, CBInteractDetail detail)
        {
            this.type = type;
            this.detail = detail;
        }
    }
}
