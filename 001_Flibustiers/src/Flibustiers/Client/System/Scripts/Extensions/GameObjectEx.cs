/*
 * Helpers for copying, instantiating and configuring Unity components and GameObjects. Dublicate
 * and GetCopyOf use reflection to copy member values from one component to another of the same
 * runtime type. AddComponent with an instance first adds a fresh T and then fills it through
 * GetCopyOf. The InstantiatePrefab overloads clone a prefab under a parent and return the clone or
 * one of its components, while SetLayer and GetOrAddComponent set up existing objects.
 */
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Flibustiers.Client.System.Scripts.Extensions
{
    public static class GameObjectEx
    {
        public static T Dublicate<T>(this T source, GameObject go = null) where T : Component
        {
            // Without a target object, the copy is added beside the source on the source's own
            // GameObject.
            if (go == null)
            {
                go = source.gameObject;
            }

            var dest = (T)go.AddComponent(source.GetType());
            var type = source.GetType();
            // DeclaredOnly limits the copy to members declared on the source's exact type, so
            // members inherited from a base class are not copied. FlattenHierarchy affects only
            // static members, and these flags exclude static members.
            var bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Default | BindingFlags.DeclaredOnly | BindingFlags.FlattenHierarchy;
            if (source is MonoBehaviour)
            {
                // MonoBehaviours are copied field by field, private fields included;
                // reference-type fields end up pointing at the same objects as the source.
                var fieldInfos = type.GetFields(bindingFlags);
                foreach (var fieldInfo in fieldInfos)
                {
                    fieldInfo.SetValue(dest, fieldInfo.GetValue(source));
                }
            }
            else
            {
                // Other components are copied through properties that can be both read and
                // written, skipping any marked Obsolete. A property whose getter or setter throws
                // keeps the new component's value.
                var propInfos = type.GetProperties(bindingFlags);
                foreach (var propInfo in propInfos)
                {
                    if (!propInfo.CanWrite || !propInfo.CanRead)
                        continue;

                    if (propInfo.GetCustomAttributes(typeof(ObsoleteAttribute), true).Length > 0)
                        continue;

                    try
                    {
                        object targetObj = propInfo.GetValue(source, null);
                        propInfo.SetValue(dest, targetObj, null);
                    }
                    catch
                    {
                    }
                }
            }
            return dest;
        }

        public static T InstantiatePrefab<T>(this GameObject prefab, Transform parent)
        {
            // With instantiateInWorldSpace false, the prefab's local position, rotation and scale
            // are applied relative to the new parent.
            var go = Object.Instantiate(prefab, parent, false);
            // GetComponent looks only at the clone's root object.
            return go.GetComponent<T>();
        }

        public static GameObject InstantiatePrefab(this GameObject prefab, Transform parent)
        {
            return Object.Instantiate(prefab, parent, false);
        }

        public static T InstantiatePrefab<T>(this T source, Transform parent) where T : Component
        {
            var go = Object.Instantiate(source.gameObject, parent, false);
            return go.GetComponent<T>();
        }

        public static void SetLayer(this GameObject @this, string layer, bool includeChildren = true)
        {
            // NameToLayer returns -1 for a layer name that does not exist.
            @this.layer = LayerMask.NameToLayer(layer);
            // The recursive call uses the default includeChildren, so every descendant is updated,
            // not just direct children.
            if (includeChildren)
                foreach (Transform i in @this.transform)
                    SetLayer(i.gameObject, layer);
        }

        public static T GetCopyOf<T>(this Component comp, T other) where T : Component
        {
            Type type = comp.GetType();
            // Only an exact runtime type match is copied; a mismatch returns null and leaves comp
            // unchanged.
            if (type != other.GetType())
                return null;

            // Unlike Dublicate, only public members are copied: writable properties first,
            // skipping any that throw, then fields other than constants.
            var props = type.GetProperties();
            foreach (var propInfo in props)
            {
                if (!propInfo.CanWrite) continue;

                try
                {
                    propInfo.SetValue(comp, propInfo.GetValue(other, null), null);
                }
                catch
                {
                }
            }
            var fieldInfos = type.GetFields();
            foreach (var fieldInfo in fieldInfos)
                if (!fieldInfo.IsLiteral) fieldInfo.SetValue(comp, fieldInfo.GetValue(other));
            return comp as T;
        }

        public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
        {
            // If the runtime type of toAdd is not exactly T, GetCopyOf returns null while the
            // newly added T stays on go.
            return go.AddComponent<T>().GetCopyOf(toAdd);
        }

        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            var comp = go.GetComponent<T>();
            // Unity's overloaded null check also treats a destroyed component as missing.
            if (comp == null)
                comp = go.AddComponent<T>();
            return comp;
        }
    }
}
