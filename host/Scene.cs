// Part of the start program: plays Unity's scene loader, which creates a scene's objects and fills
// their serialized fields before Awake. Scenes and prefabs are not written, so each serialized field
// that points at a GameObject or a Component gets a fresh child object of that type.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>Length of the arrays that a serialized field gets.</summary>
    public static int ArrayLength = 6;

    /// <summary>
    /// Creates an inactive object holding T with all its serialized references filled; activating it
    /// runs Awake and OnEnable, as loading the scene would. The fields named in leaveEmpty stay null.
    /// </summary>
    public static T Build<T>(string name = null, Transform parent = null, params string[] leaveEmpty) where T : Component
    {
        return (T)Build(typeof(T), name ?? typeof(T).Name, parent, new HashSet<Type>(), leaveEmpty);
    }

    static Component Build(Type type, string name, Transform parent, HashSet<Type> building, string[] leaveEmpty = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        Component component = type == typeof(Transform) ? go.transform : Add(go, type);
        building.Add(type);
        Wire(component, building, leaveEmpty ?? new string[0]);
        building.Remove(type);
        return component;
    }

    static Component Add(GameObject go, Type type)
    {
        MethodInfo add = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type);
        return (Component)add.Invoke(go, null);
    }

    static void Wire(Component component, HashSet<Type> building, string[] leaveEmpty)
    {
        for (Type t = component.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(Fields))
            {
                if (!(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || field.IsDefined(typeof(HideInInspector), false)
                    || field.GetValue(component) != null || Array.IndexOf(leaveEmpty, field.Name) >= 0)
                {
                    continue;
                }
                object value = Create(field.FieldType, field.Name, component.transform, building);
                if (value != null)
                {
                    field.SetValue(component, value);
                }
            }
        }
    }

    static object Create(Type type, string name, Transform parent, HashSet<Type> building)
    {
        if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()))
        {
            Type element = type.GetElementType();
            Array array = Array.CreateInstance(element, ArrayLength);
            for (int i = 0; i < ArrayLength; i++)
            {
                array.SetValue(Create(element, name + i, parent, building), i);
            }
            return array;
        }
        if (type == typeof(GameObject))
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }
        // A reference back to a type being built (a button's neighbours) is left for the scene's own wiring.
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !IsBuilding(type, building))
        {
            Component component = Build(type, name, parent, building);
            component.gameObject.SetActive(true);
            return component;
        }
        return null;
    }

    static bool IsBuilding(Type type, HashSet<Type> building)
    {
        foreach (Type t in building)
        {
            if (type.IsAssignableFrom(t) || t.IsAssignableFrom(type))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>Sets a field, serialized or private, as the scene would.</summary>
    public static void Set(object target, string fieldName, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(fieldName, Fields);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + fieldName);
    }
}
