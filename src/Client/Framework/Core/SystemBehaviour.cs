using UnityEngine;

namespace Client.Framework.Core
{
    /// <summary>
    /// Base of the game's behaviours.
    /// </summary>
    public class SystemBehaviour : MonoBehaviour
    {
    }
}
