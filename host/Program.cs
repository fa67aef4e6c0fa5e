// The start: plays Unity's part for the game's first scene. It creates the persistent objects the
// game reaches at start-up, then runs the frame loop; keys typed in the console go to Input.
using System;
using System.Threading;
using UnityEngine;

public static class FirstScene
{
    /// <summary>Creates and activates the first scene's objects, in the order their Awakes need.</summary>
    public static void Build()
    {
        Activate(Scene.Build<Interactive>());
        Activate(Scene.Build<TipCanvas>());
        Activate(Scene.Build<UmengManager>());
        Activate(Scene.Build<AliManager>());
        Activate(Scene.Build<FileTool>());
        Activate(Scene.Build<LoadManager>());
        Activate(Scene.Build<MainUI>(null, null, "myHallUI", "myWaitingRoomUI"));
        Sound sound = Scene.Build<Sound>();
        Scene.Set(sound, "m_musicPlayer", Scene.Build<MusicPlayer>("MusicPlayer", sound.transform).gameObject);
        Activate(sound);
        Activate(Scene.Build<NetConnection>());
    }

    static void Activate(Component component)
    {
        component.gameObject.SetActive(true);
    }
}

static class Program
{
    static void Main()
    {
        FirstScene.Build();
        DataCenter.SC_Config += data => Debug.Log("config: status " + data.status);
        DataCenter.SC_GusterSongConfig += data => Debug.Log("guest catalogue: " + (data.info == null ? 0 : data.info.Count) + " songs of " + data.totalPage + " pages");
        DataCenter.SC_AutoLogin += data => Debug.Log("auto-login: status " + data.status);
        new Thread(ReadKeys) { IsBackground = true }.Start();

        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        long frames = 0;
        while (!EngineLoop.QuitRequested)
        {
            EngineLoop.Frame();
            frames++;
            int wait = (int)(frames * EngineLoop.DeltaTime * 1000 - clock.ElapsedMilliseconds);
            if (wait > 0)
            {
                Thread.Sleep(wait);
            }
        }
        MySocket.instance.DisConnect();
        Environment.Exit(0);
    }

    /// <summary>
    /// Arrows, Enter and Escape (the remote's Back) as they are; the digits 1-9 are the dance mat's
    /// panels on the numeric keypad. With input redirected, each line names a KeyCode (e.g. Keypad5).
    /// </summary>
    static void ReadKeys()
    {
        if (Console.IsInputRedirected)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                KeyCode code;
                if (Enum.TryParse(line.Trim(), true, out code))
                {
                    Input.PressKey(code);
                }
            }
            return;
        }
        while (true)
        {
            ConsoleKeyInfo key = Console.ReadKey(true);
            switch (key.Key)
            {
                case ConsoleKey.UpArrow: Input.PressKey(KeyCode.UpArrow); break;
                case ConsoleKey.DownArrow: Input.PressKey(KeyCode.DownArrow); break;
                case ConsoleKey.LeftArrow: Input.PressKey(KeyCode.LeftArrow); break;
                case ConsoleKey.RightArrow: Input.PressKey(KeyCode.RightArrow); break;
                case ConsoleKey.Enter: Input.PressKey(KeyCode.Return); break;
                case ConsoleKey.Escape: Input.PressKey(KeyCode.Escape); break;
                default:
                    if (key.KeyChar >= '0' && key.KeyChar <= '9')
                    {
                        Input.PressKey(KeyCode.Keypad0 + (key.KeyChar - '0'));
                    }
                    break;
            }
        }
    }
}
