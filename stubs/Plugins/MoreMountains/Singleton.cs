// Replacement for MoreMountains.Tools (Singleton<T>): a MonoBehaviour with one lazily found or created instance.
using UnityEngine;

namespace MoreMountains.Tools
{
    public class Singleton<T> : MonoBehaviour where T : Component
    {
        protected static T _instance;

        // The instance set by Awake, else the first one in the scene, else a new holder object carrying T.
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(T)) as T;
                    if (_instance == null)
                    {
                        GameObject holder = new GameObject();
                        holder.name = typeof(T).Name;
                        _instance = holder.AddComponent<T>();
                    }
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            _instance = this as T;
        }
    }
}
