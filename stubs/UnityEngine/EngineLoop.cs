// Stand-in for the Unity engine: the frame loop (EngineLoop) that the start program and tests drive, and Time.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Engine time added by each frame; time does not follow the wall clock.
        public static float DeltaTime = 1f / 60f;

        // Raised at the end of the frame in which Application.LoadLevel was called (or at once outside a frame),
        // after the old level's objects are gone, so the start program or a test can build the new level.
        public static event Action<string> LevelLoaded;

        // Set by Application.Quit.
        public static bool QuitRequested;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, double>> s_destroys = new List<KeyValuePair<Object, double>>();
        private static string s_pendingLevel;

        internal static bool s_inFrame;
        internal static int s_frameCount;
        internal static double s_time;
        internal static float s_deltaTime = DeltaTime;

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static void RegisterBehaviour(MonoBehaviour mb)
        {
            s_behaviours.Add(mb);
        }

        internal static void AddCoroutine(Coroutine c)
        {
            s_coroutines.Add(c);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            // Outside a frame, a zero-delay destroy happens at once here, while Unity always puts
            // off Destroy until the end of the current frame.
            if (!s_inFrame && delay <= 0f)
            {
                Object.DestroyNow(obj);
                return;
            }
            s_destroys.Add(new KeyValuePair<Object, double>(obj, s_time + delay));
        }

        internal static void RequestLevel(string levelName)
        {
            if (s_inFrame)
            {
                s_pendingLevel = levelName;
            }
            else
            {
                LoadLevelNow(levelName);
            }
        }

        // Destroys every root object not marked DontDestroyOnLoad, then raises LevelLoaded.
        private static void LoadLevelNow(string levelName)
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_dontDestroyOnLoad)
                {
                    Object.DestroyNow(go);
                }
            }
            s_objects.RemoveAll(g => g.m_destroyed);
            Application.s_loadedLevelName = levelName;
            Debug.Log("Loaded level " + levelName);
            Action<string> handler = LevelLoaded;
            if (handler != null)
            {
                try
                {
                    handler(levelName);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void Call(MonoBehaviour[] behaviours, MessageKind kind)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_started && mb.m_enableCalled && !mb.m_destroyed && mb.HasMessage(kind))
                {
                    mb.SendMessageNow(kind);
                }
            }
        }

        // Runs one frame: Start, FixedUpdate, Update, coroutines, LateUpdate, then the end-of-frame work.
        public static void Frame()
        {
            s_inFrame = true;
            s_deltaTime = DeltaTime;
            Input.BeginFrame();
            try
            {
                s_objects.RemoveAll(g => g.m_destroyed);
                s_behaviours.RemoveAll(b => b.m_destroyed);
                MonoBehaviour[] behaviours = s_behaviours.ToArray();

                foreach (MonoBehaviour mb in behaviours)
                {
                    if (!mb.m_started && mb.m_enableCalled && !mb.m_destroyed)
                    {
                        mb.m_started = true;
                        mb.SendMessageNow(MessageKind.Start);
                    }
                }

                // FixedUpdate runs exactly once per frame here, unlike Unity, which runs it zero
                // or more times per frame on its own fixed timestep.
                Call(behaviours, MessageKind.FixedUpdate);
                Call(behaviours, MessageKind.Update);

                foreach (Coroutine c in s_coroutines.ToArray())
                {
                    if (c.IsReady())
                    {
                        c.Step();
                    }
                }
                s_coroutines.RemoveAll(c => c.m_finished);

                Call(behaviours, MessageKind.LateUpdate);

                EndOfFrame();
            }
            finally
            {
                Input.EndFrame();
                s_frameCount++;
                s_time += s_deltaTime;
                s_inFrame = false;
            }
        }

        private static void EndOfFrame()
        {
            if (s_destroys.Count > 0)
            {
                List<Object> due = new List<Object>();
                for (int i = 0; i < s_destroys.Count; i++)
                {
                    if (s_destroys[i].Value <= s_time + 1e-6)
                    {
                        due.Add(s_destroys[i].Key);
                        s_destroys.RemoveAt(i);
                        i--;
                    }
                }
                foreach (Object obj in due)
                {
                    Object.DestroyNow(obj);
                }
            }

            if (s_pendingLevel != null)
            {
                string level = s_pendingLevel;
                s_pendingLevel = null;
                LoadLevelNow(level);
            }
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // Runs frames until done() is true (checked before each frame) or realSeconds of wall clock pass.
        public static bool RunUntil(Func<bool> done, float realSeconds = 10f)
        {
            Stopwatch watch = Stopwatch.StartNew();
            int frames = 0;
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds >= realSeconds)
                {
                    return done();
                }
                Frame();
                frames++;
                if (frames % 4 == 0)
                {
                    Thread.Sleep(1);
                }
            }
            return true;
        }

        // Drops every object (persistent ones too) without calling their messages, and starts time over.
        public static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            foreach (Coroutine c in s_coroutines)
            {
                c.m_finished = true;
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_coroutines.Clear();
            s_destroys.Clear();
            s_pendingLevel = null;
            Input.Clear();
            QuitRequested = false;
            Application.s_loadedLevelName = "";
            s_time = 0;
            s_frameCount = 0;
            s_deltaTime = DeltaTime;
        }
    }

    public static class Time
    {
        // Engine time at the start of the current frame.
        public static float time
        {
            get { return (float)EngineLoop.s_time; }
        }

        public static float deltaTime
        {
            get { return EngineLoop.s_inFrame ? EngineLoop.s_deltaTime : EngineLoop.DeltaTime; }
        }
    }
}
