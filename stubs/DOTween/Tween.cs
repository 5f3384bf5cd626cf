// Replacement for DOTween: tweens, tweeners and sequences with delay, loops, speed-based duration and callbacks.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;

        internal object _target;
        internal float _delay, _duration, _elapsedDelay, _elapsed;
        internal int _loops = 1, _bornFrame;
        internal LoopType _loopType;
        internal Ease _ease = Ease.OutQuad;
        internal UpdateType _updateType;
        internal bool _speedBased, _started, _complete, _killed;
        internal TweenCallback _onStart, _onPlay, _onUpdate, _onComplete, _onKill;

        protected Tween()
        {
            DOTween.Add(this);
        }

        // Loops of -1 are infinite; the others are at least one.
        internal float FullDuration => _loops < 0 ? float.PositiveInfinity : _duration * _loops;

        /// <summary>
        /// Moves the tween on by deltaTime: the delay first, then the start (start values taken,
        /// OnStart and OnPlay), the value at the new time, OnUpdate, and OnComplete after the last loop.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            if (_killed || _complete)
                return;
            if (!_started)
            {
                _elapsedDelay += deltaTime;
                if (_elapsedDelay < _delay)
                    return;
                deltaTime = _elapsedDelay - _delay;
                _started = true;
                Startup();
                _onStart?.Invoke();
                _onPlay?.Invoke();
                if (_killed)
                    return;
            }
            _elapsed += deltaTime;
            bool done = _elapsed >= FullDuration;
            if (done)
                _elapsed = FullDuration;
            Render();
            if (_killed)
                return;
            _onUpdate?.Invoke();
            if (done && !_killed)
            {
                _complete = true;
                _onComplete?.Invoke();
            }
        }

        /// <summary>Kills the tween, first jumping to its end (OnComplete) if complete is true.</summary>
        internal void DoKill(bool complete)
        {
            if (_killed)
                return;
            if (complete && !_complete && _loops > 0)
                Advance(1e9f);
            if (_killed)
                return;
            _killed = true;
            DOTween.Remove(this);
            _onKill?.Invoke();
            KillChildren();
        }

        internal abstract void Startup();

        internal abstract void Render();

        internal virtual void KillChildren() { }
    }

    /// <summary>
    /// A tween of one value, given as a start function (takes the start values when the tween starts
    /// and returns the distance, the duration's divisor when speed-based) and an apply function
    /// taking the eased progress (0 at the start, 1 at the end; below 0 or above 1 when it overshoots,
    /// and counting the finished loops when incremental).
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Func<float> _startup;
        private readonly Action<float> _apply;
        internal Action _afterApply;

        internal Tweener(object target, float duration, Func<float> startup, Action<float> apply)
        {
            _target = target;
            _duration = duration;
            _startup = startup;
            _apply = apply;
        }

        internal override void Startup()
        {
            float distance = _startup != null ? _startup() : 0f;
            if (_speedBased)
                _duration = _duration > 0 ? distance / _duration : 0f;
        }

        internal override void Render()
        {
            if (_apply == null)
                return;
            int loop;
            float position;
            if (_duration <= 0 || _elapsed >= FullDuration)
            {
                loop = Math.Max(_loops, 1) - 1;
                position = 1f;
            }
            else
            {
                loop = (int)(_elapsed / _duration);
                position = (_elapsed - loop * _duration) / _duration;
            }
            bool backwards = _loopType == LoopType.Yoyo && loop % 2 == 1;
            float p = EaseManager.Evaluate(_ease, backwards ? 1f - position : position);
            if (_loopType == LoopType.Incremental)
                p += loop;
            _apply(p);
            _afterApply?.Invoke();
        }
    }

    /// <summary>
    /// Tweens and callbacks on a timeline, played once. As in DOTween, a tween placed in a sequence
    /// is no longer run on its own: its delay becomes part of its place and infinite loops count once.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> _children = new List<KeyValuePair<float, Tween>>();
        private float _lastInsert;
        private float _rendered;

        public Sequence Append(Tween t) => Insert(_duration, t);

        /// <summary>Places the tween at the place of the last tween, callback or interval added.</summary>
        public Sequence Join(Tween t) => Insert(_lastInsert, t);

        public Sequence AppendInterval(float interval)
        {
            _lastInsert = _duration;
            _duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            var call = new Tweener(null, 0f, null, null);
            call._onComplete = callback;
            return Insert(_duration, call);
        }

        private Sequence Insert(float at, Tween t)
        {
            DOTween.Remove(t);
            at += t._delay;
            t._delay = 0;
            if (t._loops < 0)
                t._loops = 1;
            _lastInsert = at;
            _children.Add(new KeyValuePair<float, Tween>(at, t));
            _duration = Math.Max(_duration, at + t.FullDuration);
            return this;
        }

        // A sequence plays once: loops set on it are dropped.
        internal override void Startup()
        {
            _loops = 1;
        }

        // Each child reached by the sequence's time is moved on by the part of this step past its place.
        internal override void Render()
        {
            float from = _rendered;
            _rendered = _elapsed;
            foreach (var child in _children)
            {
                if (_killed)
                    return;
                if (_elapsed >= child.Key)
                    child.Value.Advance(_elapsed - Math.Max(from, child.Key));
            }
        }

        internal override void KillChildren()
        {
            foreach (var child in _children)
                child.Value.DoKill(false);
        }
    }
}
