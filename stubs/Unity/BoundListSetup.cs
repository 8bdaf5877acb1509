// Stands in for the Unity engine: the persistent call a prefab's list binder (the game's CollectionBinder) held in its
// setup event, pointing at a method of the view the list binds to. Put before the binder on the same object (see
// Resources.BoundList), it hands each copy to that method when the copy is set up.
using System;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class BoundListSetup : MonoBehaviour
    {
        [SerializeField] internal string _setup;

        void Awake()
        {
            Component binder = null;
            foreach (Component c in GetComponents<Component>())
                if (c.GetType().Name == "CollectionBinder")
                    binder = c;
            if (binder == null)
                return;
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            object source = binder.GetType().BaseType.GetField("_source", all).GetValue(binder);
            FieldInfo eventField = binder.GetType().GetField("_setupEvent", all);
            var setupEvent = (UnityEvent<GameObject, object, bool>)eventField.GetValue(binder);
            if (setupEvent == null)
            {
                setupEvent = (UnityEvent<GameObject, object, bool>)Activator.CreateInstance(eventField.FieldType, true);
                eventField.SetValue(binder, setupEvent);
            }
            MethodInfo method = source == null ? null : source.GetType().GetMethod(_setup, all, null, new[] { typeof(GameObject), typeof(object), typeof(bool) }, null);
            if (method != null)
                setupEvent.AddListener((item, data, isNew) => method.Invoke(source, new[] { item, data, (object)isNew }));
        }
    }
}
