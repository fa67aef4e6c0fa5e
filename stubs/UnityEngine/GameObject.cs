// Stand-in for the Unity engine: GameObject, Component, Behaviour and Transform (hierarchy and activation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_activeSelf;
        internal string m_tag = "Untagged";
        internal bool m_dontDestroyOnLoad;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            m_activeSelf = active;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineLoop.Register(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is taken here, unlike Unity, which throws for a tag not defined in its
            // tag list.
            set { m_tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf || t.m_gameObject.m_destroyed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value)
            {
                return;
            }
            Transform parent = m_transform.m_parent;
            bool parentActive = parent == null || parent.m_gameObject.activeInHierarchy;
            m_activeSelf = value;
            if (!parentActive)
            {
                return;
            }
            if (value)
            {
                ActivateTree(this);
            }
            else
            {
                DeactivateTree(this);
            }
        }

        // First component assignable to T (classes, base classes and interfaces alike), or null.
        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            if (typeof(T) == typeof(Transform))
            {
                Debug.LogError("A GameObject already has a Transform.");
                return null;
            }
            T component = (T)Activator.CreateInstance(typeof(T), true);
            component.m_gameObject = this;
            m_components.Add(component);
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null)
            {
                EngineLoop.RegisterBehaviour(mb);
                if (activeInHierarchy)
                {
                    mb.Activate();
                }
            }
            return component;
        }

        // Awake/OnEnable for every behaviour of a tree that just became active in the hierarchy.
        internal static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_destroyed)
                {
                    mb.Activate();
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (child.m_parent == go.m_transform && child.m_gameObject.m_activeSelf)
                {
                    ActivateTree(child.m_gameObject);
                }
            }
        }

        // OnDisable (and the end of coroutines) for every running behaviour of a tree.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_destroyed)
                {
                    mb.Deactivate();
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                if (child.m_parent == go.m_transform)
                {
                    DeactivateTree(child.m_gameObject);
                }
            }
        }

        internal static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                CollectTree(child.m_gameObject, list);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.m_transform; }
        }

        public override string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_gameObject.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        // Unity 4 shortcut properties.
        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        // A member-wise copy with fresh engine state, for Instantiate.
        internal virtual Component CloneForInstantiate()
        {
            Component copy = (Component)MemberwiseClone();
            copy.m_destroyed = false;
            copy.m_gameObject = null;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                EnabledChanged();
            }
        }

        /// <summary>
        /// The body is empty here, so for a Behaviour class that does not override it, enabled is
        /// only a flag, while in Unity disabling a component such as a Camera stops what it does.
        /// </summary>
        internal virtual void EnabledChanged()
        {
        }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition = Vector3.zero;
        internal Vector3 m_localEulerAngles;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value); }
        }

        // Keeps the world position, as Unity does (world = parent's world position + local position here).
        public void SetParent(Transform newParent)
        {
            if (newParent == m_parent)
            {
                return;
            }
            for (Transform t = newParent; t != null; t = t.m_parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of its own descendant.");
                    return;
                }
            }
            GameObject go = m_gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 world = position;
            if (m_parent != null)
            {
                m_parent.m_children.Remove(this);
            }
            m_parent = newParent;
            if (newParent != null)
            {
                newParent.m_children.Add(this);
            }
            position = world;

            bool nowActive = go.activeInHierarchy;
            if (!wasActive && nowActive)
            {
                GameObject.ActivateTree(go);
            }
            else if (wasActive && !nowActive)
            {
                GameObject.DeactivateTree(go);
            }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count)
            {
                throw new UnityException("Transform child out of bounds");
            }
            return m_children[index];
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored here, unlike Unity, whose world position goes
            // through the parents' full transform.
            get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
            set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Quaternion localRotation
        {
            get { return new Quaternion { m_eulerAngles = m_localEulerAngles }; }
            set { m_localEulerAngles = value.m_eulerAngles; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localEulerAngles; }
            set { m_localEulerAngles = value; }
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
