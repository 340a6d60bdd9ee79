// The player's helpers for building scenes and prefabs in code: plain objects, components, and a filler
// that gives a script's unset inspector fields blank child objects, as an artist would wire them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Build
{
    public static GameObject Obj(string name, GameObject parent = null, Vector3 localPosition = default)
    {
        GameObject go = new GameObject(name);
        if (parent)
            go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component, new() => go.AddComponent<T>();

    public static T Add<T>(GameObject go, Action<T> setup) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        setup(c);
        return c;
    }

    /// <summary>Builds a prefab: an object outside the scene that Resources.Load hands out.</summary>
    public static GameObject Prefab(string path, Func<GameObject> build)
    {
        GameObject prefab = null;
        Host.Build(() =>
        {
            prefab = build();
            Host.RegisterPrefab(path, prefab);
        });
        return prefab;
    }

    public static GameObject Template(Func<GameObject> build) => Prefab("Templates/" + Guid.NewGuid(), build);

    static bool IsScriptType(Type t) => t.Assembly.GetName().Name == "Assembly-CSharp" || t.Assembly.GetName().Name == "Assembly-CSharp-firstpass";

    /// <summary>
    /// Gives every unset public field of the script a blank object: a child named after the field for a
    /// GameObject, and for an engine component or an NGUI widget one under a container of its own (bars
    /// are shown and hidden through their parent), a blank asset for a sprite, clip or material, and
    /// arrays of the given sizes. Fields of the game's own scripts and of the vehicle assets stay for the
    /// builder to wire.
    /// </summary>
    public static T Fill<T>(T script, params (string field, int size)[] sizes) where T : Component
    {
        FillObject(script, script.GetType(), script.gameObject, sizes.ToDictionary(s => s.field, s => s.size), 0);
        return script;
    }

    static void FillObject(object target, Type type, GameObject owner, Dictionary<string, int> sizes, int depth)
    {
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!IsScriptType(f.DeclaringType))
                continue;
            object value = f.GetValue(target);
            Type ft = f.FieldType;
            if (ft.IsArray)
            {
                Type et = ft.GetElementType();
                Array array = value as Array;
                int size = sizes.TryGetValue(f.Name, out int s) ? s : array?.Length ?? 0;
                if (array == null || array.Length != size)
                {
                    Array resized = Array.CreateInstance(et, size);
                    if (array != null)
                        Array.Copy(array, resized, Math.Min(array.Length, size));
                    array = resized;
                    f.SetValue(target, array);
                }
                for (int i = 0; i < array.Length; i++)
                    if (array.GetValue(i) == null || (array.GetValue(i) is UnityEngine.Object o && !o))
                        array.SetValue(Blank(et, f.Name + i, owner, sizes, depth), i);
            }
            else if (value == null || (value is UnityEngine.Object uo && !uo))
            {
                object made = Blank(ft, f.Name, owner, sizes, depth);
                if (made != null)
                    f.SetValue(target, made);
            }
        }
    }

    static object Blank(Type type, string name, GameObject owner, Dictionary<string, int> sizes, int depth)
    {
        if (type == typeof(GameObject))
            return Obj(name, owner);
        if (type == typeof(Transform))
            return Obj(name, owner).transform;
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && (type.Assembly == typeof(GameObject).Assembly || type.Assembly == typeof(UILabel).Assembly && type.Name.StartsWith("UI")))
            return Obj(name, Obj(name + "Root", owner)).AddComponent(type);
        if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Texture2D) || type == typeof(Texture))
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && IsScriptType(type) && type.GetConstructor(Type.EmptyTypes) != null)
        {
            object made = Activator.CreateInstance(type);
            FillObject(made, type, owner, sizes, depth + 1);
            return made;
        }
        return null;
    }
}
