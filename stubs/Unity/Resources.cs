// Stands in for the Unity engine: Resources. Text assets come from the project's Resources folder, prefabs from the
// view table prefabs.txt (blank objects holding the named components, "-field" leaves a field unassigned, "field:value"
// sets a plain one, "field:N" gives an array or list field N blank slots, "field:@PATH" a view of the table nested in it,
// "field.inner:value" sets a field of the object it holds, "field+Class" gives that object a child carrying Class,
// "+Property:PATH:Setup" a bound list, "+Property:Binder" a binder reading that property, "field.event>Method" the
// call the inspector wired on that event of the object or objects the field holds), art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object _asset;

        public Object asset { get { return _asset; } }
    }

    public static class Resources
    {
        static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static Dictionary<string, string[]> _table;
        static string _tableFrom;

        internal static void Reset()
        {
            Loaded.Clear();
            _table = null;
        }

        static Dictionary<string, string[]> Table
        {
            get
            {
                string file = Path.Combine(StandIn.ResourcesFolder ?? "", "prefabs.txt");
                if (_table != null && _tableFrom == file)
                    return _table;
                _tableFrom = file;
                _table = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
                if (File.Exists(file))
                    foreach (string raw in File.ReadAllLines(file))
                    {
                        string line = raw;
                        int hash = line.IndexOf('#');
                        if (hash >= 0)
                            line = line.Substring(0, hash);
                        int eq = line.IndexOf('=');
                        if (eq < 0)
                            continue;
                        string path = Normalize(line.Substring(0, eq));
                        string[] classes = line.Substring(eq + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
                        if (path.Length > 0)
                            _table[path] = classes;
                    }
                return _table;
            }
        }

        static string Normalize(string path)
        {
            path = path.Trim().Replace('\\', '/').Trim('/');
            return path;
        }

        static string TextFile(string path)
        {
            string baseName = Path.Combine(StandIn.ResourcesFolder ?? "", path);
            foreach (string ext in TextExtensions)
                if (File.Exists(baseName + ext))
                    return baseName + ext;
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
                return null;
            path = Normalize(path);
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + ":" + path;
            Object cached;
            if (Loaded.TryGetValue(key, out cached) && cached)
                return cached;
            Object result = Create(path, type);
            if (result != null)
                Loaded[key] = result;
            return result;
        }

        static Object Create(string path, Type type)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            string[] unused;
            bool inTable = Table.ContainsKey(path) || TryPrefix(path, out unused);
            if (type == typeof(TextAsset) || (type == typeof(Object) && !inTable))
            {
                string file = TextFile(path);
                if (file != null)
                    return new TextAsset(File.ReadAllBytes(file)) { name = name };
                if (type == typeof(TextAsset))
                    return null;
            }
            if (type == typeof(Object) || type == typeof(GameObject))
                return Prefab(path);
            if (typeof(Component).IsAssignableFrom(type))
                return Prefab(path).GetComponent(type);
            if (type == typeof(Sprite))
                return Sprite.Placeholder(name);
            if (type == typeof(Texture) || type == typeof(Texture2D))
                return new Texture2D(2, 2) { name = name };
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                    return null;
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = name;
                string json = Path.Combine(StandIn.ResourcesFolder ?? "", path + ".json");
                if (File.Exists(json))
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(json), so);
                else
                    (so as ISerializationCallbackReceiver)?.OnAfterDeserialize();
                // A group of the game's mixer the asset routes to (an audio library's output), which its JSON can't name: a blank group.
                foreach (System.Reflection.FieldInfo f in JsonUtility.Fields(type).Where(f => f.GetValue(so) == null && f.FieldType == typeof(Audio.AudioMixerGroup)))
                    f.SetValue(so, new Audio.AudioMixerGroup { name = f.Name.TrimStart('_') });
                return so;
            }
            if (type == typeof(Material))
                return new Material((Shader)null) { name = name };
            if (type == typeof(Shader))
                return Shader.Find(name);
            if (type.IsAbstract)
                return null;
            try
            {
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (MissingMethodException)
            {
                return null;
            }
        }

        // The loaded prefab at path: a blank asset object with the table's components, or one that grows what it is asked for.
        static GameObject Prefab(string path)
        {
            string key = typeof(GameObject).FullName + ":" + path;
            Object cached;
            if (Loaded.TryGetValue(key, out cached) && cached)
                return (GameObject)cached;
            var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false) { _isAsset = true };
            string[] classes;
            if (Table.TryGetValue(path, out classes) || TryPrefix(path, out classes))
            {
                foreach (string cls in classes.Where(c => !c.StartsWith("-") && !c.Contains(":") && !c.Contains("+") && !c.Contains(">")))
                {
                    Type t = StandIn.FindType(cls);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogWarning("prefabs.txt: no component class " + cls + " for " + path);
                        continue;
                    }
                    if (go.GetComponents(t).Length == 0)
                        Runtime.AddComponent(go, t, 0, true);
                }
                // A window's tab is saved hidden: it shows when its window activates it.
                if (go.GetComponents<Component>().Any(c => IsTab(c.GetType())))
                    go._activeSelf = false;
                foreach (string cls in classes.Where(c => c.StartsWith("-")))
                    LeaveEmpty(go, cls.Substring(1));
                foreach (string[] parts in classes.Where(c => c.StartsWith("+")).Select(c => c.Substring(1).Split(':')))
                    if (parts.Length == 2)
                        Bound(go, parts);
                    else
                        CollectionList(go, parts);
                foreach (string cls in classes.Where(c => c.Contains(":") && !c.StartsWith("+")))
                    SetValue(go, cls.Substring(0, cls.IndexOf(':')), cls.Substring(cls.IndexOf(':') + 1));
                foreach (string cls in classes.Where(c => c.IndexOf('+') > 0 && !c.Contains(":")))
                    AddToField(go, cls.Substring(0, cls.IndexOf('+')), cls.Substring(cls.IndexOf('+') + 1));
                foreach (string cls in classes.Where(c => c.Contains(">")))
                    Wire(go, cls.Substring(0, cls.IndexOf('>')), cls.Substring(cls.IndexOf('>') + 1));
            }
            else
                go._autoAdd = true;
            StandIn.PrefabBuilder?.Invoke(path, go);
            Loaded[key] = go;
            return go;
        }

        static bool IsTab(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.Name == "ATab")
                    return true;
            return false;
        }

        // The object a serialized field holds: the GameObject itself, or the one its component sits on.
        static GameObject Held(object value)
        {
            return value as GameObject ?? (value as Component)?.gameObject;
        }

        // The blank child the stand-in filled a field with, dropped before the field gets what the prefab held.
        static void DropHeld(GameObject go, object value)
        {
            GameObject held = Held(value);
            if (held != null && held != go)
                Object.DestroyImmediate(held);
        }

        // A "-field" entry: that serialized field of the prefab's components stays unassigned, as on the real prefab,
        // instead of holding the blank child the stand-in fills it with.
        static void LeaveEmpty(GameObject go, string field)
        {
            foreach (Component c in go.GetComponents<Component>())
                foreach (System.Reflection.FieldInfo f in Runtime.SerializedFields(c.GetType()).Where(f => f.Name == field))
                {
                    DropHeld(go, f.GetValue(c));
                    f.SetValue(c, null);
                }
        }

        // A "field:value" entry: the plain value (bool, number, enum, text, a vector as "x;y", enum values as "A;B") the
        // prefab held in that serialized field; for an array or list of components or objects, a count: that many blank children, as the prefab's
        // list of slots held; for an array of other values (colours), a count: that many blank values; for a component field, the classes ("A+B") of the components the prefab's child held there
        // (a subclass of the field's type, or more components beside it); "field:&" the component of that type on the view's
        // root (a toggle group the copies of a row's template share); "field:@PATH" the view the table gives for PATH
        // nested in this one, "field:@PATH;@PATH" an array of them; "part.field:value" that field of the object the
        // prefab's field "part" holds.
        static void SetValue(GameObject go, string field, string value)
        {
            int dot = field.IndexOf('.');
            foreach (Component c in go.GetComponents<Component>())
                foreach (System.Reflection.FieldInfo f in Runtime.SerializedFields(c.GetType()).Where(f => f.Name == (dot < 0 ? field : field.Substring(0, dot))))
                {
                    if (dot >= 0)
                    {
                        GameObject held = Held(f.GetValue(c));
                        if (held != null && held != go)
                            SetValue(held, field.Substring(dot + 1), value);
                        continue;
                    }
                    bool list = f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>);
                    Type element = list ? f.FieldType.GetGenericArguments()[0] : f.FieldType.GetElementType();
                    if (value.StartsWith("@") && f.FieldType.IsArray)
                        f.SetValue(c, Nested(go, element, value));
                    else if (value.StartsWith("@"))
                    {
                        DropHeld(go, f.GetValue(c));
                        object view = Nested(go, f.FieldType == typeof(GameObject) ? typeof(Transform) : f.FieldType, value).GetValue(0);
                        f.SetValue(c, f.FieldType == typeof(GameObject) ? ((Component)view).gameObject : view);
                    }
                    else if (value == "&")
                    {
                        DropHeld(go, f.GetValue(c));
                        GameObject root = go.transform.root.gameObject;
                        f.SetValue(c, root.GetComponent(f.FieldType) ?? Runtime.AddComponent(root, f.FieldType, 1, true));
                    }
                    else if (typeof(Component).IsAssignableFrom(f.FieldType))
                    {
                        DropHeld(go, f.GetValue(c));
                        var child = new GameObject(field.TrimStart('_'));
                        child.transform.SetParent(c.transform, false);
                        foreach (string cls in value.Split('+'))
                            Runtime.AddComponent(child, StandIn.FindType(cls), 1, true);
                        f.SetValue(c, child.GetComponent(f.FieldType));
                    }
                    else if ((f.FieldType.IsArray || list) && (element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element)))
                    {
                        Array items = Array.CreateInstance(element, int.Parse(value));
                        for (int i = 0; i < items.Length; i++)
                        {
                            var child = new GameObject(f.Name.TrimStart('_') + i);
                            child.transform.SetParent(c.transform, false);
                            items.SetValue(element == typeof(GameObject) ? (object)child : Runtime.AddComponent(child, element, 1, true), i);
                        }
                        f.SetValue(c, list ? Activator.CreateInstance(f.FieldType, items) : items);
                    }
                    else if (f.FieldType.IsArray && element.IsEnum)
                    {
                        string[] names = value.Split(';');
                        Array items = Array.CreateInstance(element, names.Length);
                        for (int i = 0; i < names.Length; i++)
                            items.SetValue(Enum.Parse(element, names[i]), i);
                        f.SetValue(c, items);
                    }
                    else if (f.FieldType.IsArray)
                        f.SetValue(c, Array.CreateInstance(element, int.Parse(value)));
                    else
                    {
                        string[] xy = value.Split(';');
                        f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value)
                            : f.FieldType == typeof(Vector2) ? new Vector2(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture))
                            : Convert.ChangeType(value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
        }

        // A "field+Class" entry: the object that serialized field holds (a list item's template) also carries Class
        // on a child, as the real template did; a field left empty (of an abstract type) holds a blank child carrying
        // Class. "field.inner+Class" does so for a field of the object the field holds.
        static void AddToField(GameObject go, string field, string cls)
        {
            Type t = StandIn.FindType(cls);
            int dot = field.IndexOf('.');
            foreach (Component c in go.GetComponents<Component>())
                foreach (System.Reflection.FieldInfo f in Runtime.SerializedFields(c.GetType()).Where(f => f.Name == (dot < 0 ? field : field.Substring(0, dot))))
                {
                    GameObject held = Held(f.GetValue(c));
                    if (dot >= 0 && held != null && held != go)
                        AddToField(held, field.Substring(dot + 1), cls);
                    if (dot >= 0 || t == null)
                        continue;
                    var child = new GameObject(held == null ? field.TrimStart('_') : t.Name.ToLowerInvariant());
                    child.transform.SetParent(held == null ? c.transform : held.transform, false);
                    Component added = Runtime.AddComponent(child, t, 1, true);
                    if (held == null && f.FieldType.IsInstanceOfType(added))
                        f.SetValue(c, added);
                }
        }

        // A "field.event>Method" entry: the inspector's call on that event (a toggle's onValueChanged) of the object the
        // view's field holds, or of each one of an array field, to the view's Method, handed the component that raised it
        // when Method takes one (a toggle telling which one it is), else the event's own arguments.
        static void Wire(GameObject go, string field, string method)
        {
            int dot = field.LastIndexOf('.');
            foreach (Component c in go.GetComponents<Component>())
            {
                System.Reflection.MethodInfo m = c.GetType().GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                if (m == null)
                    continue;
                foreach (System.Reflection.FieldInfo f in Runtime.SerializedFields(c.GetType()).Where(f => f.Name == field.Substring(0, dot)))
                {
                    object value = f.GetValue(c);
                    foreach (object item in value as Array ?? new[] { value })
                    {
                        GameObject held = Held(item);
                        foreach (Component sender in held == null ? new Component[0] : held.GetComponents<Component>())
                        {
                            var e = sender.GetType().GetProperty(field.Substring(dot + 1))?.GetValue(sender) as Events.UnityEventBase;
                            System.Reflection.ParameterInfo[] p = m.GetParameters();
                            e?.AddPersistentListener(c, method, p.Length == 1 && p[0].ParameterType.IsInstanceOfType(sender) ? sender : null);
                        }
                    }
                }
            }
        }

        // A "+Property:PATH:Setup" entry (PATH with or without "@"): the list the prefab bound to the collection property
        // of its view, a child holding a Binding.CollectionBinder whose copies are the view PATH, each set up by the
        // view's method Setup (the binder's persistent setup event).
        static void CollectionList(GameObject go, string[] parts)
        {
            Type binderType = StandIn.FindType("Binding.CollectionBinder");
            Component source = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(parts[2]) != null);
            if (binderType == null || source == null)
                return;
            Component binder = BinderChild(go, parts[0], binderType, source);
            GameObject list = binder.gameObject;
            foreach (string field in new[] { "_container", "_prefab" })
                LeaveEmpty(list, field);
            System.Reflection.FieldInfo[] fields = Runtime.SerializedFields(binderType).ToArray();
            fields.First(f => f.Name == "_container").SetValue(binder, list.transform);
            fields.First(f => f.Name == "_prefab").SetValue(binder, ((Component)Nested(list, typeof(Transform), parts[1]).GetValue(0)).gameObject);
            System.Reflection.FieldInfo setup = fields.First(f => f.Name == "_setupEvent");
            var wired = (UnityEngine.Events.UnityEventBase)(setup.GetValue(binder) ?? Activator.CreateInstance(setup.FieldType, true));
            wired.AddPersistentListener(source, parts[2]);
            setup.SetValue(binder, wired);
        }

        // A "+Property:Binder" entry: a child holding the binder class Binder (a Binding.ABinder) that reads the view's
        // Property, as a binder of the prefab did (a panel shown while a flag holds; reading it may build what it shows).
        static void Bound(GameObject go, string[] parts)
        {
            Type binderType = StandIn.FindType(parts[1]), bindable = StandIn.FindType("Binding.APropertyBindableBehaviour");
            Component source = go.GetComponents<Component>().FirstOrDefault(c => bindable != null && bindable.IsInstanceOfType(c));
            if (binderType != null && source != null)
                BinderChild(go, parts[0], binderType, source);
        }

        // A child of the view named for its Property, holding a binder of that class that reads Property from source.
        static Component BinderChild(GameObject go, string property, Type binderType, Component source)
        {
            var child = new GameObject(property, false);
            child.transform.SetParent(go.transform, false);
            Component binder = Runtime.AddComponent(child, binderType, 0, true);
            System.Reflection.FieldInfo[] fields = Runtime.SerializedFields(binderType).ToArray();
            fields.First(f => f.Name == "_source").SetValue(binder, source);
            fields.First(f => f.Name == "_path").SetValue(binder, property);
            return binder;
        }

        static Array Nested(GameObject go, Type element, string value)
        {
            string[] paths = value.Split(';').Select(p => Normalize(p.TrimStart('@'))).ToArray();
            Array views = Array.CreateInstance(element, paths.Length);
            for (int i = 0; i < paths.Length; i++)
            {
                GameObject child = Prefab(paths[i]);
                Loaded.Remove(typeof(GameObject).FullName + ":" + paths[i]);
                child.transform.SetParent(go.transform, false);
                views.SetValue(element == typeof(GameObject) ? (object)child : child.GetComponent(element), i);
            }
            return views;
        }

        // A table line "Some/Folder/* = ..." covers every path under that folder (the longest such prefix wins).
        static bool TryPrefix(string path, out string[] classes)
        {
            classes = null;
            int best = -1;
            foreach (KeyValuePair<string, string[]> line in Table)
            {
                if (!line.Key.EndsWith("*"))
                    continue;
                string prefix = line.Key.Substring(0, line.Key.Length - 1);
                if (path.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && prefix.Length > best)
                {
                    best = prefix.Length;
                    classes = line.Value;
                }
            }
            return classes != null;
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { _asset = Load(path, type) };
            r.Complete();
            return r;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(StandIn.ResourcesFolder ?? "", Normalize(path));
            if (!Directory.Exists(dir) || !(type == typeof(Object) || type == typeof(TextAsset)))
                return new Object[0];
            return Directory.GetFiles(dir)
                .Where(f => TextExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .Select(f => (Object)new TextAsset(File.ReadAllBytes(f)) { name = Path.GetFileNameWithoutExtension(f) })
                .ToArray();
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in Runtime.LiveObjects())
            {
                if (type.IsInstanceOfType(go))
                    result.Add(go);
                result.AddRange(go._components.Where(type.IsInstanceOfType));
            }
            result.AddRange(Loaded.Values.Where(o => o && type.IsInstanceOfType(o)));
            return result.Distinct().ToArray();
        }

        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
