/*
 * Static pass-throughs to PlayerPrefs for int and string values, plus AddInt, which reads an int
 * and writes it back increased.
 */
using UnityEngine;

namespace Client.Framework.Core
{
    /// <summary>
    /// Saved values, over PlayerPrefs.
    /// </summary>
    public static class PlayerPrefsEx
    {
        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }

        public static void AddInt(string key, int amount)
        {
            // A key that was never set reads as PlayerPrefs' default of 0, so a first AddInt(key,
            // 5) stores 5.
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + amount);
        }
    }
}
