// Stand-in for the PrimeTween package (Tween, Ease, TweenSettings): plain tweens advanced each frame
// by a hidden runner object kept across scenes.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace PrimeTween
{
    /// <summary>
    /// Holds only the eases the game uses; PrimeTween's Ease has many more, such as the Elastic and
    /// Bounce families.
    /// </summary>
    public enum Ease
    {
        /// <summary>
        /// Default always eases as OutQuad here (see Evaluate), while PrimeTween resolves it from
        /// PrimeTweenConfig.defaultEase, which can be changed.
        /// </summary>
        Default,
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InOutSine,
        OutCubic,
        OutBack
    }

    /// <summary>
    /// Has only duration, ease, start delay and unscaled time; PrimeTween's TweenSettings also has
    /// cycles, cycle mode and end delay.
    /// </summary>
    [Serializable]
    public struct TweenSettings
    {
        public float duration;
        public Ease ease;
        public float startDelay;
        public bool useUnscaledTime;
    }

    [Serializable]
    public struct TweenSettings<T>
    {
        public bool startFromCurrent;
        public T startValue;
        public T endValue;
        public TweenSettings settings;
    }

    public struct Tween
    {
        private readonly TweenData data;

        internal Tween(TweenData data)
        {
            this.data = data;
        }

        public bool isAlive => data != null && data.alive;

        public void Stop()
        {
            if (isAlive)
            {
                data.Kill();
            }
        }

        public void Complete()
        {
            if (isAlive)
            {
                data.Finish();
            }
        }

        /// <summary>
        /// Callbacks add up with += here, while PrimeTween allows a tween only one OnComplete
        /// callback.
        /// </summary>
        public Tween OnComplete(Action onComplete)
        {
            if (data != null)
            {
                data.onComplete += onComplete;
            }
            return this;
        }

        /// <summary>
        /// Returns the next tween rather than the Sequence that PrimeTween's Chain creates; the
        /// next tween waits until the last one already linked here finishes, and if either tween is
        /// dead nothing is linked and the next one runs on its own.
        /// </summary>
        public Tween Chain(Tween next)
        {
            if (isAlive && next.isAlive)
            {
                TweenData last = data;
                while (last.next != null)
                {
                    last = last.next;
                }
                last.next = next.data;
                next.data.waiting = true;
            }
            return next;
        }

        public static Tween Position(Transform target, Vector3 endValue, float duration, Ease ease = Ease.Default, float startDelay = 0f, bool useUnscaledTime = false)
        {
            return Make(target, () => target.position, v => target.position = v, true, default, endValue, LerpVector,
                duration, ease, startDelay, useUnscaledTime);
        }

        public static Tween PositionAtSpeed(Transform target, Vector3 endValue, float averageSpeed, Ease ease = Ease.Default, float startDelay = 0f, bool useUnscaledTime = false)
        {
            return Position(target, endValue, Vector3.Distance(target.position, endValue) / averageSpeed, ease, startDelay, useUnscaledTime);
        }

        public static Tween LocalPosition(Transform target, TweenSettings<Vector3> settings)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = v, settings.startFromCurrent,
                settings.startValue, settings.endValue, LerpVector, settings.settings.duration, settings.settings.ease,
                settings.settings.startDelay, settings.settings.useUnscaledTime);
        }

        public static Tween Scale(Transform target, Vector3 endValue, float duration, Ease ease = Ease.Default, float startDelay = 0f, bool useUnscaledTime = false)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, true, default, endValue, LerpVector,
                duration, ease, startDelay, useUnscaledTime);
        }

        public static Tween PunchScale(Transform target, Vector3 strength, float duration, float vibrato = 10f, bool enableFalloff = true, Ease ease = Ease.Default, float startDelay = 0f, bool useUnscaledTime = false)
        {
            Vector3 origin = default;
            var d = new TweenData(target, duration, startDelay, useUnscaledTime);
            d.capture = () => origin = target.localScale;
            d.apply = p =>
            {
                float falloff = enableFalloff ? 1f - Evaluate(ease, p) : 1f;
                float shake = p >= 1f ? 0f : MathF.Cos(2f * MathF.PI * vibrato * p) * falloff;
                target.localScale = origin + strength * shake;
            };
            return Add(d);
        }

        public static Tween Alpha(Image target, float endValue, float duration, Ease ease = Ease.Default, float startDelay = 0f, bool useUnscaledTime = false)
        {
            return Make(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, true, 0f, endValue, LerpFloat, duration, ease, startDelay, useUnscaledTime);
        }

        public static Tween Alpha(CanvasGroup target, float endValue, float duration, Ease ease = Ease.Default, float startDelay = 0f, bool useUnscaledTime = false)
        {
            return Make(target, () => target.alpha, a => target.alpha = a, true, 0f, endValue, LerpFloat,
                duration, ease, startDelay, useUnscaledTime);
        }

        public static Tween Alpha(TMP_Text target, float startValue, float endValue, float duration, Ease ease = Ease.Default, float startDelay = 0f, bool useUnscaledTime = false)
        {
            return Make(target, null, a => target.alpha = a, false, startValue, endValue, LerpFloat,
                duration, ease, startDelay, useUnscaledTime);
        }

        public static Tween Custom(float startValue, float endValue, float duration, Action<float> onValueChange, Ease ease = Ease.Default, float startDelay = 0f, bool useUnscaledTime = false)
        {
            return Make(null, null, onValueChange, false, startValue, endValue, LerpFloat,
                duration, ease, startDelay, useUnscaledTime);
        }

        private static Vector3 LerpVector(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * t;
        }

        private static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        private static Tween Make<T>(Object target, Func<T> get, Action<T> set, bool startFromCurrent, T startValue, T endValue,
            Func<T, T, float, T> lerp, float duration, Ease ease, float startDelay, bool useUnscaledTime)
        {
            T from = startValue;
            var d = new TweenData(target, duration, startDelay, useUnscaledTime);
            if (startFromCurrent)
            {
                d.capture = () => from = get();
            }
            d.apply = p => set(p >= 1f ? endValue : lerp(from, endValue, Evaluate(ease, p)));
            return Add(d);
        }

        private static Tween Add(TweenData d)
        {
            TweenRunner.Add(d);
            return new Tween(d);
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InOutSine:
                    return 0.5f - 0.5f * MathF.Cos(MathF.PI * t);
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutBack:
                    float u = t - 1f;
                    return 1f + u * u * (2.70158f * u + 1.70158f);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    internal sealed class TweenData
    {
        internal readonly Object target;
        internal readonly bool hasTarget;
        internal readonly float duration;
        internal readonly float startDelay;
        internal readonly bool useUnscaledTime;
        internal Action capture;
        internal Action<float> apply;
        internal Action onComplete;
        internal TweenData next;
        internal bool alive = true;
        internal bool waiting;
        internal bool started;
        internal float elapsed;
        internal int startFrame = Time.frameCount;

        internal TweenData(Object target, float duration, float startDelay, bool useUnscaledTime)
        {
            this.target = target;
            hasTarget = (object)target != null;
            this.duration = duration;
            this.startDelay = startDelay;
            this.useUnscaledTime = useUnscaledTime;
        }

        internal void Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < startDelay)
            {
                return;
            }
            Begin();
            float p = duration > 0f ? MathF.Min(1f, (elapsed - startDelay) / duration) : 1f;
            if (p >= 1f)
            {
                Finish();
            }
            else
            {
                apply(p);
            }
        }

        internal void Finish()
        {
            Begin();
            apply(1f);
            alive = false;
            onComplete?.Invoke();
            if (next != null && next.alive)
            {
                next.waiting = false;
                next.startFrame = Time.frameCount;
            }
        }

        internal void Kill()
        {
            alive = false;
            next?.Kill();
        }

        private void Begin()
        {
            if (!started)
            {
                started = true;
                capture?.Invoke();
            }
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        private static readonly List<TweenData> live = new List<TweenData>();
        private static TweenRunner runner;

        internal static void ResetState()
        {
            live.Clear();
            runner = null;
        }

        internal static void Add(TweenData d)
        {
            if (runner == null)
            {
                var go = new GameObject("PrimeTweenRunner");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            live.Add(d);
        }

        private void Update()
        {
            if (this != runner)
            {
                return;
            }
            int frame = Time.frameCount;
            for (int i = 0; i < live.Count; i++)
            {
                TweenData t = live[i];
                if (!t.alive || t.waiting || t.startFrame == frame)
                {
                    continue;
                }
                if (t.hasTarget && t.target == null)
                {
                    t.Kill();
                    continue;
                }
                t.Advance(t.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            live.RemoveAll(t => !t.alive);
        }
    }
}
