// Stand-in for the DOTween library (DG.Tweening): tweens move their value over the engine
// stand-in's frames, linearly, and then run their OnComplete callback.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
    }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal TweenCallback onComplete;
        internal bool playing = true;

        protected Tween(float duration)
        {
            this.duration = duration;
            Host.tweens.Add(this);
        }

        internal void Advance(float delta)
        {
            if (!playing)
            {
                return;
            }
            elapsed = Math.Min(duration, elapsed + delta);
            Apply(duration <= 0 ? 1 : elapsed / duration);
            if (elapsed >= duration)
            {
                Host.tweens.Remove(this);
                onComplete?.Invoke();
            }
        }

        internal abstract void Apply(float progress);

        public void Kill()
        {
            Host.tweens.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        private readonly Action<float> setter;

        internal Tweener(float duration, Action<float> setter) : base(duration) { this.setter = setter; }

        internal override void Apply(float progress) { setter(progress); }
    }

    public sealed class Sequence : Tween
    {
        internal Sequence() : base(0) { }

        internal override void Apply(float progress) { }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static T Play<T>(this T tween) where T : Tween
        {
            tween.playing = true;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Fast takes the shorter way round; FastBeyond360 turns through the whole difference.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 start = target.eulerAngles;
            Vector3 change = endValue - start;
            if (mode == RotateMode.Fast)
            {
                change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
            }
            return new Tweener(duration, p => target.eulerAngles = start + change * p);
        }

        private static float Shortest(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }
    }
}
