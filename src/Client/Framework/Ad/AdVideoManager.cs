using System;
using Client.Framework.Core;
using UnityEngine;

namespace Client.Framework.Ad
{
    /// <summary>
    /// Shows rewarded videos through one plug-in, made and initialised on first use.
    /// </summary>
    public class AdVideoManager : SystemBehaviour
    {
        AdPlugin plugin;

        public void Show(Action<bool> onFinished)
        {
            if (plugin == null)
            {
                plugin = new UnityAdsPlugin();
                plugin.Initialize((result) => Debug.Log("AdVideoManager: video finished " + result));
            }
            plugin.Show(onFinished);
        }
    }
}
