using UnityEngine;

namespace Client.Framework.Core
{
    /// <summary>
    /// The game-wide instance of T, made on first use.
    /// </summary>
    public static class GameSingleton<T> where T : MonoBehaviour
    {
        static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }
    }
}
