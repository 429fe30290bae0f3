// Stand-in for DOTween (DG.Tweening): tweens and sequences that advance with the engine stand-in's
// frames, write their values, honour delay, loops, ease and Kill, and fire their callbacks in order.
// Not DOTween's code: a small replacement written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum UpdateType { Normal, Late, Fixed, Manual }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        public TweenCallback onUpdate;
        public TweenCallback onKill;
        public TweenCallback onStart;
        public TweenCallback onPlay;
        public TweenCallback onStepComplete;
        public float timeScale = 1f;
        public object target;
        public object id;

        internal float m_Delay;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_AutoKill = true;
        internal bool m_Playing = true;
        internal bool m_Killed;
        internal bool m_Completed;
        internal bool m_Started;
        internal bool m_InSequence;
        internal bool m_Relative;
        internal float m_Elapsed;
        int m_LastLoop;

        internal float FullDuration => m_Loops < 0 ? float.PositiveInfinity : m_Duration * m_Loops;

        /// <summary>Reads the start values the first time the tween runs.</summary>
        protected virtual void Startup() { }

        /// <summary>Sets the values at a time within one loop.</summary>
        internal abstract void Apply(float loopTime, int loopIndex, bool loopChanged);

        internal void Advance(float dt)
        {
            if (m_Killed || m_Completed || !m_Playing) return;
            m_Elapsed += dt * timeScale;
            if (m_Elapsed >= m_Delay) GotoTime(m_Elapsed - m_Delay);
        }

        /// <summary>Moves the tween to a time counted after its delay.</summary>
        internal void GotoTime(float t)
        {
            if (m_Killed || m_Completed) return;
            if (!m_Started)
            {
                m_Started = true;
                Startup();
                onStart?.Invoke();
            }
            bool complete = m_Loops >= 0 && t >= FullDuration - 1e-6f;
            int loop;
            float loopTime;
            if (complete)
            {
                loop = Math.Max(0, m_Loops - 1);
                loopTime = m_Duration;
            }
            else
            {
                loop = m_Duration > 0 ? (int)(t / m_Duration) : 0;
                loopTime = t - loop * m_Duration;
            }
            bool loopChanged = loop != m_LastLoop;
            // This stub fires onStepComplete only when the loop index moves on, so the end of the
            // final loop never fires it and a one-loop tween never fires it at all. DOTween fires
            // it at the end of every loop cycle.
            if (loopChanged) onStepComplete?.Invoke();
            m_LastLoop = loop;
            Apply(loopTime, loop, loopChanged);
            onUpdate?.Invoke();
            if (complete)
            {
                m_Completed = true;
                onComplete?.Invoke();
                if (m_AutoKill && !m_InSequence) DoKill();
            }
        }

        internal void DoKill()
        {
            if (m_Killed) return;
            m_Killed = true;
            DOTween.s_Tweens.Remove(this);
            onKill?.Invoke();
        }

        internal void Rewind()
        {
            m_Elapsed = 0;
            m_Completed = false;
            m_LastLoop = 0;
            if (m_Started) Apply(0, 0, true);
        }

        internal float Eased(float loopTime, int loopIndex)
        {
            float p = m_Duration > 0 ? Mathf.Clamp01(loopTime / m_Duration) : 1f;
            if (m_LoopType == LoopType.Yoyo && loopIndex % 2 == 1) p = 1f - p;
            return EaseManager.Evaluate(m_Ease, p);
        }
    }

    public abstract class Tweener : Tween { }

    /// <summary>A tween of one value from where it is to where it should go.</summary>
    public sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> m_Getter;
        readonly DOSetter<T> m_Setter;
        readonly Func<T, T, float, T> m_Lerp;
        readonly Func<T, T, T> m_Add;
        readonly Func<T, T, T> m_FixEnd;
        public T startValue;
        public T endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add, Func<T, T, T> fixEnd = null)
        {
            m_Getter = getter;
            m_Setter = setter;
            m_Lerp = lerp;
            m_Add = add;
            m_FixEnd = fixEnd;
            endValue = end;
            m_Duration = duration;
            DOTween.Register(this);
        }

        protected override void Startup()
        {
            startValue = m_Getter();
            if (m_Relative) endValue = m_Add(startValue, endValue);
            if (m_FixEnd != null) endValue = m_FixEnd(startValue, endValue);
        }

        internal override void Apply(float loopTime, int loopIndex, bool loopChanged)
        {
            // Incremental loops carry on from where the loop before ended.
            float p = Eased(loopTime, loopIndex);
            if (m_LoopType == LoopType.Incremental) p += loopIndex;
            m_Setter(m_Lerp(startValue, endValue, p));
        }
    }

    /// <summary>A timeline of tweens, intervals and callbacks.</summary>
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float m_Time;
            public Tween m_Tween;
            public TweenCallback m_Callback;
        }

        readonly List<Item> m_Items = new List<Item>();
        float m_LastAppendTime;
        float m_LastPos = -1f;

        internal Sequence()
        {
            m_Ease = Ease.Linear;
            DOTween.Register(this);
        }

        internal Sequence Add(float time, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                tween.m_InSequence = true;
                DOTween.s_Tweens.Remove(tween);
                m_Duration = Math.Max(m_Duration, time + tween.m_Delay + Math.Max(0, tween.FullDuration));
            }
            m_Items.Add(new Item { m_Time = time, m_Tween = tween, m_Callback = callback });
            return this;
        }

        public Sequence Append(Tween t) { m_LastAppendTime = m_Duration; return Add(m_Duration, t, null); }
        public Sequence Join(Tween t) => Add(m_LastAppendTime, t, null);
        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);
        public Sequence AppendInterval(float interval) { m_Duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) => Add(m_Duration, null, callback);

        internal override void Apply(float loopTime, int loopIndex, bool loopChanged)
        {
            if (loopChanged)
            {
                // The loop before ran out: finish it, then start the next one from the top.
                Play(m_Duration);
                m_LastPos = -1f;
                foreach (Item i in m_Items)
                {
                    if (i.m_Tween != null && m_LoopType != LoopType.Incremental) i.m_Tween.Rewind();
                    else if (i.m_Tween != null) { i.m_Tween.m_Completed = false; i.m_Tween.m_Started = false; }
                }
            }
            Play(loopTime);
        }

        void Play(float pos)
        {
            foreach (Item i in m_Items.ToArray())
            {
                if (i.m_Callback != null)
                {
                    if (i.m_Time > m_LastPos && i.m_Time <= pos + 1e-6f) i.m_Callback();
                    continue;
                }
                if (m_Killed) return;
                Tween tw = i.m_Tween;
                float local = pos - i.m_Time - tw.m_Delay;
                if (local < 0 || tw.m_Completed) continue;
                if (tw.target is UnityEngine.Object o && !o) continue;
                tw.GotoTime(Math.Min(local, tw.FullDuration));
            }
            m_LastPos = pos;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Updating += Update;
            Engine.ResetHandlers += () => s_Tweens.Clear();
        }

        internal static void Register(Tween t) => s_Tweens.Add(t);

        static void Update(float dt)
        {
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (t.m_Killed || t.m_InSequence) continue;
                // A tween whose target was destroyed is dropped quietly, as DOTween's safe mode does.
                if (t.target is UnityEngine.Object o && !o)
                {
                    t.DoKill();
                    continue;
                }
                t.Advance(dt);
            }
        }

        public static Sequence Sequence() => new Sequence();

        public static TweenerCore<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            new TweenerCore<float>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
        public static TweenerCore<Vector3> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
        public static TweenerCore<Vector2> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) =>
            new TweenerCore<Vector2>(getter, setter, endValue, duration, (a, b, p) => a + (b - a) * p, (a, b) => a + b);
        public static TweenerCore<Color> ToColor(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            new TweenerCore<Color>(getter, setter, endValue, duration,
                (a, b, p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
        public static TweenerCore<int> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            new TweenerCore<int>(getter, setter, endValue, duration, (a, b, p) => (int)Math.Round(a + (b - a) * p), (a, b) => a + b);

        /// <summary>
        /// This stub returns null and ignores both arguments. DOTween's Init returns a settings
        /// object that calls such as SetCapacity can chain on, so such a chain throws here.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null) => null;
        /// <summary>
        /// This stub does nothing. DOTween sets the capacities of its tweener and sequence pools
        /// here.
        /// </summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in s_Tweens.ToArray())
            {
                if (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = s_Tweens.Count;
            foreach (Tween t in s_Tweens.ToArray()) t.Kill(complete);
            return n;
        }

    }

    public interface IDOTweenInit { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { SetLoops(t, loops); t.m_LoopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
        public static T SetAutoKill<T>(this T t) where T : Tween => SetAutoKill(t, true);
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.m_AutoKill = autoKillOnCompletion; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetRelative<T>(this T t) where T : Tween => SetRelative(t, true);
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween { t.m_Relative = isRelative; return t; }
        /// <summary>
        /// These SetUpdate overloads return the tween unchanged, so every tween advances on the dt
        /// passed to DOTween.Update. In DOTween they choose the update loop and whether the tween
        /// runs on unscaled time.
        /// </summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween => t;
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween => t;
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween => t;
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.m_Killed || t.m_InSequence) return;
            if (complete) t.Complete();
            t.DoKill();
        }

        public static T Play<T>(this T t) where T : Tween
        {
            // In this stub, onPlay fires only when a paused tween resumes. DOTween also fires it
            // when the tween first starts playing, after any delay.
            if (t != null && !t.m_Killed && !t.m_Playing)
            {
                t.m_Playing = true;
                t.onPlay?.Invoke();
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.m_Playing = false;
            return t;
        }

        /// <summary>Sends the tween to its end: final values and its callbacks.</summary>
        public static void Complete(this Tween t)
        {
            if (t == null || t.m_Killed || t.m_Completed || t.m_Loops < 0) return;
            t.m_Elapsed = t.m_Delay + t.FullDuration;
            t.GotoTime(t.FullDuration);
        }

        /// <summary>
        /// This stub ignores withCallbacks. In DOTween the flag decides, for sequences, whether
        /// their internal callbacks fire during completion.
        /// </summary>
        public static void Complete(this Tween t, bool withCallbacks) => Complete(t);

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || t.m_Killed) return;
            t.Rewind();
            if (!includeDelay) t.m_Elapsed = t.m_Delay;
            t.m_Playing = true;
            if (!t.m_InSequence && !DOTween.s_Tweens.Contains(t)) DOTween.Register(t);
        }

        /// <summary>
        /// This stub ignores includeDelay and always resets the elapsed time to zero, delay
        /// included. DOTween, given false, skips the delay and treats it as already elapsed.
        /// </summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || t.m_Killed) return;
            t.Rewind();
            t.m_Playing = false;
        }

        public static bool IsPlaying(this Tween t) => t != null && !t.m_Killed && t.m_Playing && !t.m_Completed;
        public static bool IsActive(this Tween t) => t != null && !t.m_Killed;
        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.FullDuration : t.m_Duration;
    }

    static class EaseManager
    {
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.Unset:
                case Ease.OutQuad: return 1f - (1f - t) * (1f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - Pow(1f - t, 3);
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Pow(-2f * t + 2f, 3) / 2f;
                case Ease.InQuart: return Pow(t, 4);
                case Ease.OutQuart: return 1f - Pow(1f - t, 4);
                case Ease.InOutQuart: return t < 0.5f ? 8f * Pow(t, 4) : 1f - Pow(-2f * t + 2f, 4) / 2f;
                case Ease.InQuint: return Pow(t, 5);
                case Ease.OutQuint: return 1f - Pow(1f - t, 5);
                case Ease.InOutQuint: return t < 0.5f ? 16f * Pow(t, 5) : 1f - Pow(-2f * t + 2f, 5) / 2f;
                case Ease.InExpo: return t <= 0 ? 0 : Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t >= 1 ? 1 : 1f - Pow(2f, -10f * t);
                case Ease.InOutExpo: return t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? Pow(2f, 20f * t - 10f) / 2f : (2f - Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc: return t < 0.5f ? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f : ((float)Math.Sqrt(1f - Pow(-2f * t + 2f, 2)) + 1f) / 2f;
                case Ease.InBack: return (Back + 1f) * t * t * t - Back * t * t;
                case Ease.OutBack: return 1f + (Back + 1f) * Pow(t - 1f, 3) + Back * Pow(t - 1f, 2);
                case Ease.InOutBack:
                    const float b2 = Back * 1.525f;
                    return t < 0.5f ? Pow(2f * t, 2) * ((b2 + 1f) * 2f * t - b2) / 2f : (Pow(2f * t - 2f, 2) * ((b2 + 1f) * (t * 2f - 2f) + b2) + 2f) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                case Ease.InElastic: return t <= 0 ? 0 : t >= 1 ? 1 : -Pow(2f, 10f * t - 10f) * (float)Math.Sin((t * 10f - 10.75f) * (2 * Math.PI / 3));
                case Ease.OutElastic: return t <= 0 ? 0 : t >= 1 ? 1 : Pow(2f, -10f * t) * (float)Math.Sin((t * 10f - 0.75f) * (2 * Math.PI / 3)) + 1f;
                // InOutElastic falls through to linear in this stub. DOTween gives it its own
                // elastic curve.
                default: return t;
            }
        }

        static float Pow(float a, float b) => (float)Math.Pow(a, b);

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }
}
