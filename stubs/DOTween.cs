// Stand-in for the DOTween plug-in: tweens that move a value linearly (every ease is linear here)
// as the host runs frames, with the callbacks, delays, loops and pausing that the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only these three eases exist here, whereas DOTween's Ease enum has many more and uses
    /// OutQuad as its usual default.
    /// </summary>
    public enum Ease { Linear, OutBack, InBack }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed, delay;
        internal int loops = 1, loopsDone;
        internal bool speedBased, unscaled, paused, killed, started;
        internal TweenCallback onComplete, onUpdate;

        internal abstract void Begin();
        internal abstract void Apply(float t);
        internal abstract float Distance();

        internal void Step(float dt)
        {
            if (!started)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
                Begin();
            }
            elapsed += dt;
            Apply(duration <= 0 ? 1 : Math.Min(elapsed / duration, 1));
            Fire(onUpdate);
            if (elapsed < duration) return;
            loopsDone++;
            if (loops < 0 || loopsDone < loops)
            {
                elapsed = 0;
                Apply(0);
                return;
            }
            killed = true;
            Fire(onComplete);
        }

        internal void Start()
        {
            started = true;
            // A speed-based tween's duration holds its speed until the distance is known.
            if (speedBased) duration = duration > 0 ? Distance() / duration : 0;
        }

        internal void Finish()
        {
            if (killed) return;
            if (!started) Begin();
            Apply(1);
            killed = true;
            Fire(onUpdate);
            Fire(onComplete);
        }

        static void Fire(TweenCallback cb)
        {
            if (cb != null) Engine.Run(() => cb());
        }
    }

    public abstract class Tweener : Tween
    {
        internal abstract void Reverse();
    }

    sealed class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> _get;
        readonly DOSetter<T> _set;
        readonly Func<T, T, float, T> _lerp;
        readonly Func<T, T, float> _distance;
        T _from, _to;

        public ValueTweener(DOGetter<T> get, DOSetter<T> set, T to, float duration, Func<T, T, float, T> lerp, Func<T, T, float> distance)
        {
            _get = get; _set = set; _to = to; _lerp = lerp; _distance = distance;
            this.duration = duration;
            DOTween.tweens.Add(this);
        }

        internal override void Begin()
        {
            _from = _get();
            Start();
        }
        internal override void Apply(float t) { _set(_lerp(_from, _to, t)); }
        internal override float Distance() { return _distance(_from, _to); }
        internal override void Reverse()
        {
            if (!started) Begin();
            T to = _to;
            _to = _from;
            _from = to;
            Apply(0);
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(getter, setter, endValue, duration);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new ValueTweener<int>(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => Math.Abs(b - a));
        }

        internal static Tweener Float(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => Math.Abs(b - a));
        }

        internal static Tweener Vector(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return new ValueTweener<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, Vector3.Distance);
        }

        /// <summary>
        /// These match only a tween's target and return nothing, whereas DOTween's Pause and Play
        /// also match a tween's id and return how many tweens they changed.
        /// </summary>
        public static void Pause(object target) { foreach (Tween t in tweens) if (t.target == target) t.paused = true; }
        public static void Play(object target) { foreach (Tween t in tweens) if (t.target == target) t.paused = false; }

        internal static void Step(float dt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target is UnityEngine.Object o && o == null) t.killed = true;
                if (!t.killed && !t.paused) t.Step(t.unscaled ? unscaledDt : dt);
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>
        /// Here each loop restarts from the start value; DOTween's SetLoops also takes a LoopType,
        /// for yoyo or incremental loops.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetSpeedBased<T>(this T t) where T : Tween { t.speedBased = true; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }

        // Jumps to the end value now and tweens back to where the value was.
        public static Tweener From(this Tweener t)
        {
            t.Reverse();
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Both do nothing on a tween that was never made.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null) return;
            if (complete) t.Finish();
            t.killed = true;
        }

        public static void Complete(this Tween t)
        {
            if (t != null) t.Finish();
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener On(Transform target, Tweener t)
        {
            t.target = target;
            return t;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, DOTween.Vector(() => target.position, v => target.position = v, endValue, duration));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return On(target, DOTween.Float(() => target.position.x, x => target.position = new Vector3(x, target.position.y, target.position.z), endValue, duration));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return On(target, DOTween.Float(() => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return On(target, DOTween.Float(() => target.localPosition.x, x => target.localPosition.x = x, endValue, duration));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return On(target, DOTween.Float(() => target.localPosition.y, y => target.localPosition.y = y, endValue, duration));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return On(target, DOTween.Vector(() => target.localScale, v => target.localScale = v, endValue, duration));
        }
    }
}
