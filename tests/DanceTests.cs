using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The dance round: guest play, a round as host with Bob (a Bot) in the room, leaving from a round;
/// then the rules the round rests on (judgement windows, score by combo tier, grade, note arrows,
/// afterimages).
/// </summary>
public class DanceTests : GameTest
{
    // Touching the stand-in first: it sets GAME_SERVER_HOST, which NetConnection reads when the game is reset.
    readonly int first = Server.Received.Count;
    readonly HallScene hall;
    DanceScene dance;

    public DanceTests()
    {
        hall = HallScene.Attach(Levels);
        Levels["DanceStage"] = () => dance = DanceScene.Build();
    }

    static int Count(int cmd)
    {
        return Server.Received.Count(r => r.cmd == cmd);
    }

    static Buffer LastSent(int cmd)
    {
        return new Buffer(Server.Received.Last(r => r.cmd == cmd).payload);
    }

    /// <summary>Alice hosts a room with Bob in it, picks s001 in 4-key mode and starts (5001/5003): on the DanceStage level.</summary>
    void StartRound(Bot bob)
    {
        HallScene.LogIn("wx_alice");
        StartGame();
        hall.EnterHall();
        hall.CreateRoom();
        bob.Send(2005, GameVO.roomDetail.id);
        bob.WaitFor(2006);
        int loaded = Count(2011);
        hall.ChooseSongAndMode();
        bob.WaitFor(7096);
        bob.Send(2011);
        bob.WaitFor(2012);
        Until(() => Count(2011) >= loaded + 2 && !GameVO.m_isClickSong);
        hall.PressStart();
        Until(() => Application.loadedLevelName == "DanceStage");
    }

    [Fact]
    public void GuestPlaysTheSongToItsEnd()
    {
        int scores = Count(5005);
        StartGame();
        Press(KeyCode.Return);
        Until(() => Application.loadedLevelName == "Hall");
        Assert.True(GameVO.isDebug);
        hall.CreateRoom();
        // A guest can't start the song the music player is already playing (Play ignores it, so
        // the download the start waits for never comes): then the next song is picked.
        if (hall.Player.myNameTxt.text == GameVO.songConfigInfo[0].name)
        {
            Press(KeyCode.DownArrow, 20);
        }
        hall.ChooseSongAndMode();
        Assert.Equal(GameVO.m_currentSongInfo.time * 1000, GameVO.songData.length);
        Until(() => GameVO.m_songAllDebugFinish);
        hall.PressStart();
        Until(() => Application.loadedLevelName == "DanceStage");

        // The first note hit when due (its show time after it appears): a Perfect.
        DanceScene.Dance((0, GameVO.songData.keyIconShowTime * 60 / 1000, KeyCode.None));
        Assert.Equal(200, GameVO.score);
        Until(() => dance.End.gameObject.activeSelf && dance.End.myScoreTxt.text == "200");
        Assert.Equal("1", dance.End.myRankTxt.text);
        Until(() => Application.loadedLevelName == "WaitingRoom");
        Assert.Equal(0, GameVO.score);
        Assert.Equal(scores, Count(5005));
    }

    [Fact]
    public void HostRoundScoresStumblesAndEndsWithGradeAndRank()
    {
        using (Bot bob = Bot.LoggedIn("wx_bob"))
        {
            StartRound(bob);
            Until(() => GameController.musicBeginTime > 0);
            Assert.Contains("Bob", dance.Scores.myAllItems[1].myTxt.text);

            // Bob scores more than Alice will; his label stays, as mates' scores are not shown in
            // the last 10 notes (here all 4).
            string mate = dance.Scores.myAllItems[1].myTxt.text;
            int scores = Count(5005);
            bob.Send(5005, 5000, 0, 0, 0, 2, 0);
            Assert.True(Server.WaitForCommand(5005, 5000, scores + 1));
            // The first note hit on time, the other three missed: the third miss is a stumble.
            int stumbles = Count(5008);
            DanceScene.Dance((0, 60, KeyCode.None));
            Assert.Equal(200, GameVO.score);
            Assert.Equal(new[] { 1, 3 }, new[] { GameVO.perfectNum, GameVO.missNum });
            Assert.Equal(mate, dance.Scores.myAllItems[1].myTxt.text);
            Assert.True(Server.WaitForCommand(5005, 5000, scores + 5));
            // The last 4 notes send (score / full marks)² · 100 (200 of 4 × 200: 6), then the counters.
            Buffer sent = LastSent(5005);
            Assert.Equal(new[] { 6, 0, 0, 0, 1, 3 }, Enumerable.Range(0, 6).Select(i => sent.GetInt()).ToArray());
            Assert.True(Server.WaitForCommand(5008, 5000, stumbles + 1));
            Package fell = bob.WaitFor(5010);
            fell.buffer.GetInt();
            Assert.Equal("10001", Bot.ReadString(fell));
            Assert.True(dance.Roles.myGirlRoleAnimators[0].GetBool("isFailed"));

            // 5011 after the song's length; the results 5 s later.
            Until(() => dance.End.gameObject.activeSelf && dance.End.myScoreTxt.text == "200");
            Assert.Equal("OverStar_D", dance.End.myIcon.spriteName);
            Assert.Equal("2", dance.End.myRankTxt.text);
            Assert.Equal(ScreenInfo.PuTong, dance.End.myModelTxt.text);
            Until(() => Application.loadedLevelName == "WaitingRoom");
            Assert.Equal(0, GameVO.roomDetail.difficulty);
        }
    }

