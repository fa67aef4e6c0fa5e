// Stand-in for the Unity engine: Input (keys pressed by the start program or a test) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The values here follow declaration order (Backspace is 1, Return 2), unlike Unity's KeyCode
    /// where Backspace is 8 and Return 13, so casting a key to int gives other numbers; only these
    /// keys exist.
    /// </summary>
    public enum KeyCode
    {
        None,
        Backspace,
        Return,
        Escape,
        Space,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        KeypadEnter,
        Keypad0,
        Keypad1,
        Keypad2,
        Keypad3,
        Keypad4,
        Keypad5,
        Keypad6,
        Keypad7,
        Keypad8,
        Keypad9,
        Alpha0,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        Joystick1Button0,
        Joystick1Button1,
        Joystick1Button2,
        Joystick1Button3,
        Joystick1Button4,
        Joystick1Button5,
        Joystick1Button6,
        Joystick1Button7,
        Joystick1Button8,
        Joystick1Button9,
        Joystick1Button10,
        Joystick1Button11,
        Joystick1Button12,
        Joystick1Button13,
        Joystick1Button14,
        Joystick1Button15,
        Joystick1Button16,
        Joystick1Button17,
        Joystick1Button18,
        Joystick1Button19
    }

    public static class Input
    {
        private static readonly object s_lock = new object();
        private static readonly HashSet<KeyCode> s_pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_down = new HashSet<KeyCode>();

        public static bool multiTouchEnabled;

        // Thread-safe: the key is "down" during the next frame that runs, then cleared at its end.
        public static void PressKey(KeyCode key)
        {
            lock (s_lock)
            {
                s_pressed.Add(key);
            }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_down.Contains(key);
        }

        internal static void BeginFrame()
        {
            lock (s_lock)
            {
                s_down.UnionWith(s_pressed);
                s_pressed.Clear();
            }
        }

        internal static void EndFrame()
        {
            s_down.Clear();
        }

        internal static void Clear()
        {
            lock (s_lock)
            {
                s_pressed.Clear();
                s_down.Clear();
            }
        }
    }
}
