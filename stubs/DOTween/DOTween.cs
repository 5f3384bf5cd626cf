// Replacement for DOTween: tweens advanced by the engine's frame loop, written from the game's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease { Linear, InOutSine, OutQuad, InCubic, OutCubic, InBack, InOutBack }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late }
    public enum RotateMode { Fast, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Full3D, Sidescroller2D }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();
        private static DOTweenComponent _runner;

        // An engine reset drops every object: the runner and the tweens go with them.
        static DOTween()
        {
            Engine.OnReset += () =>
            {
                _tweens.Clear();
                _runner = null;
            };
        }

        /// <summary>Float tween between two given values.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return new Tweener(null, duration, () => Math.Abs(endValue - startValue),
                p => setter(startValue + (endValue - startValue) * p));
        }

        /// <summary>Float tween from the getter's value when the tween starts.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return new Tweener(null, duration, () => Math.Abs(endValue - (start = getter())),
                p => setter(start + (endValue - start) * p));
        }

        /// <summary>Int tween from the getter's value when the tween starts, rounded at each step.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return new Tweener(null, duration, () => Math.Abs(endValue - (start = getter())),
                p => setter((int)Math.Round(start + (endValue - start) * p, MidpointRounding.AwayFromZero)));
        }

        public static Sequence Sequence() => new Sequence();

        /// <summary>Kills the running tweens whose target is the given object; returns how many.</summary>
        public static int Kill(object target, bool complete = false)
        {
            int count = 0;
            foreach (var t in _tweens.ToArray())
            {
                if (!t._killed && ReferenceEquals(t._target, target))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        public static bool IsTweening(object target)
        {
            return _tweens.Exists(t => !t._killed && !t._complete && ReferenceEquals(t._target, target));
        }

        // A new tween is run by a hidden runner object kept across scenes, made when first needed.
        internal static void Add(Tween t)
        {
            if (_runner == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenComponent>();
            }
            t._bornFrame = Time.frameCount;
            _tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            _tweens.Remove(t);
        }

        // One pass over the tweens of an update type. A tween starts on the first update after the
        // frame it was created in. As in DOTween's safe mode, a tween whose target was destroyed, or
        // whose setter or callback throws, is killed; the error is logged and kept in
        // Engine.Exceptions like any other error of game code.
        internal static void Update(UpdateType type, float deltaTime)
        {
            int frame = Time.frameCount;
            foreach (var t in _tweens.ToArray())
            {
                if (t._killed || t._updateType != type || t._bornFrame == frame)
                    continue;
                if (t._target is UnityEngine.Object o && o == null)
                {
                    t.DoKill(false);
                    continue;
                }
                try
                {
                    t.Advance(deltaTime * t.timeScale);
                    if (t._complete)
                        t.DoKill(false);
                }
                catch (Exception e)
                {
                    Engine.Report(e);
                    t.DoKill(false);
                }
            }
        }
    }

    /// <summary>The hidden behaviour whose Update and LateUpdate advance the tweens.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(UpdateType.Normal, Time.deltaTime);
        }

        private void LateUpdate()
        {
            DOTween.Update(UpdateType.Late, Time.deltaTime);
        }
    }

    /// <summary>Robert Penner's ease equations, as DOTween evaluates them (overshoot 1.70158).</summary>
    internal static class EaseManager
    {
        private const float Overshoot = 1.70158f;

        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    t -= 1;
                    return t * t * t + 1;
                case Ease.InBack:
                    return t * t * ((Overshoot + 1) * t - Overshoot);
                case Ease.InOutBack:
                    const float s = Overshoot * 1.525f;
                    t *= 2;
                    if (t < 1)
                        return 0.5f * (t * t * ((s + 1) * t - s));
                    t -= 2;
                    return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                default:
                    // OutQuad, DOTween's default ease.
                    return -t * (t - 2);
            }
        }
    }
}
