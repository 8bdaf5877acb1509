// Stands in for the Unity engine: Resources. Text assets come from the project's Resources folder, prefabs from the
// view table prefabs.txt (blank objects holding the named components, "-field" leaves a field unassigned, "field:value"
// sets a plain one), art is a blank placeholder.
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
                foreach (string cls in classes.Where(c => !c.StartsWith("-") && !c.Contains(":")))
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
                foreach (string cls in classes.Where(c => c.StartsWith("-")))
                    LeaveEmpty(go, cls.Substring(1));
                foreach (string cls in classes.Where(c => c.Contains(":")))
                    SetValue(go, cls.Substring(0, cls.IndexOf(':')), cls.Substring(cls.IndexOf(':') + 1));
            }
            else
                go._autoAdd = true;
            StandIn.PrefabBuilder?.Invoke(path, go);
            Loaded[key] = go;
            return go;
        }

        // A "-field" entry: that serialized field of the prefab's components stays unassigned, as on the real prefab,
        // instead of holding the blank child the stand-in fills it with.
        static void LeaveEmpty(GameObject go, string field)
        {
            foreach (Component c in go.GetComponents<Component>())
                foreach (System.Reflection.FieldInfo f in Runtime.SerializedFields(c.GetType()).Where(f => f.Name == field))
                {
                    Object value = f.GetValue(c) as Object;
                    GameObject child = value as GameObject ?? (value as Component)?.gameObject;
                    if (child != null && child != go)
                        Object.DestroyImmediate(child);
                    f.SetValue(c, null);
                }
        }

        // A "field:value" entry: the plain value (bool, number, enum, text) the prefab held in that serialized field.
        static void SetValue(GameObject go, string field, string value)
        {
            foreach (Component c in go.GetComponents<Component>())
                foreach (System.Reflection.FieldInfo f in Runtime.SerializedFields(c.GetType()).Where(f => f.Name == field))
                    f.SetValue(c, f.FieldType.IsEnum ? Enum.Parse(f.FieldType, value) : Convert.ChangeType(value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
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
