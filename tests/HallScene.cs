using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameTest;

/// <summary>
/// What the scenes hold for the hall and the waiting room. MainUI (first scene, persistent) gets its
/// hall group (HallUI: MajorPanel with StagePanel, MarketPanel and BagPanel; FunctionPanel_Hall with
/// its info, rank and logout panels; UIMajorPanel, the create button and room-list keys StagePanel
/// refers to), its waiting-room group (WaitingRoomUI: SelectPanel with its song list and the
/// non-host view UINotHosterPanel, FunctionBtns_WaitingRoom, GameExitPanel), MsgPan on its notice
/// panel, and the music player, shown with both groups. The "WaitingRoom" level holds WaitingRoom
/// (the role slots); the "Login" level is LoginScene's.
///
/// Use from a GameTest: <c>HallScene hall = HallScene.Attach(Levels);</c> and
/// <c>HallScene.LogIn("wx_alice");</c> before <c>StartGame()</c>; then <c>hall.EnterHall()</c>,
/// <c>hall.CreateRoom()</c>, <c>hall.ChooseSongAndMode()</c>, <c>hall.PressStart()</c>.
///
/// Focus: in the hall UIMajorPanel takes the keys (it clears the other listeners when enabled, and
/// again on each room push), starting on the create button. Its neighbours: Left the stage list
/// button (Down: market, bag), Right the room list (Up/Down browse the rooms), Up the music player's
/// play button (row: replay, last, play, next, mute, then rank, info, logout). In the waiting room
/// SelectPanel takes the keys, starting on the song list (Up/Down scroll): Right goes to Start, or
/// to the song's first mode once a song is picked; the modes, the big and the small stage and the
/// random button form a column under Start; Up from Start reaches the function row (rank, shop,
/// bag, home).
/// </summary>
public class HallScene
{
    public HallUI Hall;
    public MajorPanel Major;
    public StagePanel Stage;
    public UIMajorPanel RoomMenu;
    public FunctionPanel_Hall Functions;
    /// <summary>The room list's 7 rows; the current room is in row 3.</summary>
    public UIRoomItem[] RoomItems = new UIRoomItem[7];
    public UILabel SelectedRoomName;
    public UILabel NewRoomName;
    public WaitingRoomUI Room;
    public SelectPanel Select;
    public UILabel SongName;
    public FunctionBtns_WaitingRoom RoomButtons;
    public GameExitPanel RoomExit;
    public UINotHosterPanel NotHoster;
    public MusicPlayer Player;
    public MsgPan Notice;

    /// <summary>
    /// Registers the level builders (before StartGame): MainUI's groups are attached when the first
    /// level (Login) loads, after a Login builder already registered, or LoginScene's.
    /// </summary>
    public static HallScene Attach(Dictionary<string, Action> levels)
    {
        HallScene s = new HallScene();
        Action login;
        if (!levels.TryGetValue("Login", out login))
        {
            login = () => LoginScene.Build();
        }
        levels["Login"] = () =>
        {
            if (s.Hall == null)
            {
                s.Build();
            }
            login();
        };
        levels["WaitingRoom"] = () => Scene.Build<WaitingRoom>().gameObject.SetActive(true);
        return s;
    }

    /// <summary>The saved WeChat openid: the game logs in with it at start (5555).</summary>
    public static void LogIn(string openid)
    {
        PlayerPrefs.SetString("openid", openid);
    }

    /// <summary>On the Login level as a logged-in user: Enter on the start button (7093/7094), until the Hall level.</summary>
    public void EnterHall()
    {
        Keys(KeyCode.Return);
        Until(() => Application.loadedLevelName == "Hall");
    }

    /// <summary>In the hall: Enter on create, Enter on the dialog's create button (2003/2004), until the WaitingRoom level.</summary>
    public void CreateRoom()
    {
        Keys(KeyCode.Return, KeyCode.Return);
        Until(() => Application.loadedLevelName == "WaitingRoom");
    }

    /// <summary>
    /// In the waiting room as host, focus on the song list: picks the song under the cursor (2014),
    /// then its first mode (7095), until the chart is parsed; the song is then downloaded and 2011 sent.
    /// </summary>
    public void ChooseSongAndMode()
    {
        GameVO.songData = null;
        Keys(KeyCode.Return, KeyCode.RightArrow, KeyCode.Return);
        Until(() => GameVO.songData != null);
    }

