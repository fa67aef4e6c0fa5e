using System;
using System.Collections.Generic;
using UnityEngine;
using static GameTest;

/// <summary>
/// The "DanceStage" level's objects as its scene holds them: GameController with the note pool
/// (GameKey and its KeyIcon prefab), the camera (with the Animation it plays), the dancers and the
/// round's UI (score, state, end, buttons and exit panels); the lanes (KeyIconPanelMgr), the climax
/// effects, the song banner, the name tags and the stage.
///
/// Use from a GameTest: <c>Levels["DanceStage"] = () => dance = DanceScene.Build();</c>.
/// <c>Dance(...)</c> plays the notes of GameVO.songData on the mat at the frames given.
/// </summary>
public class DanceScene
{
    public GameController Controller;
    public GameUI UI;
    public GameScorePanel Scores;
    public GameEndPanel End;
    public GameBtnsPanel Buttons;
    public GameExitPanel Exit;
    public RoleController Roles;

    public static DanceScene Build()
    {
        DanceScene s = new DanceScene();
        Activate(Scene.Build<EffectsController>());
        Activate(Lanes());

        GameController c = Scene.Build<GameController>();
        c.myGameKey.myKeyIconPre = Scene.Build<KeyIcon>("KeyIconPre").gameObject;
        c.myCamera.gameObject.AddComponent<Camera>();
        c.myCamera.gameObject.AddComponent<Animation>();
        GameUI ui = c.myGameUI;
        ui.myGameEndPanel.gameObject.AddComponent<TweenAlpha>();
        ui.myGameEndPanel.gameObject.SetActive(false);
        ui.myExitPanel.myMaskTween.gameObject.SetActive(false);
        ui.myExitPanel.myEnsureBtn.myRightButton = ui.myExitPanel.myCancelBtn;
        ui.myExitPanel.myCancelBtn.myLeftButton = ui.myExitPanel.myEnsureBtn;
        ui.myBtnsPanel.myPartnerBtn.myRightButton = ui.myBtnsPanel.myExitBtn;
        ui.myBtnsPanel.myExitBtn.myLeftButton = ui.myBtnsPanel.myPartnerBtn;
        for (int i = 1; i < ui.myScorePanel.myAllItems.Length; i++)
        {
            ui.myScorePanel.myAllItems[i].gameObject.SetActive(false);
        }
        Activate(c);

        Activate(Scene.Build<GameInfoTipPanel>());
        Activate(Scene.Build<RoleInfo>());
        Activate(Scene.Build<GameStage>());

        s.Controller = c;
        s.UI = ui;
        s.Scores = ui.myScorePanel;
        s.End = ui.myGameEndPanel;
        s.Buttons = ui.myBtnsPanel;
        s.Exit = ui.myExitPanel;
        s.Roles = c.myRoleController;
        return s;
    }

    /// <summary>The lanes: targets, tracks, lane circles (each a sprite) and the combo digits.</summary>
    static KeyIconPanelMgr Lanes()
    {
        KeyIconPanelMgr lanes = Scene.Build<KeyIconPanelMgr>();
        foreach (KeyCircleContorl circle in new[] { lanes.m_upKeyCircleContorl, lanes.m_downKeyCircleContorl, lanes.m_leftKeyCircleContorl, lanes.m_rightKeyCircleContorl })
        {
            circle.gameObject.AddComponent<UISprite>();
        }
        UISprite[] digits = new UISprite[3];
        for (int i = 0; i < digits.Length; i++)
        {
            digits[i] = Activate(Scene.Build<UISprite>("Combo" + i, lanes.transform));
        }
        Scene.Set(lanes, "m_comboSprites", digits);
        return lanes;
    }

    /// <summary>The end panel alone (hidden), as GameUI holds it.</summary>
    public static GameEndPanel BuildEndPanel()
    {
        GameEndPanel end = Scene.Build<GameEndPanel>();
        end.gameObject.AddComponent<TweenAlpha>();
        return end;
    }

    /// <summary>The mat keys (numeric keypad) that a one-key note of this type takes.</summary>
    public static readonly Dictionary<KeyIconData.BasicType, KeyCode> Pad = new Dictionary<KeyIconData.BasicType, KeyCode>
    {
        { KeyIconData.BasicType.Up, KeyCode.Keypad8 },
        { KeyIconData.BasicType.Down, KeyCode.Keypad2 },
        { KeyIconData.BasicType.Left, KeyCode.Keypad4 },
        { KeyIconData.BasicType.Right, KeyCode.Keypad6 },
        { KeyIconData.BasicType.Middle, KeyCode.Keypad5 },
    };

    /// <summary>
    /// Once the music has begun, runs the round frame by frame: presses[i] = (note, frames, key)
    /// presses key on the mat that many frames after note (index in GameVO.songData.allKeyIcons)
    /// appeared; then runs until every note has been judged or missed. A note of a one-key type
    /// pressed with KeyCode.None takes its own key.
    /// </summary>
    public static void Dance(params (int note, int frames, KeyCode key)[] presses)
    {
        List<KeyIconData> notes = GameVO.songData.allKeyIcons;
        if (!EngineLoop.RunUntil(() => GameController.musicBeginTime > 0, 30f))
        {
            throw new TimeoutException("the music did not begin");
        }
        int[] shown = new int[notes.Count];
        for (int i = 0; i < shown.Length; i++)
        {
            shown[i] = notes[i].beginTime <= 0 ? 0 : -1;
        }
        int last = int.MaxValue;
        for (int frame = 1; frame <= last; frame++)
        {
            // Time.time between frames is the next frame's: the same test as GameKey.KeyIconTick.
            float passed = Time.time - GameController.musicBeginTime;
            last = 0;
            for (int i = 0; i < shown.Length; i++)
            {
                if (shown[i] < 0 && passed >= notes[i].beginTime * 0.001f)
                {
                    shown[i] = frame;
                }
                // Every note is judged or missed by 1.2 times its show time.
                last = shown[i] < 0 ? int.MaxValue : Math.Max(last, shown[i] + (int)(GameVO.songData.keyIconShowTime * 0.072f) + 2);
            }
            foreach ((int note, int frames, KeyCode key) p in presses)
            {
                if (shown[p.note] >= 0 && shown[p.note] + p.frames == frame)
                {
                    Input.PressKey(p.key == KeyCode.None ? Pad[notes[p.note].type] : p.key);
                }
            }
            EngineLoop.Frame();
        }
    }
}
