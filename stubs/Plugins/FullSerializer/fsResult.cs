// Replacement for FullSerializer (fsResult): the outcome of a serialize or deserialize call.
namespace FullSerializer
{
    public struct fsResult
    {
        bool failed;

        internal fsResult(bool failed)
        {
            this.failed = failed;
        }

        public bool Failed
        {
            get { return failed; }
        }
    }
}