    /// <summary>From the mode button: Up to Start, Enter (5001).</summary>
    public void PressStart()
    {
        Keys(KeyCode.UpArrow, KeyCode.Return);
    }

    /// <summary>The legacy song picker (filters, song list, info bar) as a root of the current level; its Awake hides it.</summary>
    public static SongPanel BuildSongPanel()
    {
        SongPanel panel = Scene.Build<SongPanel>();
        panel.mySongList.mySongItemPre = Scene.Build<SongItem>("SongItem", Prefabs(panel)).gameObject;
        SongPanelKind1 kind1 = panel.mySongPanelKind1;
        Row(kind1.myTottalBtn, kind1.myRecommendBtn, kind1.myCollectBtn, kind1.myExitBtn);
        SongListInfoTip tip = panel.mySongList.mySongInfoTip;
        tip.gameObject.SetActive(false);
        Row(tip.myCancelBtn, tip.myEnsureBtn, tip.myCollectBtn);
        panel.gameObject.SetActive(true);
        return panel;
    }

    /// <summary>
    /// The waiting room's earlier song picker (the looping song list, Start to its right) as a root of
    /// the current level, enabled: it takes the keys, focus on its song list.
    /// </summary>
    public static UISongListPanel BuildSongListPanel()
    {
        UISongListPanel panel = Scene.Build<UISongListPanel>(null, null, "m_grid", "m_songItem");
        UIGridContorl grid = Scene.Build<UIGridContorl>("Grid", Get<Transform>(panel, "m_container"), "m_myUiGrid");
        grid.m_myUiGrid = grid.gameObject.AddComponent<UIGrid>();
        grid.gameObject.SetActive(true);
        Scene.Set(panel, "m_grid", grid.m_myUiGrid);
        UISongItem item = Scene.Build<UISongItem>("SongItem", Prefabs(panel));
        item.gameObject.SetActive(true);
        Scene.Set(panel, "m_songItem", item.transform);
        Row(Get<DanceButton>(panel, "m_selectBtn"), Get<DanceButton>(panel, "m_startBtn"));
        panel.gameObject.SetActive(true);
        return panel;
    }

