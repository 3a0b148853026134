// Stand-in for the DOTween library (DG.Tweening): tweens move their value over the engine
// stand-in's frames, linearly.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum RotateMode
    {
        FastBeyond360,
    }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;

        protected Tween(float duration)
        {
            this.duration = duration;
            Host.tweens.Add(this);
        }

        internal void Advance(float delta)
        {
            elapsed = Math.Min(duration, elapsed + delta);
            Apply(duration <= 0 ? 1 : elapsed / duration);
            if (elapsed >= duration)
            {
                Host.tweens.Remove(this);
            }
        }

        internal abstract void Apply(float progress);
    }

    public class Tweener : Tween
    {
        private readonly Action<float> setter;

        internal Tweener(float duration, Action<float> setter) : base(duration) { this.setter = setter; }

        internal override void Apply(float progress) { setter(progress); }
    }

    public sealed class Sequence : Tween
    {
        /// <summary>
        /// A sequence here holds nothing and has zero duration; a DOTween sequence plays the tweens
        /// appended to it.
        /// </summary>
        internal Sequence() : base(0) { }

        internal override void Apply(float progress) { }
    }

    public static class ShortcutExtensions
    {
        /// <summary>FastBeyond360 turns through the whole difference, beyond a full turn too.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Vector3 start = target.eulerAngles;
            Vector3 change = endValue - start;
            // Progress runs linearly here, while DOTween eases tweens by default, so midway angles
            // differ.
            return new Tweener(duration, p => target.eulerAngles = start + change * p);
        }
    }
}
