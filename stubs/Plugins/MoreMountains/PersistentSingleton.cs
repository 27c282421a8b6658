// Replacement for MoreMountains.Tools (PersistentSingleton<T>): a singleton kept across scene loads; later copies destroy themselves.
using UnityEngine;

namespace MoreMountains.Tools
{
    public class PersistentSingleton<T> : Singleton<T> where T : Component
    {
        protected override void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            base.Awake();
            DontDestroyOnLoad(gameObject);
        }
    }
}
