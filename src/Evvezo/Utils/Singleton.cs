namespace Evvezo.Utils
{
    /// <summary>
    /// Plain-class singleton: one object per T, created on first use and reached as Instance or
    /// instance (both give the same object).
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        static T singleton;

        public static T Instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new T();
                }
                return singleton;
            }
        }

        public static T instance
        {
            get
            {
                return Instance;
            }
        }
    }
}
