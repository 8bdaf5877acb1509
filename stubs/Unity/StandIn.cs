// Stands in for the Unity engine: the host's handle on the stand-in (folders, scenes, frames, taps, reset).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        static string _persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "standin-persistent");

        // The project's Resources folder (001_Flibustiers/Resources); prefabs.txt lives there.
        public static string ResourcesFolder { get; set; } = "001_Flibustiers/Resources";

        // What Application.persistentDataPath returns; PlayerPrefs live in one file there.
        public static string PersistentDataPath
        {
            get { return _persistentDataPath; }
            set { _persistentDataPath = value; }
        }

        // Called by SceneManager.LoadScene/LoadSceneAsync with the scene's name; creates that scene's root objects.
        public static Action<string> SceneBuilder { get; set; }

        // Called with a prefab's path and its blank asset object once Resources has built it from the view table: the
        // host wires what the prefab held beyond components and plain values (a camera's placement, a ground collider).
        public static Action<string, GameObject> PrefabBuilder { get; set; }

        // The scenes in build order (LoadScene(int)).
        public static List<string> BuildScenes { get; } = new List<string>();

        // While a scene is built, components added get their empty serialized Component/GameObject fields filled as prefabs do.
        public static bool FillSceneFields { get; set; } = true;

        // Seconds one frame lasts.
        public static float FrameStep { get; set; } = 1f / 30f;

        public static string Version { get; set; } = "1.0";
        public static string DeviceId { get; set; } = "stand-in-device";

        // Set by Application.Quit.
        public static bool QuitRequested { get; set; }

        // Fills a component's empty serialized Component/GameObject fields with blank children, as prefab-built ones get.
        public static void Fill(Component component) { Runtime.FillFields(component, 0); }

        // Animation clips are missing: after an Animator enters a state (SetTrigger, Play, or being enabled) and
        // AnimationClipLength seconds pass, these messages are sent to its object as the clip's animation events would be.
        public static List<string> AnimationEvents { get; } = new List<string>();
        public static float AnimationClipLength { get; set; } = 0.25f;

        // One frame: Start for new behaviours, Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, destroys.
        public static void Frame() { Runtime.Frame(); }

        // Every live object (scene objects and DontDestroyOnLoad ones; not loaded prefabs).
        public static IEnumerable<GameObject> AllObjects() { return Runtime.LiveObjects(); }

        // Sends a message (e.g. OnApplicationPause with true/false, OnApplicationFocus) to every active behaviour.
        public static void SendToAll(string message, object argument)
        {
            foreach (MonoBehaviour mb in Runtime.ActiveBehaviours().ToArray())
                Messages.Call(mb, message, argument);
        }

        // What a tap on the object does: pointer down, up, then click, each to the nearest handler up the hierarchy.
        public static void Tap(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
                return;
            var data = new PointerEventData(EventSystem.current) { pointerPress = go, pointerEnter = go, pointerCurrentRaycast = new RaycastResult { gameObject = go } };
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        // What pressing a key does: Input.GetKeyDown reports it for one frame, run here (Escape is a phone's back key).
        public static void PressKey(KeyCode key)
        {
            Input.KeysDown.Add(key);
            Frame();
            Input.KeysDown.Clear();
        }

        // What typing into the object does: sets the InputField's text and ends the edit.
        public static void Type(GameObject go, string text)
        {
            UI.InputField field = go != null ? go.GetComponentInParent<UI.InputField>() : null;
            if (field != null)
            {
                field.text = text;
                field.onEndEdit.Invoke(field.text);
                return;
            }
            // A dropdown: the option of that index is chosen.
            UI.Dropdown dropdown = go != null ? go.GetComponentInParent<UI.Dropdown>() : null;
            if (dropdown != null && int.TryParse(text, out int option))
            {
                dropdown.value = option;
                return;
            }
            // A slider: the finger drags it to the number typed.
            UI.Slider slider = go != null ? go.GetComponentInParent<UI.Slider>() : null;
            float number;
            if (slider != null && float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                slider.value = number;
                return;
            }
            // Another text entry control (a Selectable with a string "text" property): set it and tell its listeners.
            UI.Selectable other = go != null ? go.GetComponentInParent<UI.Selectable>() : null;
            System.Reflection.PropertyInfo prop = other != null ? other.GetType().GetProperty("text", typeof(string)) : null;
            if (prop == null || !prop.CanWrite)
                return;
            prop.SetValue(other, text);
            foreach (string name in new[] { "onValueChanged", "onEndEdit" })
            {
                object ev = other.GetType().GetField(name)?.GetValue(other) ?? other.GetType().GetProperty(name)?.GetValue(other);
                (ev as Events.UnityEvent<string>)?.Invoke((string)prop.GetValue(other));
            }
        }

        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                T[] handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled).ToArray();
                if (handlers.Length == 0)
                    continue;
                foreach (T h in handlers)
                {
                    try
                    {
                        call(h);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                return;
            }
        }

        // Destroys everything and clears static state (scenes, time, loaded resources, PlayerPrefs cache), for in-process tests.
        public static void Reset()
        {
            Runtime.Reset();
            SceneManager.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Time.Reset();
            Debug.Reset();
            Application.Reset();
            AssetBundle.UnloadAllAssetBundles(true);
            QuitRequested = false;
        }

        internal static readonly Dictionary<string, Type> TypeCache = new Dictionary<string, Type>();

        // A class by its full (or plain) name across the loaded assemblies.
        public static Type FindType(string name)
        {
            Type t;
            if (TypeCache.TryGetValue(name, out t))
                return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = asm.GetType(name, false);
                if (t != null)
                    break;
            }
            if (t == null && !name.Contains("."))
            {
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (System.Reflection.ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(x => x != null).ToArray();
                    }
                    t = types.FirstOrDefault(x => x.Name == name);
                    if (t != null)
                        break;
                }
            }
            TypeCache[name] = t;
            return t;
        }
    }
}
