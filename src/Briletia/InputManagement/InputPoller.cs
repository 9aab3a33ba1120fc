/*
 * Turns a continuously held input into discrete repeat events, like key auto-repeat. Callers pass
 * the current reading to Update each frame. The first non-zero reading is returned at once; later
 * ones pass only after the initial delay and then after each repeat delay, with the zero value
 * returned in between. A zero reading resets the poller so the next input fires immediately.
 */
using UnityEngine;

namespace Briletia.InputManagement
{
    public abstract class InputPoller<T>
    {
        protected float _initialDelay;
        protected float _repeatDelay;
        /// <summary>
        /// Last reading passed through and when; _repeating picks which delay applies.
        /// </summary>
        protected T _lastValue;
        protected float _lastTimestamp;
        protected bool _repeating;

        protected abstract float CurrentDelay { get; }

        /// <summary>
        /// The single-delay form uses the same wait before the first repeat and between later ones.
        /// </summary>
        public InputPoller(float delay) : this(delay, delay) { }
        public InputPoller(float initialDelay, float repeatDelay)
        {
            _initialDelay = initialDelay;
            _repeatDelay = repeatDelay;
        }

        public abstract T Update(T value);
    }

    public class IntInputPoller : InputPoller<int>
    {
        protected override float CurrentDelay { get { return (_repeating ? _repeatDelay : _initialDelay); } }

        public IntInputPoller(float delay) : base(delay)
        {
            _lastValue = 0;
        }

        public IntInputPoller(float initialDelay, float repeatDelay) : base(initialDelay, repeatDelay)
        {
            _lastValue = 0;
        }

        public override int Update(int value)
        {
            // no value - reset poller value and return
            if (value == default(int))
            {
                _lastValue = 0;
                _repeating = false;
                return value;
            }

            // no previous value or enough time passed - store value and return
            if (_lastValue == default(int) || Time.time - _lastTimestamp > CurrentDelay)
            {
                // Trace with delays 0.5 and 0.1 while holding 1. Time 0 returns 1 and leaves
                // _repeating false, 0.3 returns 0, and 0.6 returns 1 and sets _repeating, after
                // which it fires about every 0.1. Switching from 1 to -1 without passing through 0
                // still waits out the delay, since only the zero checks reset it.
                _repeating = _lastValue != default(int);
                _lastTimestamp = Time.time;
                _lastValue = value;
                return value;
            }

            return default(int);
        }
    }

    public class FloatInputPoller : InputPoller<float>
    {
        protected override float CurrentDelay { get { return (_repeating ? _repeatDelay : _initialDelay); } }

        public FloatInputPoller(float delay) : base(delay)
        {
            _lastValue = 0f;
        }

        public FloatInputPoller(float initialDelay, float repeatDelay) : base(initialDelay, repeatDelay)
        {
            _lastValue = 0f;
        }

        public override float Update(float value)
        {
            // no value - reset poller value and return
            if (value == default(float))
            {
                _lastValue = value;
                _repeating = false;
                return value;
            }

            // no previous value or enough time passed - store value and return
            if (_lastValue == default(float) || Time.time - _lastTimestamp > CurrentDelay)
            {
                // Only an exact 0f resets the poller, so a small non-zero analog reading keeps the
                // repeat timing running.
                _repeating = _lastValue != default(float);
                _lastTimestamp = Time.time;
                _lastValue = value;
                return value;
            }

            return default(float);
        }
    }

    public class Vector2InputPoller : InputPoller<Vector2>
    {
        protected override float CurrentDelay { get { return (_repeating ? _repeatDelay : _initialDelay); } }

        public Vector2InputPoller(float delay) : base(delay)
        {
            _lastValue = Vector2.zero;
        }

        public Vector2InputPoller(float initialDelay, float repeatDelay) : base(initialDelay, repeatDelay)
        {
            _lastValue = Vector2.zero;
        }

        public override Vector2 Update(Vector2 value)
        {
            // no value - reset poller value and return
            if (value == Vector2.zero)
            {
                _lastValue = value;
                _repeating = false;
                return value;
            }

            // no previous value or enough time passed - store value and return
            if (_lastValue == Vector2.zero || Time.time - _lastTimestamp > CurrentDelay)
            {
                // Same timing as the int poller, applied to the whole vector. A change of
                // direction while any component is non-zero does not reset the delay.
                _repeating = _lastValue != Vector2.zero;
                _lastTimestamp = Time.time;
                _lastValue = value;
                return value;
            }

            return Vector2.zero;
        }
    }
}