    [Fact]
    public void ExitButtonLeavesTheRoundOrGivesFocusBack()
    {
        using (Bot bob = Bot.LoggedIn("wx_bob"))
        {
            StartRound(bob);
            // The buttons panel starts on the partner button; the exit button is to its right.
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return, 70);
            Assert.True(dance.Exit.gameObject.activeSelf);

            // The dialog focuses cancel: Enter closes it and the exit button has the focus again.
            Press(KeyCode.Return, 90);
            Assert.False(dance.Exit.gameObject.activeSelf);
            Press(KeyCode.Return, 70);
            Assert.True(dance.Exit.gameObject.activeSelf);

            int left = Count(2008);
            Press(KeyCode.LeftArrow);
            Press(KeyCode.Return);
            Until(() => Application.loadedLevelName == "Hall");
            Assert.True(Server.WaitForCommand(2008, 5000, left + 1));
            Assert.Null(GameVO.roomDetail);
            Assert.True(hall.Hall.gameObject.activeInHierarchy);
            Package gone = bob.WaitFor(2010);
            gone.buffer.GetInt();
            Assert.Contains("Alice", Bot.ReadString(gone));
        }
    }

    /// <summary>A guest round (no server round) on a chart made here: notes are due 1 s after they appear.</summary>
    void GuestRound(params (int time, KeyIconData.BasicType type)[] notes)
    {
        StartGame();
        GameVO.isDebug = true;
        TryDebug.DebugDataInit();
        GameVO.songData = new SongData
        {
            length = 60000, bpm = 120, keyIconShowTime = 1000,
            allKeyIcons = notes.Select(n => new KeyIconData { beginTime = n.time, type = n.type }).ToList(),
            allFigureAction = new List<FigureActionData> { new FigureActionData { type = 1 } },
            allClimax = new List<ClimaxData>(),
        };
        GameVO.m_currentSongInfo = GameVO.songConfigInfo[0];
        GameVO.roomDetail = new DataClass.RoomDetail { songID = GameVO.m_currentSongInfo.id, difficulty = 1, stageIndex = 1 };
        SceneController.Change(SceneController.Type.danceStage);
        Until(() => Application.loadedLevelName == "DanceStage");
    }

    [Fact]
    public void NoteIsJudgedByTimingErrorOrMissed()
    {
        KeyIconData.BasicType up = KeyIconData.BasicType.Up, upDown = KeyIconData.BasicType.UpDown;
        GuestRound((1000, up), (2500, KeyIconData.BasicType.Down), (4000, KeyIconData.BasicType.Left),
            (5500, KeyIconData.BasicType.Right), (7000, up), (8500, upDown), (10000, upDown));
        // Keys count from 0.8 s on; error from the due time (60 frames): Perfect ≤ 0.02 s, Great
        // ≤ 0.06 s, Cool ≤ 0.1 s, else Nice; no press by 1.2 s: Miss. A double note is judged at its
        // second key. The Perfects are 1 frame (1/60 s) off, the others 1 frame past a limit.
        DanceScene.Dance(
            (0, 30, KeyCode.None),
            (0, 61, KeyCode.None),
            (1, 58, KeyCode.None),
            (2, 64, KeyCode.None),
            (3, 53, KeyCode.None),
            (5, 52, KeyCode.Keypad8),
            (5, 59, KeyCode.Keypad2),
            (6, 60, KeyCode.Keypad8));
        Assert.Equal(new[] { 1, 1, 1, 2, 2 }, new[] { GameVO.niceNum, GameVO.coolNum, GameVO.greatNum, GameVO.perfectNum, GameVO.missNum });
        Assert.Equal(7, GameVO.m_arrow);
    }

    [Fact]
    public void ScoreFollowsComboTierAndMissResetsCombo()
    {
        GuestRound(Enumerable.Range(0, 106).Select(i => (1000 + 300 * i, KeyIconData.BasicType.Up)).ToArray());
        List<int> scores = new List<int> { 0 };
        dance.Controller.myGameKey.KeyIconResult += r => scores.Add(GameVO.score);
        // Nice, Cool, Great, Perfect; Perfects to the 100th hit; Nice, Cool, Great, Perfect; a miss; a Perfect.
        int[] frames = new[] { 50, 55, 63 }.Concat(Enumerable.Repeat(60, 97)).Concat(new[] { 50, 55, 63, 60, 0, 60 }).ToArray();
        DanceScene.Dance(Enumerable.Range(0, 106).Where(i => frames[i] > 0).Select(i => (i, frames[i], KeyCode.None)).ToArray());

        int[] expected = new[] { 80, 183, 163 }.Concat(Enumerable.Repeat(200, 17)).Concat(Enumerable.Repeat(332, 30))
            .Concat(Enumerable.Repeat(466, 50)).Concat(new[] { 200, 549, 489, 600, GameVO.configInfo.KeyIcon_MissScore, 200 }).ToArray();
        Assert.Equal(expected, scores.Skip(1).Select((s, i) => s - scores[i]).ToArray());
    }

    [Fact]
    public void SongPlayedAgainScoresFromComboZeroAndReachesItsFullMarks()
    {
        GuestRound(Enumerable.Range(0, 21).Select(i => (1000 + 300 * i, KeyIconData.BasicType.Up)).ToArray());
        // All Perfect: 20 hits in the first combo tier and one in the second, the chart's full marks.
        (int, int, KeyCode)[] perfect = Enumerable.Range(0, 21).Select(i => (i, 60, KeyCode.None)).ToArray();
        DanceScene.Dance(perfect);
        Assert.Equal((20 * 200 + 332, 20 * 200 + 332), (GameVO.score, GameVO.m_fullMarks));

        // The controller enabled again plays the song again, its combo starting over.
        float first = GameController.musicBeginTime;
        dance.Controller.enabled = false;
        dance.Controller.enabled = true;
        Until(() => GameController.musicBeginTime > first);
        DanceScene.Dance(perfect);
        Assert.Equal(20 * 200 + 332, GameVO.score);
    }

    [Fact]
    public void DoubleNoteShowsTheArrowOfEachOfItsKeys()
    {
        GuestRound((1000, KeyIconData.BasicType.LowerLeftMiddle));
        Until(() => Get<List<KeyIcon>>(dance.Controller.myGameKey, "allKeyIcon")?.Count > 0);
        KeyIcon note = Get<List<KeyIcon>>(dance.Controller.myGameKey, "allKeyIcon")[0];
        Assert.Equal(("LD_2", "M_2"), (note.myItem1.myIconSprite.spriteName, note.myItem2.myIconSprite.spriteName));
    }

    [Fact]
    public void AfterimagesPlayedAgainSoonAfterAStopKeepFadingAndFreeingTheirSlots()
    {
        RoleGhost ghost = Scene.Build<RoleGhost>();
        ghost.myShadowPre.AddComponent<MeshFilter>();
        ghost.myShadowPre.AddComponent<Renderer>();
        Activate(ghost);
        EngineLoop.Run(1);
        // One baked every 0.1 s, each fading over 1 s: the pool of 10 is enough.
        ghost.Play();
        EngineLoop.Run(30);
        ghost.Stop();
        EngineLoop.Run(30);
        ghost.Play();
        EngineLoop.Run(180);
        Assert.Equal(10, Get<List<MeshFilter>>(ghost, "allShadows").Count);
    }

    [Fact]
    public void EndPanelGradesTheShareOfFullMarks()
    {
        GameEndPanel end = DanceScene.BuildEndPanel();
        GameVO.m_fullMarks = 1000;
        var grades = new[]
        {
            (995, "S", true, true), (994, "S", true, false), (975, "S", true, false), (974, "S", false, false),
            (950, "S", false, false), (949, "A", false, false), (900, "A", false, false), (899, "B", false, false),
            (800, "B", false, false), (799, "C", false, false), (600, "C", false, false), (599, "D", false, false),
        };
        foreach ((int score, string grade, bool icon1, bool icon2) g in grades)
        {
            GameVO.score = g.score;
            end.myIcon.spriteName = null;
            end.Show(new DataClass.GameEnd { rank = 3, model = 2 });
            Assert.Equal(("OverStar_" + g.grade, g.icon1, g.icon2), (end.myIcon.spriteName, end.myIcon1.enabled, end.myIcon2.enabled));
        }
        Assert.Equal("3", end.myRankTxt.text);
        Assert.Equal(ScreenInfo.ZhongDeng, end.myModelTxt.text);
    }
}
