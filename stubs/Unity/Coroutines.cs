// Stands in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour _owner;
        readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        object _wait;
        float _waitUntil;
        int _stepFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            Routine = routine;
            _stack.Push(routine);
            Runtime.Coroutines.Add(this);
        }

        internal IEnumerator Routine { get; private set; }
        internal string MethodName { get; set; }
        internal bool Done { get; private set; }

        internal void Stop()
        {
            Done = true;
            _stack.Clear();
            Runtime.Coroutines.Remove(this);
            _owner._coroutines.Remove(this);
        }

        // Runs the routine until it yields something to wait on.
        internal void Step()
        {
            _stepFrame = Time.frameCount;
            _wait = null;
            while (!Done && _stack.Count > 0)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (Done)
                    return;
                if (!moved)
                {
                    _stack.Pop();
                    continue;
                }
                object y = top.Current;
                // As in Unity, a yielded instruction is asked at once: one already met lets the routine go on next frame.
                var met = y as CustomYieldInstruction;
                if (met != null && !met.keepWaiting)
                {
                    _wait = null;
                    return;
                }
                if (y is CustomYieldInstruction || y is AsyncOperation || y is Coroutine || y is WaitForEndOfFrame)
                {
                    _wait = y;
                    return;
                }
                var seconds = y as WaitForSeconds;
                if (seconds != null)
                {
                    _wait = y;
                    _waitUntil = Time.time + seconds.Seconds;
                    return;
                }
                var nested = y as IEnumerator;
                if (nested != null)
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = null;
                return;
            }
            if (!Done)
                Stop();
        }

        internal void Resume(bool endOfFrame)
        {
            if (Done)
                return;
            if (!_owner)
            {
                Stop();
                return;
            }
            if (!_owner.gameObject.activeInHierarchy)
                return;
            if (endOfFrame != (_wait is WaitForEndOfFrame))
                return;
            if (!endOfFrame && _stepFrame == Time.frameCount)
                return;
            if (_wait is WaitForSeconds && Time.time < _waitUntil)
                return;
            var custom = _wait as CustomYieldInstruction;
            if (custom != null && custom.keepWaiting)
                return;
            var op = _wait as AsyncOperation;
            if (op != null && !op.isDone)
                return;
            var co = _wait as Coroutine;
            if (co != null && !co.Done)
                return;
            Step();
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>
    /// The coroutine stepper has no case for this type, so yielding it acts like yielding null and
    /// resumes on a later frame, whereas Unity resumes after the next FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float _until;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        /// <summary>
        /// Reading waitTime here gives the time still left, and setting it restarts the wait from
        /// now, while in Unity it holds the length that was set.
        /// </summary>
        public float waitTime
        {
            get { return _until - Time.realtimeSinceStartup; }
            set { _until = Time.realtimeSinceStartup + value; }
        }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < _until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting { get { return !_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate)
        {
            _predicate = predicate;
        }

        public override bool keepWaiting { get { return _predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool _isDone;
        Action<AsyncOperation> _completed;

        public bool isDone { get { return _isDone; } }
        /// <summary>
        /// Only 0 or 1 is reported here, unlike Unity, which reports in-between progress while
        /// loading.
        /// </summary>
        public float progress { get { return _isDone ? 1f : 0f; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (_isDone)
                    value(this);
                else
                    _completed += value;
            }
            remove { _completed -= value; }
        }

        internal void Complete()
        {
            if (_isDone)
                return;
            _isDone = true;
            Action<AsyncOperation> handler = _completed;
            _completed = null;
            if (handler == null)
                return;
            try
            {
                handler(this);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
