/*
 * Plays a named clip on a numbered channel, adding AudioSources until every index up to that
 * channel exists; PlaySE(name, 2) on a new manager adds three sources.
 */
using System.Collections.Generic;
using Client.Framework.Core;
using UnityEngine;

namespace Client.Framework.Sounds
{
    /// <summary>
    /// Plays sound effects from Resources/Sounds, one AudioSource a channel.
    /// </summary>
    public class SoundManager : SystemBehaviour
    {
        List<AudioSource> channels = new List<AudioSource>();

        public void PlaySE(string name, int channel)
        {
            while (channels.Count <= channel)
            {
                channels.Add(gameObject.AddComponent<AudioSource>());
            }
            channels[channel].clip = Resources.Load<AudioClip>("Sounds/" + name);
            channels[channel].Play();
        }
    }
}
