// Stand-in for the DOTween tweening library (DG.Tweening): a shake that runs with the host's frames.
using System;

namespace DG.Tweening
{
    using UnityEngine;

    public delegate void TweenCallback();

    /// <summary>Shakes a RectTransform's anchored position, then puts it back and completes.</summary>
    public class Tweener : MonoBehaviour
    {
        internal RectTransform target;
        internal Vector2 start;
        internal float duration;
        internal float strength;
        float elapsed;
        TweenCallback onComplete = () => { };
        Random random = new Random();

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        void Update()
        {
            if (target == null)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed < duration)
            {
                var angle = random.NextDouble() * Math.PI * 2;
                var power = strength * (1 - elapsed / duration);
                target.anchoredPosition = start + new Vector2((float)Math.Cos(angle) * power, (float)Math.Sin(angle) * power);
                return;
            }
            target.anchoredPosition = start;
            target = null;
            onComplete();
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// This stub ignores the vibrato, randomness, snapping and fadeOut arguments, unlike
        /// DOTween, which uses them to shape the shake.
        /// </summary>
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            var tweener = target.gameObject.AddComponent<Tweener>();
            tweener.target = target;
            tweener.start = target.anchoredPosition;
            tweener.duration = duration;
            tweener.strength = strength;
            return tweener;
        }
    }
}
