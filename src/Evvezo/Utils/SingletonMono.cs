/*
 * Lazy per-type singleton for MonoBehaviours. Instance and instance both return the cached object,
 * first searching the scene and otherwise creating a GameObject that carries the component.
 */
using UnityEngine;

namespace Evvezo.Utils
{
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Static fields of a generic class are separate for each T, so each subclass has its own
        /// cache.
        /// </summary>
        static T singleton;

        /// <summary>
        /// Checks the cache without searching the scene or creating anything.
        /// </summary>
        public static bool IsInstanceValid()
        {
            return singleton != null;
        }

        public static T Instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = (T)FindObjectOfType(typeof(T));
                    if (singleton == null)
                    {
                        GameObject newGameObj = new GameObject();
                        newGameObj.name = "[@" + typeof(T).Name + "]";
                        singleton = newGameObj.AddComponent<T>();
                    }
                }
                return singleton;
            }
        }


        public static T instance
        {
            get
            {
                if (singleton == null)
                {
                    singleton = (T)FindObjectOfType(typeof(T));
                    if (singleton == null)
                    {
                        GameObject newGameObj = new GameObject();
                        newGameObj.name = "[@" + typeof(T).Name + "]";
                        singleton = newGameObj.AddComponent<T>();
                    }
                }
                return singleton;
            }
        }

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset; it renames the
        /// object to the type name.
        /// </summary>
        private void Reset()
        {
            gameObject.name = typeof(T).Name;
        }
    }
}
