// Stands in for the Unity engine: UnityEngine.Events (UnityEvent keeps runtime listeners and calls them in order, after
// the persistent calls a scene or prefab wired in the inspector; a clone's persistent calls point at the clone's objects).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> _listeners = new List<Delegate>();
        internal readonly List<KeyValuePair<Object, string>> _persistent = new List<KeyValuePair<Object, string>>();
        internal readonly List<Object> _arguments = new List<Object>();

        public int GetPersistentEventCount() { return _persistent.Count; }
        public string GetPersistentMethodName(int index) { return _persistent[index].Value; }
        public Object GetPersistentTarget(int index) { return _persistent[index].Key; }
        /// <summary>
        /// Setting a persistent call's state does nothing in this stub, so a call set to Off still
        /// runs on Invoke, unlike Unity, where Off stops it from being called.
        /// </summary>
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }

        // The host's handle: a call the inspector wired (the target's public method, given the event's arguments).
        public void AddPersistentListener(Object target, string methodName, Object argument = null)
        {
            _persistent.Add(new KeyValuePair<Object, string>(target, methodName));
            _arguments.Add(argument);
        }

        protected void CallPersistent(params object[] args)
        {
            for (int i = 0; i < _persistent.Count; i++)
            {
                KeyValuePair<Object, string> call = _persistent[i];
                if (call.Key)
                    try
                    {
                        // A call wired with an object argument passes that object instead of the event's arguments.
                        call.Key.GetType().GetMethod(call.Value, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke(call.Key, _arguments[i] != null ? new object[] { _arguments[i] } : args);
                    }
                    catch (System.Reflection.TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
            }
        }

        public void RemoveAllListeners() { _listeners.Clear(); }

        protected void Add(Delegate d)
        {
            if (d != null)
                _listeners.Add(d);
        }

        protected void Remove(Delegate d)
        {
            int i = _listeners.LastIndexOf(d);
            if (i >= 0)
                _listeners.RemoveAt(i);
        }

        protected void Call(params object[] args)
        {
            CallPersistent(args);
            foreach (Delegate d in _listeners.ToArray())
                d.DynamicInvoke(args);
        }
    }

    public enum UnityEventCallState
    {
        Off,
        EditorAndRuntime,
        RuntimeOnly
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            CallPersistent();
            foreach (Delegate d in _listeners.ToArray())
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            CallPersistent(arg0);
            foreach (Delegate d in _listeners.ToArray())
                ((UnityAction<T0>)d)(arg0);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            CallPersistent(arg0, arg1);
            foreach (Delegate d in _listeners.ToArray())
                ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            CallPersistent(arg0, arg1, arg2);
            foreach (Delegate d in _listeners.ToArray())
                ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
        }
    }
}
