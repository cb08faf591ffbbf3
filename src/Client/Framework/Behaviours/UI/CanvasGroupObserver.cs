/*
 * Fades a CanvasGroup's alpha in a straight line over a set time, one step per Update call. Play
 * sets the starting alpha and arms the fade. When the fade ends, the stored interactable value is
 * applied and onFaded runs once.
 */
using System;
using Client.Framework.Core;
using UnityEngine;

namespace Client.Framework.Behaviours.UI
{
    /// <summary>
    /// Fades a CanvasGroup in or out over the frames.
    /// </summary>
    public class CanvasGroupObserver : SystemBehaviour
    {
        [SerializeField]
        CanvasGroup canvasGroup;

        bool playing;
        bool fadeOut;
        float seconds;
        float elapsed;
        bool interactable;
        Action onFaded;

        public void Play(bool fadeOut, float seconds, bool interactable, Action onFaded)
        {
            this.fadeOut = fadeOut;
            this.seconds = seconds;
            this.interactable = interactable;
            this.onFaded = onFaded;
            elapsed = 0;
            canvasGroup.alpha = fadeOut ? 1 : 0;
            playing = true;
        }

        void Update()
        {
            if (!playing)
            {
                return;
            }
            elapsed += Time.deltaTime;
            // When seconds is 0, elapsed is already above 0 here, so the division gives infinity
            // and Min clamps it to 1; the fade then ends on its first frame.
            var rate = Math.Min(elapsed / seconds, 1f);
            canvasGroup.alpha = fadeOut ? 1 - rate : rate;
            if (rate < 1)
            {
                return;
            }
            // Playing is cleared before onFaded runs, so a callback that calls Play again starts a
            // new fade that this frame does not cancel.
            playing = false;
            canvasGroup.interactable = interactable;
            onFaded();
        }
    }
}
