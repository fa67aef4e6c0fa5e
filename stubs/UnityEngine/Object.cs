// Stand-in for the Unity engine: Object, the base of every engine object (fake null, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        private string m_name = "";

        /// <summary>
        /// Reading or setting the name of a destroyed object just uses m_name here, unlike Unity,
        /// which throws a MissingReferenceException for a destroyed object.
        /// </summary>
        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        // Unity's "fake null": a destroyed object compares equal to null.
        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(other, null))
            {
                return IsNull(this);
            }
            Object o = other as Object;
            if (ReferenceEquals(o, null))
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Uses the short type name, as in "Player (GameObject)", while Unity's ToString shows the
        /// full type name, as in "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        // ---- Instantiate ----

        // Copies the GameObject tree of a GameObject or Component; returns the copy of what was given.
        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot;
            if (original is GameObject)
            {
                sourceRoot = (GameObject)original;
            }
            else if (original is Component)
            {
                sourceRoot = ((Component)original).gameObject;
            }
            else
            {
                // Unity also instantiates other objects such as ScriptableObjects and has
                // overloads taking a parent, position and rotation or returning T; this stub
                // copies only GameObject trees and always returns Object, which callers must cast.
                throw new ArgumentException("Instantiate supports only GameObjects and Components here.");
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> copiedComponents = new List<Component>();
            GameObject copyRoot = CopyTree(sourceRoot, null, map, copiedComponents);
            copyRoot.name = sourceRoot.name + "(Clone)";

            foreach (Component c in copiedComponents)
            {
                RemapFields(c, map);
            }

            // The copy is a new root: run Awake/OnEnable if it is active.
            if (copyRoot.activeSelf)
            {
                GameObject.ActivateTree(copyRoot);
            }

            object result;
            map.TryGetValue(original, out result);
            return (Object)result;
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> copied)
        {
            GameObject copy = new GameObject(source.name, source.m_activeSelf);
            copy.m_tag = source.m_tag;
            map[source] = copy;

            Transform st = source.transform;
            Transform ct = copy.transform;
            // The new root keeps the original's world position; children keep their local one.
            ct.m_localPosition = parent == null ? st.position : st.m_localPosition;
            ct.m_localEulerAngles = st.m_localEulerAngles;
            ct.m_localScale = st.m_localScale;
            map[st] = ct;
            if (parent != null)
            {
                ct.m_parent = parent;
                parent.m_children.Add(ct);
            }

            foreach (Component sc in source.m_components)
            {
                if (sc is Transform)
                {
                    continue;
                }
                Component cc = sc.CloneForInstantiate();
                cc.m_gameObject = copy;
                copy.m_components.Add(cc);
                map[sc] = cc;
                copied.Add(cc);
                MonoBehaviour mb = cc as MonoBehaviour;
                if (mb != null)
                {
                    EngineLoop.RegisterBehaviour(mb);
                }
            }

            foreach (Transform child in st.m_children.ToArray())
            {
                CopyTree(child.gameObject, ct, map, copied);
            }
            return copy;
        }

        private static readonly Dictionary<Type, FieldInfo[]> s_fieldCache = new Dictionary<Type, FieldInfo[]>();

        // The game's own fields of a component type (engine bookkeeping fields are left out).
        private static FieldInfo[] GameFields(Type type)
        {
            FieldInfo[] fields;
            if (s_fieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            Assembly engine = typeof(Object).Assembly;
            for (Type t = type; t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && f.FieldType != typeof(string))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            s_fieldCache[type] = fields;
            return fields;
        }

        // Points the copied component's references into the copied tree; arrays and List<T> get their own copy.
        private static void RemapFields(Component c, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in GameFields(c.GetType()))
            {
                object value = f.GetValue(c);
                if (value == null)
                {
                    continue;
                }
                object mapped;
                if (value is Delegate)
                {
                    // Event subscribers are not copied, as Unity does not serialize delegates.
                    f.SetValue(c, null);
                }
                else if (map.TryGetValue(value, out mapped))
                {
                    f.SetValue(c, mapped);
                }
                else if (value is Array)
                {
                    Array array = (Array)((Array)value).Clone();
                    if (array.Rank == 1)
                    {
                        for (int i = 0; i < array.Length; i++)
                        {
                            object item = array.GetValue(i);
                            if (item != null && map.TryGetValue(item, out mapped))
                            {
                                array.SetValue(mapped, i);
                            }
                        }
                    }
                    f.SetValue(c, array);
                }
                else if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList list = (IList)Activator.CreateInstance(value.GetType(), value);
                    for (int i = 0; i < list.Count; i++)
                    {
                        object item = list[i];
                        if (item != null && map.TryGetValue(item, out mapped))
                        {
                            list[i] = mapped;
                        }
                    }
                    f.SetValue(c, list);
                }
            }
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        // Destroyed at the end of the frame (after the delay); at once when called outside a frame with no delay.
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target))
            {
                return;
            }
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null)
            {
                return;
            }
            // The flag is set even when the object has a parent; Unity only warns for a child
            // object and does not keep it across scene loads.
            go.m_dontDestroyOnLoad = true;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects: " + go.name);
            }
        }

        // Destroys now: OnDisable for running behaviours, OnDestroy for awoken ones, then detaches.
        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    GameObject.DeactivateTree(go);
                }
                List<GameObject> tree = new List<GameObject>();
                GameObject.CollectTree(go, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_awoken && !mb.m_destroyed)
                        {
                            mb.StopAllCoroutinesInternal();
                            mb.SendMessageNow(MessageKind.OnDestroy);
                        }
                    }
                }
                Transform parent = go.transform.m_parent;
                if (parent != null)
                {
                    parent.m_children.Remove(go.transform);
                    go.transform.m_parent = null;
                }
                foreach (GameObject g in tree)
                {
                    g.m_destroyed = true;
                    foreach (Component c in g.m_components)
                    {
                        c.m_destroyed = true;
                    }
                }
                return;
            }

            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of " + comp.gameObject.name + ". Destroy the GameObject instead.");
                    return;
                }
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null)
                {
                    mb.StopAllCoroutinesInternal();
                    if (mb.m_enableCalled)
                    {
                        mb.m_enableCalled = false;
                        mb.SendMessageNow(MessageKind.OnDisable);
                    }
                    if (mb.m_awoken)
                    {
                        mb.SendMessageNow(MessageKind.OnDestroy);
                    }
                }
                comp.gameObject.m_components.Remove(comp);
                comp.m_destroyed = true;
                return;
            }

            obj.m_destroyed = true;
        }
    }
}
