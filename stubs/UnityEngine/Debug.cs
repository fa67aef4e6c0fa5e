// Stand-in for the Unity engine: Debug (console logging), the inspector attributes and GUI (no immediate-mode GUI is drawn).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("[Warning] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[Error] " + message);
        }

        // An exception caught by the engine: message and stack.
        internal static void LogException(Exception e)
        {
            LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public static class GUI
    {
        // Nothing is drawn, so a button is never clicked.
        public static bool Button(Rect position, string text)
        {
            return false;
        }
    }
}
