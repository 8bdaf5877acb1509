// Stands in for the Unity engine: the player loop behind the object model (lifecycle messages, frames, destroy, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> Cache = new Dictionary<(Type, string, int), MethodInfo>();

        public static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            if (Cache.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null)
                    break;
            }
            Cache[key] = found;
            return found;
        }

        public static bool Has(object target, string name) { return Find(target.GetType(), name, 0) != null; }

        // Calls target.name() or target.name(arg) if it has one; errors go to the log as Unity does.
        public static object Call(object target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name, 0);
            object[] args = null;
            if (m == null)
            {
                m = Find(target.GetType(), name, 1);
                if (m == null)
                    return null;
                args = new[] { arg };
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": " + e.Message);
                return null;
            }
        }
    }

    internal static class Runtime
    {
        [ThreadStatic] internal static GameObject ConstructingFor;

        static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> PendingDestroy = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly List<Animator> Animators = new List<Animator>();

        class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public float Repeat;
        }

        static int _mainThread;

        // The thread that runs frames (the first one that made an object or ran a frame).
        internal static bool OnMainThread { get { return _mainThread == 0 || _mainThread == System.Threading.Thread.CurrentThread.ManagedThreadId; } }

        static void NoteMainThread()
        {
            if (_mainThread != 0)
                return;
            _mainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (System.Threading.SynchronizationContext.Current == null)
                System.Threading.SynchronizationContext.SetSynchronizationContext(FrameContext);
        }

        // As the player's own context: work posted to the main thread (await continuations) runs in the next frame.
        sealed class FrameSynchronizationContext : System.Threading.SynchronizationContext
        {
            readonly System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<System.Threading.SendOrPostCallback, object>> _queue =
                new System.Collections.Concurrent.ConcurrentQueue<KeyValuePair<System.Threading.SendOrPostCallback, object>>();

            public override void Post(System.Threading.SendOrPostCallback d, object state)
            {
                _queue.Enqueue(new KeyValuePair<System.Threading.SendOrPostCallback, object>(d, state));
            }

            public override void Send(System.Threading.SendOrPostCallback d, object state)
            {
                if (OnMainThread)
                {
                    d(state);
                    return;
                }
                using (var done = new System.Threading.ManualResetEventSlim())
                {
                    Post(s => { try { d(s); } finally { done.Set(); } }, state);
                    done.Wait();
                }
            }

            public void Run()
            {
                int count = _queue.Count;
                KeyValuePair<System.Threading.SendOrPostCallback, object> work;
                while (count-- > 0 && _queue.TryDequeue(out work))
                {
                    try
                    {
                        work.Key(work.Value);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        static readonly FrameSynchronizationContext FrameContext = new FrameSynchronizationContext();

        internal static void Register(GameObject go)
        {
            NoteMainThread();
            Objects.Add(go);
        }

        internal static List<GameObject> LiveObjects() { return Objects.Where(g => !g._destroyed && !g.transform.root.gameObject._isAsset).ToList(); }

        internal static IEnumerable<GameObject> Descendants(GameObject go, bool includeInactive)
        {
            if (!includeInactive && !go._activeSelf)
                yield break;
            yield return go;
            foreach (Transform c in go.transform._children.ToArray())
                foreach (GameObject d in Descendants(c.gameObject, includeInactive))
                    yield return d;
        }

        internal static Component CreateComponent(Type type, GameObject go)
        {
            GameObject prev = ConstructingFor;
            ConstructingFor = go;
            try
            {
                var c = (Component)Activator.CreateInstance(type, true);
                c._gameObject = go;
                return c;
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException ?? e;
            }
            finally
            {
                ConstructingFor = prev;
            }
        }

        internal static Component AddComponent(GameObject go, Type type, int depth, bool fill = false)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform))
                return go.transform;
            if (type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent: cannot add " + type);
                return null;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && !t.IsAbstract && go.GetComponents(t).Length == 0)
                        AddComponent(go, t, depth, fill);
            Component c = CreateComponent(type, go);
            InitSerializable(c, 0);
            go._components.Add(c);
            if (fill || (SceneManagement.SceneManager.IsLoading && StandIn.FillSceneFields))
                FillFields(c, depth);
            if (go.activeInHierarchy)
                Wake(c);
            return c;
        }

        // ---- views: serialized Component/GameObject fields left empty get a blank child carrying that component ----
        const int FillDepth = 6;

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsStatic)
                        yield return f;
        }

        // Unity never leaves a serialized field of a plain [Serializable] class, array or list null: it makes a fresh one.
        internal static void InitSerializable(object o, int depth)
        {
            if (depth > 7)
                return;
            foreach (FieldInfo f in SerializedFields(o.GetType()))
            {
                if (!ReferenceEquals(f.GetValue(o), null))
                    continue;
                Type ft = f.FieldType;
                if (ft.IsArray)
                    f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(o, Activator.CreateInstance(ft));
                else if (IsSerializableClass(ft))
                {
                    object v;
                    try
                    {
                        v = Activator.CreateInstance(ft, true);
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    InitSerializable(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        // A plain class Unity serializes field by field: [Serializable], not an engine object, not a system type.
        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                   && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
                   && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        // The engine's abstract field types a blank child can still carry: the plainest concrete kind of each.
        static readonly Dictionary<Type, Type> ConcreteFor = new Dictionary<Type, Type>
        {
            { typeof(UI.Graphic), typeof(UI.Image) },
            { typeof(UI.MaskableGraphic), typeof(UI.Image) },
            { typeof(UI.Selectable), typeof(UI.Button) },
            { typeof(UI.LayoutGroup), typeof(UI.VerticalLayoutGroup) },
            { typeof(UI.HorizontalOrVerticalLayoutGroup), typeof(UI.VerticalLayoutGroup) },
            { typeof(UI.BaseMeshEffect), typeof(UI.Shadow) },
            { typeof(Collider), typeof(BoxCollider) },
            { typeof(Renderer), typeof(MeshRenderer) }
        };

        static readonly Dictionary<Type, ScriptableObject> Assets = new Dictionary<Type, ScriptableObject>();

        /// <summary>
        /// Unlike Unity, which leaves an unassigned serialized field null, this stub fills each
        /// empty GameObject or Component field with a new child object named after the field, with
        /// leading underscores trimmed, that carries that component. It fills each empty
        /// ScriptableObject field with one instance shared per type. Abstract engine field types
        /// are first swapped for the concrete kind listed in ConcreteFor, and the nesting stops at
        /// FillDepth levels.
        /// </summary>
        internal static void FillFields(Component c, int depth)
        {
            if (depth >= FillDepth)
                return;
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type ft = f.FieldType;
                Type concrete;
                if (ConcreteFor.TryGetValue(ft, out concrete))
                    ft = concrete;
                bool isGo = ft == typeof(GameObject);
                if (!ReferenceEquals(f.GetValue(c), null))
                    continue;
                if (typeof(ScriptableObject).IsAssignableFrom(ft) && !ft.IsAbstract)
                {
                    // The asset the prefab referenced: one instance of its type, shared as the asset was; blank unless
                    // the Resources folder ships its data as TypeName.json.
                    ScriptableObject asset;
                    if (!Assets.TryGetValue(ft, out asset))
                        Assets[ft] = asset = System.IO.File.Exists(System.IO.Path.Combine(StandIn.ResourcesFolder ?? "", ft.Name + ".json"))
                            ? (ScriptableObject)Resources.Load(ft.Name, ft) : ScriptableObject.CreateInstance(ft);
                    f.SetValue(c, asset);
                    continue;
                }
                if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract))
                    continue;
                var child = new GameObject(f.Name.TrimStart('_'));
                child.transform.SetParent(c.transform, false);
                object value = isGo ? (object)child : AddComponent(child, ft, depth + 1, true);
                f.SetValue(c, value);
            }
        }

        // ---- lifecycle ----
        static void Wake(Component c)
        {
            var b = c as Behaviour;
            if (b == null)
                return;
            if (!b._awoken)
            {
                b._awoken = true;
                if (b is MonoBehaviour)
                    Messages.Call(b, "Awake");
            }
            if (b._enabled && !b._onEnabled && !b._destroyed && b.gameObject.activeInHierarchy)
                SendEnable(b);
        }

        internal static void SendEnable(Behaviour b)
        {
            b._onEnabled = true;
            b.OnEnabledByRuntime();
            if (b is MonoBehaviour)
                Messages.Call(b, "OnEnable");
        }

        internal static void SendDisable(Behaviour b)
        {
            if (!b._onEnabled)
                return;
            b._onEnabled = false;
            if (b is MonoBehaviour)
                Messages.Call(b, "OnDisable");
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in Descendants(go, false).ToArray())
                foreach (Component c in g._components.ToArray())
                    if (!c._destroyed && g.activeInHierarchy)
                        Wake(c);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (GameObject g in Descendants(go, false).ToArray())
                foreach (Component c in g._components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null)
                        foreach (Coroutine co in mb._coroutines.ToArray())
                            co.Stop();
                    var b = c as Behaviour;
                    if (b != null)
                        SendDisable(b);
                }
        }

        internal static IEnumerable<MonoBehaviour> ActiveBehaviours()
        {
            foreach (GameObject g in Objects.ToArray())
            {
                if (g._destroyed || !g.activeInHierarchy)
                    continue;
                foreach (Component c in g._components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb._enabled && mb._awoken && !mb._destroyed)
                        yield return mb;
                }
            }
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
                return;
            var go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                    Deactivate(go);
                foreach (GameObject g in Descendants(go, true).ToArray())
                {
                    foreach (Component c in g._components.ToArray())
                        Kill(c);
                    g._destroyed = true;
                    Objects.Remove(g);
                }
                if (go.transform._parent != null)
                    go.transform._parent._children.Remove(go.transform);
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + comp.name + "'.");
                    return;
                }
                var b = comp as Behaviour;
                if (b != null)
                    SendDisable(b);
                Kill(comp);
                comp.gameObject._components.Remove(comp);
                return;
            }
            obj._destroyed = true;
        }

        static void Kill(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                foreach (Coroutine co in mb._coroutines.ToArray())
                    co.Stop();
                CancelInvoke(mb, null);
                if (mb._awoken && !mb._destroyed)
                {
                    mb._destroyed = true;
                    Messages.Call(mb, "OnDestroy");
                }
            }
            c._destroyed = true;
        }

        internal static void DestroyAll(Func<GameObject, bool> which)
        {
            foreach (GameObject g in LiveObjects().Where(g => g.transform._parent == null && which(g)))
                DestroyNow(g);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            Invokes.Add(new InvokeEntry { Target = target, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            Invokes.RemoveAll(e => e.Target == (object)target && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return Invokes.Any(e => e.Target == (object)target && (method == null || e.Method == method));
        }

        // ---- frame ----
        static void Each(string message)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours())
                if (mb._started && !mb._destroyed && mb._enabled && mb.gameObject.activeInHierarchy && Messages.Has(mb, message))
                    Messages.Call(mb, message);
        }

        internal static void Frame()
        {
            NoteMainThread();
            Time.Advance();
            SceneManagement.SceneManager.RunPending();

            foreach (MonoBehaviour mb in ActiveBehaviours().ToArray())
            {
                if (mb._started || mb._destroyed || !mb._enabled || !mb.gameObject.activeInHierarchy)
                    continue;
                mb._started = true;
                var routine = Messages.Call(mb, "Start") as IEnumerator;
                if (routine != null)
                    mb.StartCoroutine(routine);
            }

            // Each call of Frame sends FixedUpdate exactly once, before Update. Unity instead runs
            // FixedUpdate on its fixed timestep, zero or more times per frame.
            Each("FixedUpdate");
            Each("Update");
            FrameContext.Run();

            foreach (InvokeEntry e in Invokes.ToArray())
            {
                if (e.Due > Time.time || !Invokes.Contains(e))
                    continue;
                if (e.Repeat > 0f)
                    e.Due += e.Repeat;
                else
                    Invokes.Remove(e);
                if (e.Target == null)
                    Invokes.Remove(e);
                else if (e.Target.gameObject.activeInHierarchy || e.Repeat <= 0f)
                    Messages.Call(e.Target, e.Method);
            }

            foreach (Animator a in Animators.ToArray())
            {
                if (!a)
                {
                    Animators.Remove(a);
                    continue;
                }
                if (!a.isActiveAndEnabled || a._eventDue > Time.time)
                    continue;
                // When an animator's event time comes, this stub sends every message name in
                // StandIn.AnimationEvents to the animator's GameObject once and then stops
                // tracking that animator. Unity instead fires the events placed on each animation
                // clip at their own clip times, with their own arguments.
                Animators.Remove(a);
                foreach (string message in StandIn.AnimationEvents.ToArray())
                    a.gameObject.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }

            foreach (Coroutine co in Coroutines.ToArray())
                co.Resume(false);

            Each("LateUpdate");

            foreach (Coroutine co in Coroutines.ToArray())
                co.Resume(true);

            foreach (KeyValuePair<Object, float> d in PendingDestroy.ToArray())
            {
                if (d.Value > Time.time)
                    continue;
                PendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject g in LiveObjects().Where(g => g.transform._parent == null))
                DestroyNow(g);
            Objects.Clear();
            PendingDestroy.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Animators.Clear();
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || !original.IsAlive)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
                return original.CloneAsset();

            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            root.name = src.name + "(Clone)";
            bool active = src._activeSelf;
            root._activeSelf = false;
            if (parent != null)
                root.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue)
                root.transform.position = position.Value;
            if (rotation.HasValue)
                root.transform.rotation = rotation.Value;
            if (active)
                root.SetActive(true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go._autoAdd = src._autoAdd;
            go._activeSelf = src._activeSelf;
            map[src] = go;
            var st = (RectTransform)src.transform;
            var dt = (RectTransform)go.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            dt.anchorMin = st.anchorMin;
            dt.anchorMax = st.anchorMax;
            dt.pivot = st.pivot;
            dt.sizeDelta = st.sizeDelta;
            map[st] = dt;
            foreach (Component c in src._components)
            {
                if (c is Transform || c._destroyed)
                    continue;
                Component copy = CreateComponent(c.GetType(), go);
                InitSerializable(copy, 0);
                var b = c as Behaviour;
                if (b != null)
                    ((Behaviour)copy)._enabled = b._enabled;
                go._components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform._children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform._parent = go.transform;
                go.transform._children.Add(cc.transform);
            }
            return go;
        }

        static readonly Assembly StandInAssembly = typeof(Object).Assembly;

        static IEnumerable<FieldInfo> CopiedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly)
                        continue;
                    if (t.Assembly == StandInAssembly || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                        yield return f;
                }
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopiedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                object current = f.GetValue(dst);
                object copy;
                if (TryCloneValue(v, current, f.FieldType, map, out copy))
                    f.SetValue(dst, copy);
            }
        }

        static bool TryCloneValue(object v, object current, Type declared, Dictionary<Object, Object> map, out object copy)
        {
            copy = v;
            if (v == null)
                return !(current is Events.UnityEventBase) && !(current is Delegate);
            var o = v as Object;
            if (o != null)
            {
                Object mapped;
                if (map.TryGetValue(o, out mapped))
                    copy = mapped;
                return true;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal)
                return true;
            if (v is Events.UnityEventBase && current is Events.UnityEventBase)
            {
                // The fresh event gets the inspector's calls, aimed at the clone's objects.
                var from = (Events.UnityEventBase)v;
                for (int i = 0; i < from._persistent.Count; i++)
                {
                    Object target, argument;
                    Object key = from._persistent[i].Key, arg = from._arguments[i];
                    ((Events.UnityEventBase)current).AddPersistentListener(key != null && map.TryGetValue(key, out target) ? target : key, from._persistent[i].Value,
                        arg != null && map.TryGetValue(arg, out argument) ? argument : arg);
                }
                return false;
            }
            if (v is Delegate || v is Events.UnityEventBase)
                return false;
            if (t.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    TryCloneValue(a.GetValue(i), null, t.GetElementType(), map, out e);
                    na.SetValue(e, i);
                }
                copy = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    object e;
                    TryCloneValue(item, null, t.GetGenericArguments()[0], map, out e);
                    list.Add(e);
                }
                copy = list;
                return true;
            }
            if (t.IsValueType)
                return true;
            if (IsSerializableClass(t) || (t.Assembly == StandInAssembly && t.IsClass))
            {
                object n;
                try
                {
                    n = Activator.CreateInstance(t, true);
                }
                catch (MissingMethodException)
                {
                    return false;
                }
                CopyFields(v, n, map);
                copy = n;
                return true;
            }
            return false;
        }
    }
}