    public static void Keys(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            Input.PressKey(key);
            EngineLoop.Run(3);
        }
    }

    void Build()
    {
        MainUI main = MainUI.instance;
        BuildHall(main);
        BuildRoom(main);
        main.myHallUI = Hall;
        main.myWaitingRoomUI = Room;
        Notice = Scene.Build<MsgPan>("MsgPan", main.m_myNoticePanelUI.transform);
        Notice.gameObject.SetActive(true);
        // The music player sits under MainUI after both groups, so it is enabled after the panels that
        // clear the key listeners; MainUI.Show shows it.
        Player = MusicPlayer.instance;
        Player.transform.SetParent(main.transform);

        DanceButton create = Get<DanceButton>(RoomMenu, "m_createBtn");
        DanceButton rooms = Get<DanceButton>(Stage, "m_selectBtn");
        Row(Major.myStageListBtn, create, rooms);
        Column(Major.myStageListBtn, Major.myMarketBtn, Major.myBagBtn);
        DanceButton[] top = { Player.myReplayBtn, Player.myLastBtn, Player.myPlayBtn, Player.myNextBtn, Player.myMuteBtn,
            Functions.myRankBtn, Functions.myInfoBtn, Functions.mySwitchBtn };
        Row(top);
        foreach (DanceButton b in top)
        {
            b.myDownButton = Major.myStageListBtn;
        }
        create.myUpButton = Player.myPlayBtn;
    }

    void BuildHall(MainUI main)
    {
        Hall = Scene.Build<HallUI>("HallUI", main.transform);
        Hall.gameObject.SetActive(true);
        Major = Hall.myMajorPanel;
        Stage = Major.myStagePanel;
        Functions = Hall.myFunctionPanel_Hall;
        Functions.myExitPanel.isExit = true;
        // UIMajorPanel clears the key listeners when enabled: it comes last in the group.
        RoomMenu = Get<UIMajorPanel>(Stage, "m_uiMajorPanel");
        RoomMenu.transform.SetParent(Hall.transform);
        NewRoomName = Get<UILabel>(RoomMenu, "m_roomName");
        Row(Get<DanceButton>(RoomMenu, "m_cancelBtn"), Get<DanceButton>(RoomMenu, "m_createRoomBtn"));
        // Legacy room list and dialogs start closed.
        Stage.myRoomList.gameObject.SetActive(false);
        Stage.myJoinCanvas.gameObject.SetActive(false);
        Stage.myCreateCanvas.gameObject.SetActive(false);

        Transform grid = Get<UIGrid>(Stage, "m_grid").transform;
        for (int i = 0; i < RoomItems.Length; i++)
        {
            RoomItems[i] = Scene.Build<UIRoomItem>("Room" + i, grid);
            RoomItems[i].gameObject.SetActive(true);
        }
        Scene.Set(Stage, "m_roomItems", RoomItems);
        SelectedRoomName = Get<UILabel>(Get<UISelectItemRoom>(Stage, "m_selectRoomItem"), "m_roomName");
        // The room list's key catcher: hidden, entered from the create button (StagePanel then shows the selection).
        DanceButton rooms = Get<DanceButton>(Stage, "m_selectBtn");
        rooms.tag = "selectRoomBtn";
        rooms.gameObject.SetActive(false);
        Scene.Set(RoomMenu, "m_selectRoomItemBtn", rooms);
    }

    void BuildRoom(MainUI main)
    {
        Room = Scene.Build<WaitingRoomUI>("WaitingRoomUI", main.transform);
        Select = Room.mySelectPanel;
        RoomExit = Room.myExitPanel;
        RoomButtons = Room.myFunctionBtns;
        // SelectPanel clears the key listeners when enabled: the function row comes after it.
        RoomButtons.transform.SetParent(Prefabs(Room));
        RoomButtons.transform.SetParent(Room.transform);
        SongName = Get<UILabel>(Select, "m_selectSongName");

        // The song list: two grids in the scrolled container (SelectPanel fills the first and clones it).
        UIGridContorl grid = Scene.Build<UIGridContorl>("Grid", Get<Transform>(Select, "m_container"), "m_myUiGrid");
        grid.gameObject.SetActive(true);
        Scene.Set(Select, "m_grid", grid.transform);
        UISongItem item = Scene.Build<UISongItem>("SongItem", Prefabs(Select));
        item.gameObject.SetActive(true);
        Scene.Set(Select, "m_songItem", item.transform);
        NotHoster = Scene.Build<UINotHosterPanel>("NotHoster", Select.transform);
        Scene.Set(Select, "m_notHoster", NotHoster.transform);
        Get<Transform>(Select, "m_hoster").gameObject.SetActive(false);

        DanceButton song = Get<DanceButton>(Select, "m_selectBtn");
        DanceButton start = Get<DanceButton>(Select, "m_startBtn");
        song.tag = "selectSongBtn";
        Select.myStartBtn = start;
        Row(song, start);
        start.myUpButton = RoomButtons.myShopBtn;
        DanceButton big = Get<DanceButton>(Select, "m_bigStageBtn");
        DanceButton small = Get<DanceButton>(Select, "m_smallStageBtn");
        DanceButton random = Get<DanceButton>(Select, "m_randomBtn");
        Column(big, small, random);
        foreach (string b in new[] { "m_fourKeyBtn", "m_fiveKeyBtn", "m_hardKeyBtn", "m_bigStageBtn", "m_smallStageBtn", "m_randomBtn" })
        {
            Get<DanceButton>(Select, b).myLeftButton = song;
        }
        DanceButton[] row = { RoomButtons.myRankBtn, RoomButtons.myShopBtn, RoomButtons.myBagBtn, RoomButtons.myHomeBtn };
        Row(row);
        foreach (DanceButton b in row)
        {
            b.myDownButton = start;
        }
        Row(RoomExit.myEnsureBtn, RoomExit.myCancelBtn);
    }

    /// <summary>An inactive holder for prefabs under a built object.</summary>
    static Transform Prefabs(Component owner)
    {
        GameObject go = new GameObject("Prefabs");
        go.SetActive(false);
        go.transform.SetParent(owner.transform);
        return go.transform;
    }
}
