// Stand-in for the Unity engine: Application, Screen, Resources, Caching and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_loadedLevelName = "";

        public static string loadedLevelName
        {
            get { return s_loadedLevelName; }
        }

        // No scene files exist: the old level's objects go at the end of the frame and EngineLoop.LevelLoaded
        // lets the start program build the new one.
        public static void LoadLevel(string name)
        {
            EngineLoop.RequestLevel(name);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineLoop.QuitRequested = true;
        }

        // GAME_DATA_DIR if set, otherwise <LocalApplicationData>/TVDance; created when missing.
        public static string persistentDataPath
        {
            get { return DataDirectory(); }
        }

        public static string dataPath
        {
            // Points at the same writable folder as persistentDataPath here, unlike Unity, where
            // dataPath is the folder holding the game's installed data.
            get { return DataDirectory(); }
        }

        public static int targetFrameRate = -1;

        public static bool runInBackground;

        private static string DataDirectory()
        {
            string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                string local = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(local))
                {
                    local = Path.GetTempPath();
                }
                dir = Path.Combine(local, "TVDance");
            }
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 1280 by 720 here, whatever the display, unlike Unity, which reports the
            // real screen or window size.
            get { return 1280; }
        }

        public static int height
        {
            get { return 720; }
        }

        /// <summary>
        /// A plain field here that changes nothing, unlike Unity, where setting it switches the
        /// display mode.
        /// </summary>
        public static bool fullScreen;
    }

    public static class Resources
    {
        // No resources are shipped, so nothing is ever found.
        public static Object Load(string path)
        {
            return null;
        }
    }

    public static class Caching
    {
        // Nothing is cached by the stand-in.
        public static bool CleanCache()
        {
            return true;
        }
    }

    // Strings kept in <persistentDataPath>/PlayerPrefs.json, written on every change, read lazily.
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static readonly object s_lock = new object();
        private static Dictionary<string, string> s_values;
        private static string s_file;

        private static Dictionary<string, string> Values()
        {
            string file = Path.Combine(Application.persistentDataPath, FileName);
            if (s_values == null || file != s_file)
            {
                s_file = file;
                s_values = new Dictionary<string, string>();
                if (File.Exists(file))
                {
                    try
                    {
                        Dictionary<string, string> read = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file));
                        if (read != null)
                        {
                            s_values = read;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + e.Message);
                    }
                }
            }
            return s_values;
        }

        private static void Write()
        {
            string temp = s_file + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(s_values));
            File.Move(temp, s_file, true);
        }

        public static void SetString(string key, string value)
        {
            lock (s_lock)
            {
                Values()[key] = value ?? "";
                Write();
            }
        }

        public static string GetString(string key)
        {
            lock (s_lock)
            {
                string value;
                return Values().TryGetValue(key, out value) ? value : "";
            }
        }

        public static bool HasKey(string key)
        {
            lock (s_lock)
            {
                return Values().ContainsKey(key);
            }
        }

        public static void DeleteAll()
        {
            lock (s_lock)
            {
                Values().Clear();
                Write();
            }
        }
    }
}
