using System;

namespace Client.Framework.Ad
{
    /// <summary>
    /// Base of the rewarded-video plug-ins.
    /// </summary>
    public abstract class AdPlugin
    {
        public enum State
        {
            None,
            Initalised,
            Playing,
        }

        public State state;

        /// <summary>
        /// The caller of the current Show.
        /// </summary>
        public Action<bool> onFinished = (a) => { };

        /// <summary>
        /// The controller's callback, told of each fully watched video.
        /// </summary>
        public Action<bool> onFinishedForController = (a) => { };

        public virtual void Initialize(Action<bool> onFinishedForController)
        {
            this.onFinishedForController = onFinishedForController;
        }

        public abstract bool IsReady();

        public abstract void Show(Action<bool> onFinished);
    }
}
