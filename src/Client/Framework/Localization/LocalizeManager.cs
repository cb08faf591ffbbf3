/*
 * Looks up display texts by key in a tab-separated table that is read on the first GetText call.
 * It can also format a text with arguments, and it maps the device language to a short code.
 */
using System.Collections.Generic;
using Client.Framework.Core;
using UnityEngine;

namespace Client.Framework.Localization
{
    /// <summary>
    /// The game's texts by key, from the table Resources/Localization (a line "KEY&lt;TAB&gt;text").
    /// </summary>
    public class LocalizeManager : SystemBehaviour
    {
        Dictionary<string, string> texts;

        public string GetText(string key)
        {
            // The table is parsed only once; later calls reuse the dictionary.
            if (texts == null)
            {
                texts = new Dictionary<string, string>();
                foreach (var line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
                {
                    // TrimEnd drops the carriage return of CRLF lines. A line without exactly one
                    // tab is skipped, so a text that contains a tab is lost, and a repeated key
                    // keeps the last line's text.
                    var cells = line.TrimEnd('\r').Split('\t');
                    if (cells.Length == 2)
                    {
                        texts[cells[0]] = cells[1];
                    }
                }
            }
            // An unknown key makes the dictionary indexer throw KeyNotFoundException.
            return texts[key];
        }

        public string GetText(string key, params object[] args)
        {
            // For example, a text "{0} pts" with argument 5 gives "5 pts".
            return string.Format(GetText(key), args);
        }

        /// <summary>
        /// "ja", "kr" or "en", from the device's language.
        /// </summary>
        public string GetCurrentShortLang()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    return "ja";
                case SystemLanguage.Korean:
                    return "kr";
                default:
                    return "en";
            }
        }
    }
}
