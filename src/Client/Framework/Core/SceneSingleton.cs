using UnityEngine;

namespace Client.Framework.Core
{
    /// <summary>
    /// The instance of T placed in the current scene.
    /// </summary>
    public static class SceneSingleton<T> where T : MonoBehaviour
    {
        public static T Instance
        {
            get { return Object.FindObjectOfType<T>(); }
        }
    }
}
