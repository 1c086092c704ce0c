// Stand-in for the DOTween tween library (DG.Tweening): only the members the game's scripts call.
// Tweens move their values from start to end over their duration on the engine's frames; every ease
// is linear.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutSine, InCirc, OutBack, InOutSine }

    public delegate void TweenCallback();

    public class Tween
    {
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed;
        internal TweenCallback onComplete;

        /// <summary>begin reads the start value when the tween starts to play and returns its setter.</summary>
        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            DOTween.playing.Add(this);
        }

        /// <summary>Plays dt more seconds; true once it has ended.</summary>
        internal virtual bool Step(float dt)
        {
            apply = apply ?? begin();
            elapsed += dt;
            apply(Math.Min(1, elapsed / duration));
            if (elapsed < duration) return false;
            onComplete?.Invoke();
            return true;
        }

        internal void Restart()
        {
            // A looped part rereads its start value each time; DOTween's restart loops go back to
            // the values taken when the tween first started.
            apply = null;
            elapsed = 0;
        }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        int current, loops = 1;

        internal Sequence() : base(0, null)
        {
        }

        public Sequence Append(Tween tween)
        {
            DOTween.playing.Remove(tween);
            parts.Add(tween);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            return Append(new Tween(interval, () => f => { }));
        }

        /// <summary>-1 loops for ever.</summary>
        public Sequence SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        internal override bool Step(float dt)
        {
            // All of dt goes to the current part, so a finished part's leftover time is dropped;
            // DOTween runs a sequence as one timeline.
            if (!parts[current].Step(dt) || ++current < parts.Count) return false;
            current = 0;
            parts.ForEach(p => p.Restart());
            if (loops < 0 || --loops > 0) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> playing = new List<Tween>();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                float start = getter();
                return f => setter(start * (1 - f) + endValue * f);
            });
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Update(float dt)
        {
            foreach (Tween tween in playing.ToArray())
                if (tween.Step(dt)) playing.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return new Tween(duration, () =>
            {
                Vector3 start = getter();
                return f => setter(Vector3.Lerp(start, endValue, f));
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(() => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            // Lerps the local Euler angles; DOTween's DORotate turns the world rotation and by
            // default takes the shortest way round.
            return To(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
