// Stand-in for the DOTween tweening library: every tween goes from the value at its start to its
// end value over its duration, linearly whatever the ease, on scaled time, or on unscaled time after
// SetUpdate(true) (the engine stand-in's step drives it). Sequences, loops, callbacks, punches and
// WaitForCompletion as the scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InQuad, OutQuart, OutExpo, InExpo, InCirc, OutElastic, InOutBounce }
    public enum RotateMode { Fast, WorldAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }
    public delegate void TweenCallback();

    public static class DOTween
    {
        internal static readonly List<Tween> running = new List<Tween>();

        static DOTween()
        {
            Host.AfterUpdate += Update;
            Host.Resetting += () => running.Clear();
        }

        static void Update(float unscaled)
        {
            foreach (Tween t in running.ToArray()) if (!t.killed && t.playing) t.Advance(t.independent ? unscaled : Time.deltaTime);
            running.RemoveAll(t => t.killed);
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            running.Add(tween);
            return tween;
        }

        public static Sequence Sequence() => Add(new Sequence());
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweener.Make(null, duration, () => { float from = getter(); return p => setter(from + (endValue - from) * p); });
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Tweener.Make(null, duration, () => { Color from = getter(); return p => setter(Color.Lerp(from, endValue, p)); });
    }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal bool playing = true, killed, completed, backwards, autoKill = true, begun, independent;
        internal int loops = 1;
        internal object target;
        internal TweenCallback onComplete, onUpdate;
        internal Sequence owner;

        internal abstract void Goto(float position);

        internal void Advance(float dt)
        {
            elapsed = backwards ? Math.Max(0, elapsed - dt) : Math.Min(duration, elapsed + dt);
            Goto(elapsed);
            onUpdate?.Invoke();
            bool atEnd = backwards ? elapsed <= 0 : elapsed >= duration;
            if (!atEnd) return;
            // Only a negative loop count repeats, jumping back to the start each time; a positive
            // count above one still plays once, whereas DOTween plays the tween that many times.
            if (!backwards && loops < 0)
            {
                elapsed = 0;
                return;
            }
            playing = false;
            completed = true;
            if (!backwards) onComplete?.Invoke();
            if (autoKill) killed = true;
        }

        /// <summary>Jumps to the end, completing the tween.</summary>
        internal void Complete()
        {
            if (killed || completed) return;
            elapsed = duration;
            Goto(duration);
            playing = false;
            completed = true;
            onComplete?.Invoke();
            if (autoKill) killed = true;
        }
    }

    public class Tweener : Tween
    {
        internal Func<Action<float>> begin;
        Action<float> apply;

        internal static Tweener Make(object target, float duration, Func<Action<float>> begin) =>
            DOTween.Add(new Tweener { target = target, duration = duration, begin = begin });
        internal static TweenerCore<T1, T2, TOptions> Make<T1, T2, TOptions>(object target, float duration, Func<Action<float>> begin) =>
            DOTween.Add(new TweenerCore<T1, T2, TOptions> { target = target, duration = duration, begin = begin });

        /// <summary>The start value is read the first time the tween runs.</summary>
        internal override void Goto(float position)
        {
            if (!begun) { begun = true; apply = begin(); }
            apply(duration <= 0 ? 1f : Mathf.Clamp01(position / duration));
        }
    }

    public class Sequence : Tween
    {
        readonly List<(float start, Tween tween)> parts = new List<(float, Tween)>();
        float lastStart;

        Sequence Place(Tween t, float start)
        {
            DOTween.running.Remove(t);
            t.owner = this;
            parts.Add((start, t));
            duration = Math.Max(duration, start + t.duration);
            return this;
        }

        public Sequence Append(Tween t)
        {
            lastStart = duration;
            return Place(t, duration);
        }
        public Sequence Join(Tween t) => Place(t, lastStart);

        /// <summary>Parts whose start has been reached take their place, in order, so later parts win.</summary>
        internal override void Goto(float position)
        {
            foreach (var (start, t) in parts)
            {
                if (position < start) continue;
                t.Goto(position - start);
                t.begun = true;
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease is ignored, so every tween moves linearly, unlike DOTween, which shapes the
        /// progress by the chosen ease; the other SetEase overloads drop their amplitude, period or
        /// curve the same way.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween => t;
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.independent = isIndependentUpdate; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) => !t.killed && t.playing;
        public static void Kill(this Tween t) => t.killed = true;
        public static void Pause(this Tween t) => t.playing = false;

        public static void Restart(this Tween t)
        {
            if (t.killed) return;
            t.backwards = t.completed = false;
            t.elapsed = 0;
            t.Goto(0);
            t.playing = true;
            if (!DOTween.running.Contains(t)) DOTween.running.Add(t);
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t.killed) return;
            t.backwards = true;
            t.completed = false;
            t.playing = true;
            if (!DOTween.running.Contains(t)) DOTween.running.Add(t);
        }

        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new Completion(t);

        sealed class Completion : CustomYieldInstruction
        {
            readonly Tween tween;
            public Completion(Tween tween) { this.tween = tween; }
            public override bool keepWaiting => !tween.killed && !tween.completed;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener { }
}

namespace DG.Tweening.Plugins.Core.PathCore { public class Path { } }
namespace DG.Tweening.Plugins.Options { public struct PathOptions { } }
