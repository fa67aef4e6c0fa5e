// Stand-in for the Unity engine: MonoBehaviour (messages found by reflection, life cycle) and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only these eight messages are ever looked up and called; Unity also sends physics,
    /// rendering, GUI and application messages, and a method with such a name never runs in this
    /// stub.
    /// </summary>
    internal enum MessageKind
    {
        Awake,
        OnEnable,
        Start,
        FixedUpdate,
        Update,
        LateUpdate,
        OnDisable,
        OnDestroy
    }

    /// <summary>
    /// Stopping is narrower than in Unity: StopAllCoroutines is internal here
    /// (StopAllCoroutinesInternal), and there is no StopCoroutine taking an IEnumerator or a
    /// Coroutine, only the one taking a method name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private const BindingFlags MethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly string[] s_messageNames = Enum.GetNames(typeof(MessageKind));
        private static readonly Dictionary<Type, MethodInfo[]> s_messageCache = new Dictionary<Type, MethodInfo[]>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_coroutineCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal bool m_awoken;
        internal bool m_started;
        internal bool m_enableCalled;   // OnEnable ran and OnDisable has not: the behaviour is running.
        internal List<Coroutine> m_coroutines = new List<Coroutine>();
        private MethodInfo[] m_messages;

        // ---- messages ----

        private static MethodInfo[] MessagesOf(Type type)
        {
            MethodInfo[] methods;
            if (s_messageCache.TryGetValue(type, out methods))
            {
                return methods;
            }
            methods = new MethodInfo[s_messageNames.Length];
            for (int i = 0; i < s_messageNames.Length; i++)
            {
                // The most derived declaration wins, whatever its access.
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo found = null;
                    foreach (MethodInfo m in t.GetMethods(MethodFlags))
                    {
                        if (m.Name == s_messageNames[i] && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                    if (found != null)
                    {
                        methods[i] = found;
                        break;
                    }
                }
            }
            s_messageCache[type] = methods;
            return methods;
        }

        internal bool HasMessage(MessageKind kind)
        {
            if (m_messages == null)
            {
                m_messages = MessagesOf(GetType());
            }
            return m_messages[(int)kind] != null;
        }

        // Calls a message now; an exception is logged and does not escape (as in Unity).
        internal void SendMessageNow(MessageKind kind)
        {
            if (!HasMessage(kind))
            {
                return;
            }
            try
            {
                object result = m_messages[(int)kind].Invoke(this, null);
                if (kind == MessageKind.Start && result is IEnumerator)
                {
                    StartCoroutineInternal((IEnumerator)result, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // The GameObject is (or became) active in the hierarchy: Awake once, then OnEnable if enabled.
        internal void Activate()
        {
            if (m_destroyed)
            {
                return;
            }
            if (!m_awoken)
            {
                m_awoken = true;
                SendMessageNow(MessageKind.Awake);
            }
            if (m_enabled && !m_enableCalled && !m_destroyed && gameObject.activeInHierarchy)
            {
                m_enableCalled = true;
                SendMessageNow(MessageKind.OnEnable);
            }
        }

        // The GameObject left the hierarchy's active part: coroutines end, OnDisable if it was running.
        internal void Deactivate()
        {
            StopAllCoroutinesInternal();
            if (m_enableCalled)
            {
                m_enableCalled = false;
                SendMessageNow(MessageKind.OnDisable);
            }
        }

        internal override void EnabledChanged()
        {
            if (!m_awoken || m_destroyed || !gameObject.activeInHierarchy)
            {
                return;
            }
            if (m_enabled && !m_enableCalled)
            {
                m_enableCalled = true;
                SendMessageNow(MessageKind.OnEnable);
            }
            else if (!m_enabled && m_enableCalled)
            {
                m_enableCalled = false;
                SendMessageNow(MessageKind.OnDisable);
            }
        }

        internal override Component CloneForInstantiate()
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneForInstantiate();
            copy.m_awoken = false;
            copy.m_started = false;
            copy.m_enableCalled = false;
            copy.m_coroutines = new List<Coroutine>();
            return copy;
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutineInternal(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = FindCoroutineMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name + ".");
                return null;
            }
            if (!CanStartCoroutine())
            {
                return null;
            }
            IEnumerator routine;
            try
            {
                object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
                routine = (IEnumerator)method.Invoke(this, args);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
            return StartCoroutineInternal(routine, methodName);
        }

        // Stops every coroutine started by that name on this component.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_coroutines.ToArray())
            {
                if (c.m_methodName == methodName)
                {
                    c.Stop();
                }
            }
        }

        internal void StopAllCoroutinesInternal()
        {
            foreach (Coroutine c in m_coroutines.ToArray())
            {
                c.Stop();
            }
        }

        private bool CanStartCoroutine()
        {
            if (m_destroyed || m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                string objName = m_gameObject == null ? GetType().Name : m_gameObject.name;
                Debug.LogError("Coroutine couldn't be started because the game object '" + objName + "' is inactive!");
                return false;
            }
            return true;
        }

        internal Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (!CanStartCoroutine())
            {
                return null;
            }
            Coroutine c = new Coroutine(this, methodName, routine);
            m_coroutines.Add(c);
            EngineLoop.AddCoroutine(c);
            c.Step();
            return c;
        }

        private static MethodInfo FindCoroutineMethod(Type type, string methodName)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_coroutineCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                s_coroutineCache[type] = byName;
            }
            MethodInfo method;
            if (byName.TryGetValue(methodName, out method))
            {
                return method;
            }
            for (Type t = type; t != null && method == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(MethodFlags))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    {
                        method = m;
                        break;
                    }
                }
            }
            byName[methodName] = method;
            return method;
        }
    }

    /// <summary>
    /// Unity's WaitForEndOfFrame and WaitForFixedUpdate have no counterpart here; a yielded object
    /// other than WaitForSeconds, WWW, a Coroutine or an IEnumerator resumes the coroutine in the
    /// next frame, as yield null does.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    // A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly string m_methodName;
        internal bool m_finished;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_wait;
        private int m_waitFrame;
        private double m_waitUntil;

        internal Coroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            m_owner = owner;
            m_methodName = methodName;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_finished = true;
            m_owner.m_coroutines.Remove(this);
        }

        // Ready to resume: never in the frame it yielded; then per what it yielded.
        internal bool IsReady()
        {
            if (m_finished || EngineLoop.s_frameCount <= m_waitFrame)
            {
                return false;
            }
            if (m_wait is WaitForSeconds)
            {
                return EngineLoop.s_time >= m_waitUntil - 1e-6;
            }
            if (m_wait is WWW)
            {
                return ((WWW)m_wait).isDone;
            }
            if (m_wait is Coroutine)
            {
                return ((Coroutine)m_wait).m_finished;
            }
            return true;
        }

        // Runs the coroutine up to its next yield (or its end).
        internal void Step()
        {
            while (!m_finished)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_finished)
                {
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    m_stack.Push((IEnumerator)yielded);
                    continue;
                }
                m_wait = yielded;
                m_waitFrame = EngineLoop.s_inFrame ? EngineLoop.s_frameCount : EngineLoop.s_frameCount - 1;
                if (yielded is WaitForSeconds)
                {
                    m_waitUntil = EngineLoop.s_time + ((WaitForSeconds)yielded).m_seconds;
                }
                return;
            }
        }
    }
}
