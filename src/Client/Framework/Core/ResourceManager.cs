/*
 * Loads every sprite under a Resources path and picks the first one with the given name;
 * FirstOrDefault gives null when none matches.
 */
using System.Linq;
using UnityEngine;

namespace Client.Framework.Core
{
    /// <summary>
    /// Loads assets from Resources.
    /// </summary>
    public class ResourceManager : SystemBehaviour
    {
        public Sprite GetSprite(string path, string name)
        {
            return Resources.LoadAll<Sprite>(path).FirstOrDefault(sprite => sprite.name == name);
        }
    }
}
