// Replacement for DOTween: the settings, control and shortcut extension methods that the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        private static T With<T>(T t, Action<T> set) where T : Tween
        {
            set(t);
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
            => With(t, x => x._ease = ease);

        public static T SetDelay<T>(this T t, float delay) where T : Tween
            => With(t, x => x._delay = delay);

        /// <summary>-1 loops forever; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t._loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t._loopType = loopType;
            return t;
        }

        /// <summary>The duration becomes a speed in units (degrees for rotations) per second.</summary>
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased = true) where T : Tween
            => With(t, x => x._speedBased = isSpeedBased);

        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
            => With(t, x => x._updateType = updateType);

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x._onStart = action);

        /// <summary>Called when the tween starts playing, after its delay.</summary>
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x._onPlay = action);

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x._onUpdate = action);

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x._onComplete = action);

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
            => With(t, x => x._onKill = action);

        /// <summary>
        /// Turns a transform tween's target so that forwardDirection (+X when none is given or it has no X/Y)
        /// points at lookAtPosition. With no rendering only the 2D case is kept: the Z angle is set,
        /// the X and Y angles are left as they are.
        /// </summary>
        public static Tweener SetLookAt(this Tweener t, Vector3 lookAtPosition, Vector3? forwardDirection = null)
        {
            var transform = t._target as Transform;
            Vector3 forward = forwardDirection ?? Vector3.right;
            t._afterApply = () =>
            {
                Vector3 dir = lookAtPosition - transform.position;
                if (dir.x == 0 && dir.y == 0)
                    return;
                double angle = Math.Atan2(dir.y, dir.x) - Math.Atan2(forward.y, forward.x);
                Vector3 euler = transform.eulerAngles;
                euler.z = (float)(angle * 180 / Math.PI);
                transform.eulerAngles = euler;
            };
            return t;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Safe on a null or finished tween, as the game calls it on fields that may be either.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            t?.DoKill(complete);
        }

        /// <summary>Tweens play on their own from the update after their creation, so this only returns the tween.</summary>
        public static T Play<T>(this T t) where T : Tween => t;

        /// <summary>True from creation (delay included) until completed or killed.</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t != null && !t._killed && !t._complete;
        }

        /// <summary>Elapsed part of the whole tween (all loops) or of the current loop, 0 to 1.</summary>
        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null || !t._started)
                return 0f;
            if (t._complete || t._duration <= 0)
                return 1f;
            if (!includeLoops || t._loops < 0)
                return t._elapsed % t._duration / t._duration;
            return Math.Min(t._elapsed / t.FullDuration, 1f);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => Vec(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration)
            => Axis(target, () => target.position, v => target.position = v, 2, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => Vec(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localPosition, v => target.localPosition = v, 2, endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vec(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => DOScale(target, new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale, v => target.localScale = v, 0, endValue, duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => Axis(target, () => target.localScale, v => target.localScale = v, 1, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);

        /// <summary>
        /// Moves through the waypoints from where the target is when the tween starts, at an even
        /// speed along the path. CatmullRom curves are sampled into resolution straight pieces per
        /// waypoint; the path mode only matters for orientation (see SetLookAt).
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
            => Path(target, () => target.position, v => target.position = v, path, duration, pathType, resolution);

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
            => Path(target, () => target.localPosition, v => target.localPosition = v, path, duration, pathType, resolution);

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color s = default(Color);
            return new Tweener(target, duration, () =>
            {
                s = target.color;
                float r = endValue.r - s.r, g = endValue.g - s.g, b = endValue.b - s.b, a = endValue.a - s.a;
                return (float)Math.Sqrt(r * r + g * g + b * b + a * a);
            }, p => target.color = new Color(s.r + (endValue.r - s.r) * p, s.g + (endValue.g - s.g) * p,
                s.b + (endValue.b - s.b) * p, s.a + (endValue.a - s.a) * p));
        }

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
            => DOTween.Kill(target, complete);

        private static Tweener Vec(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 s = default(Vector3);
            return new Tweener(target, duration, () => (end - (s = get())).magnitude, p => set(s + (end - s) * p));
        }

        // One axis of a vector; the other axes are read fresh at each step, so tweens of different
        // axes of the same vector run side by side.
        private static Tweener Axis(Transform target, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration)
        {
            float s = 0;
            return new Tweener(target, duration, () => Math.Abs(end - (s = get()[axis])), p =>
            {
                Vector3 v = get();
                v[axis] = s + (end - s) * p;
                set(v);
            });
        }

        // Euler angles. Fast turns each axis the short way round to the end angles; LocalAxisAdd adds
        // the given angles to the local ones (the same as turning about the local axes for Z, the
        // axis the game turns about).
        private static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, RotateMode mode)
        {
            Vector3 s = default(Vector3), change = default(Vector3);
            return new Tweener(target, duration, () =>
            {
                s = get();
                change = end;
                if (mode == RotateMode.Fast)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        float d = (end[i] - s[i]) % 360f;
                        change[i] = d > 180f ? d - 360f : d < -180f ? d + 360f : d;
                    }
                }
                return change.magnitude;
            }, p => set(s + change * p));
        }

        private static Tweener Path(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3[] waypoints, float duration,
            PathType pathType, int resolution)
        {
            var points = new List<Vector3>();
            var lengths = new List<float>();
            return new Tweener(target, duration, () =>
            {
                var wps = new List<Vector3> { get() };
                wps.AddRange(waypoints);
                points.Add(wps[0]);
                for (int i = 0; i < wps.Count - 1; i++)
                {
                    if (pathType == PathType.Linear)
                    {
                        points.Add(wps[i + 1]);
                        continue;
                    }
                    Vector3 p0 = wps[Math.Max(i - 1, 0)], p1 = wps[i], p2 = wps[i + 1], p3 = wps[Math.Min(i + 2, wps.Count - 1)];
                    for (int k = 1; k <= resolution; k++)
                    {
                        float u = k / (float)resolution;
                        points.Add((p1 * 2f + (p2 - p0) * u + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * (u * u)
                            + (p1 * 3f - p0 - p2 * 3f + p3) * (u * u * u)) * 0.5f);
                    }
                }
                float total = 0;
                lengths.Add(0);
                for (int i = 1; i < points.Count; i++)
                    lengths.Add(total += (points[i] - points[i - 1]).magnitude);
                return total;
            }, p =>
            {
                float d = Math.Min(Math.Max(p, 0f), 1f) * lengths[lengths.Count - 1];
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < d)
                    i++;
                if (points.Count < 2)
                {
                    set(points[0]);
                    return;
                }
                float piece = lengths[i] - lengths[i - 1];
                float f = piece > 0 ? (d - lengths[i - 1]) / piece : 1f;
                set(points[i - 1] + (points[i] - points[i - 1]) * f);
            });
        }
    }
}
