using System;
using Client.Framework.Core;

namespace Client.Framework.Ad
{
    /// <summary>
    /// Button that plays a rewarded video.
    /// </summary>
    public class AdVideoTimerButton : SystemBehaviour
    {
        public void ShowMovie(Action<bool> onFinished)
        {
            GameSingleton<AdVideoManager>.Instance.Show(onFinished);
        }
    }
}
