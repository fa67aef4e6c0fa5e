using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 输入：把遥控器、键盘和跳舞毯的按键转成KeyType。
/// 菜单按键（方向和确定）发给BoardKeyDown，毯子上的九个踏板发给BlanketKeyDown。
/// 跳舞毯按小键盘排列：7 8 9 / 4 5 6 / 1 2 3。
/// </summary>
public class Interactive : MonoBehaviour
{
    public enum KeyType
    {
        Up,
        Down,
        Left,
        Right,
        Enter,
        UpperLeft,
        UpperRight,
        LowerLeft,
        LowerRight,
        Middle
    }

    private static Interactive _instance;
    public static Interactive instance
    {
        get { return _instance; }
    }

    public Action<KeyType> BoardKeyDown;
    public Action<KeyType> BlanketKeyDown;

    //菜单按键
    static readonly Dictionary<KeyCode, KeyType> boardKeys = new Dictionary<KeyCode, KeyType>
    {
        { KeyCode.UpArrow, KeyType.Up },
        { KeyCode.DownArrow, KeyType.Down },
        { KeyCode.LeftArrow, KeyType.Left },
        { KeyCode.RightArrow, KeyType.Right },
        { KeyCode.Return, KeyType.Enter },
        { KeyCode.KeypadEnter, KeyType.Enter },
    };

    //跳舞毯踏板
    static readonly Dictionary<KeyCode, KeyType> blanketKeys = new Dictionary<KeyCode, KeyType>
    {
        { KeyCode.Keypad7, KeyType.UpperLeft },
        { KeyCode.Keypad8, KeyType.Up },
        { KeyCode.Keypad9, KeyType.UpperRight },
        { KeyCode.Keypad4, KeyType.Left },
        { KeyCode.Keypad5, KeyType.Middle },
        { KeyCode.Keypad6, KeyType.Right },
        { KeyCode.Keypad1, KeyType.LowerLeft },
        { KeyCode.Keypad2, KeyType.Down },
        { KeyCode.Keypad3, KeyType.LowerRight },
    };

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        KeyDown(boardKeys, BoardKeyDown);
        KeyDown(blanketKeys, BlanketKeyDown);
    }

    static void KeyDown(Dictionary<KeyCode, KeyType> keys, Action<KeyType> keyDown)
    {
        foreach (var key in keys)
        {
            if (Input.GetKeyDown(key.Key) && keyDown != null)
            {
                keyDown(key.Value);
            }
        }
    }
}
