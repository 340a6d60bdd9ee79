// Plain stand-in of the Unity engine: Instantiate's deep copy. A GameObject is copied with its children,
// components and their fields; references inside the copied hierarchy point at the copies, and
// serializable plain classes are copied too, as Unity's serialization does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate copies the hierarchy inside Host.Build, so the copies get Awake and OnEnable
    /// only after all of it exists. CopyObject fills a map from each original object, transform and
    /// component to its copy. RemapFields then walks each copied component's fields, swapping
    /// mapped references and copying arrays, lists and serializable non-System classes through the
    /// same map, so shared and cyclic references stay shared.
    /// </summary>
    static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                return original == null ? null : original.ShallowCopy();
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = null;
            Host.Build(() =>
            {
                copy = CopyObject(source, map);
                copy.name = source.name + "(Clone)";
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
                copy.transform.localScale = source.transform.lossyScale;
                foreach (object made in new List<object>(map.Values))
                    if (made is Component c && !(c is Transform))
                        RemapFields(c, c.GetType(), map);
                if (position.HasValue)
                    copy.transform.position = position.Value;
                if (rotation.HasValue)
                    copy.transform.rotation = rotation.Value;
            });
            return (Object)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.selfActive = source.selfActive;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || !c.Alive)
                    continue;
                Component made = (Component)c.ShallowCopy();
                made.gameObject = copy;
                if (made is MonoBehaviour b)
                    b.started = false;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyObject(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void RemapFields(object target, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string))
                        continue;
                    object value = f.GetValue(target);
                    object mapped = Remap(value, map);
                    if (!ReferenceEquals(mapped, value))
                        f.SetValue(target, mapped);
                }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate)
                return value;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            Type type = value.GetType();
            if (value is Object)
                return value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                map[value] = copy;
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                    copy.Add(Remap(item, map));
                return copy;
            }
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(Dictionary<,>) || type.GetGenericTypeDefinition() == typeof(HashSet<>)))
                return map[value] = Activator.CreateInstance(type, value);
            if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace?.StartsWith("System") != true)
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
                map[value] = copy;
                RemapFields(copy, type, map);
                return copy;
            }
            return value;
        }
    }
}
