/*
 * Gives each component type T one shared instance. Instance returns the cached one, or else the
 * first T found in the scene, or else a new GameObject named after T with T added to it.
 */
using UnityEngine;

namespace EvriDor.Managers
{
    /* 场景中的单例脚本：先找场景里已有的，没有时创建一个 */
    public class WSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Each closed type, such as WSingleton&lt;YTDD_DataManager&gt;, has its own copy of this
        /// static field.
        /// </summary>
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
