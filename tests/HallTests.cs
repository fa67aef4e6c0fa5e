using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The hall and waiting-room jobs, played as Alice (logged in by her saved openid) with Bob and Coco as Bots.</summary>
public class HallTests : GameTest
{
    readonly HallScene hall;

    public HallTests()
    {
        hall = HallScene.Attach(Levels);
        HallScene.LogIn("wx_alice");
    }

    static string Tip
    {
        get { return TipCanvas.instance.myTipTxt.text; }
    }

    static int Count(int cmd)
    {
        return Server.Received.Count(r => r.cmd == cmd);
    }

    /// <summary>The payload of the n-th command with this id that the stand-in received (counted from the start).</summary>
    static Buffer Sent(int cmd, int n)
    {
        Assert.True(Server.WaitForCommand(cmd, 10000, n));
        return new Buffer(Server.Received.Where(r => r.cmd == cmd).ElementAt(n - 1).payload);
    }

    void EnterHall()
    {
        StartGame();
        hall.EnterHall();
    }

    /// <summary>Enter on the focused button, expecting the "coming soon" tip.</summary>
    static void EnterShowsNotice()
    {
        TipCanvas.instance.myTipTxt.text = "";
        Press(KeyCode.Return);
        Assert.Equal("敬请期待", Tip);
    }

    static void CreateRoomOf(Bot bot)
    {
        bot.Send(2003, 1, "");
        bot.WaitFor(2004);
    }

    [Fact]
    public void StartButtonTakesLoggedInUserToHall()
    {
        int sent = Count(7093);
        StartGame();
        Assert.Equal("Alice", GameVO.playerInfo.nickName);
        Press(KeyCode.Return);
        Until(() => Application.loadedLevelName == "Hall");
        Assert.True(Server.WaitForCommand(7093, 5000, sent + 1));
        Assert.Equal(sent + 1, Count(7093));
        Assert.True(hall.Hall.gameObject.activeInHierarchy);
        Assert.False(hall.Room.gameObject.activeInHierarchy);
    }

    [Fact]
    public void RoomListShowsRoomsAndPushesAndBrowsesWithArrows()
    {
        using (Bot bob = Bot.LoggedIn("wx_bob"))
        using (Bot coco = Bot.LoggedIn("wx_coco"))
        {
            CreateRoomOf(bob);
            EnterHall();
            Until(() => hall.RoomItems[3].m_name.text == "Bob的房间");
            Assert.Equal("1/5", hall.RoomItems[3].m_count.text);
            CreateRoomOf(coco);
            Until(() => hall.RoomItems[4].m_name.text == "Coco的房间");

            Press(KeyCode.RightArrow);
            Assert.Equal("Bob的房间", hall.SelectedRoomName.text);
            Press(KeyCode.DownArrow);
            Assert.Equal("Coco的房间", hall.SelectedRoomName.text);
            Assert.Equal("Coco的房间", hall.RoomItems[3].m_name.text);
            Press(KeyCode.UpArrow);
            Assert.Equal("Bob的房间", hall.SelectedRoomName.text);

            // A pushed update puts the list back on its first room and the focus on create; Down
            // then goes on from there.
            Press(KeyCode.DownArrow);
            bob.Send(2014, "s002");
            Until(() => hall.RoomItems[3].m_name.text == "Bob的房间");
            Press(KeyCode.RightArrow);
            Press(KeyCode.DownArrow);
            Assert.Equal("Coco的房间", hall.SelectedRoomName.text);
        }
    }

    [Fact]
    public void LegacyRoomEntryShowsLockAndKeepsPlayersOnFocus()
    {
        // Nothing in src fills the legacy room list: an entry is given a room as RoomList.Show does.
        RoomItem room = Activate(Scene.Build<RoomItem>());
        room.SetData(new DataClass.RoomInfo { id = "1001", password = "", createrName = "Bob", difficulty = 1, playerState = "10200" });
        Assert.False(room.myLockIcon.activeSelf);
        room.FocusIn();
        Assert.Equal("GirlInRoom", room.myPersonIcons[2].spriteName);
        Assert.Equal("StageEmptySeat2", room.myPersonIcons[1].spriteName);
        room.FocusOut();
        Assert.Equal("GirlInRoom", room.myPersonIcons[2].spriteName);
        Assert.Equal("StageEmptySeat1", room.myPersonIcons[3].spriteName);
    }

    [Fact]
    public void SampleRoomListFillsBothSidesOfTheCentre()
    {
        // Start shows the third of the four sample entries in the centre slot (3).
        TestRoomListManager list = Scene.Build<TestRoomListManager>();
        Item[] items = new Item[7];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Activate(Scene.Build<Item>("Item" + i, list.transform));
        }
        Scene.Set(list, "m_roomItems", items);
        Activate(list);
        EngineLoop.Run(1);
        Assert.Equal(new[] { "", "1", "2", "3", "4", "", "" }, items.Select(i => Get<UILabel>(i, "m_value").text));
    }

    [Fact]
    public void CreateRoomMakesHostInWaitingRoom()
    {
        EnterHall();
        int sent = Count(2003);
        Press(KeyCode.Return);
        Assert.Equal("名称:Alice的房间", hall.NewRoomName.text);
        Press(KeyCode.Return);
        // A second Enter while the reply is awaited sends nothing more.
        Press(KeyCode.Return);
        Until(() => Application.loadedLevelName == "WaitingRoom");
        Assert.True(Server.WaitForCommand(2003, 5000, sent + 1));
        Assert.Equal(sent + 1, Count(2003));
        Assert.Equal(GameVO.playerInfo.id, GameVO.roomDetail.userID);
        Assert.True(Get<Transform>(hall.Select, "m_hoster").gameObject.activeSelf);
        Assert.False(hall.NotHoster.gameObject.activeSelf);
        Assert.Equal("Alice", WaitingRoom.Instance.myAllNameTxt[0].text);
        Assert.Equal("1/5", hall.Select.m_num.text);

        // No key hides a song row: a row hidden and shown again through the grid is seen.
        UIGridContorl songs = Get<Transform>(hall.Select, "m_grid").GetComponent<UIGridContorl>();
        songs.HideGameObj(0);
        songs.ShowGameObj(0);
        Assert.True(songs.transform.GetChild(0).GetChild(0).gameObject.activeInHierarchy);
    }

    [Fact]
    public void RefusedCreateRoomCanBeSentAgain()
    {
        EnterHall();
        // Logged out on the server, the player is refused a room.
        int logouts = Count(2027);
        DataCenter.Send_Logout();
        Assert.True(Server.WaitForCommand(2027, 5000, logouts + 1));
        int sent = Count(2003);
        Press(KeyCode.Return);
        Press(KeyCode.Return);
        Until(() => Tip == "用户不存在");
        Press(KeyCode.Return);
        Assert.True(Server.WaitForCommand(2003, 5000, sent + 2));
    }

    [Fact]
    public void JoinRoomOfBotAndPlayingRoomRefused()
    {
        using (Bot bob = Bot.LoggedIn("wx_bob"))
        using (Bot coco = Bot.LoggedIn("wx_coco"))
        {
            CreateRoomOf(bob);
            CreateRoomOf(coco);
            EnterHall();
            Until(() => hall.RoomItems[4].m_name.text == "Coco的房间");
            // Coco starts a round in her room.
            coco.Send(2014, "s001");
            coco.Send(7095, 1, "s001");
            coco.Send(2019, 1);
            coco.Send(2011);
            coco.WaitFor(2012);
            coco.Send(5001);
            coco.WaitFor(5003);
            Until(() => hall.RoomItems[4].m_isPlaying.text == "playing");

            Press(KeyCode.RightArrow);
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            Until(() => Tip == "游戏进行中，无法加入房间");
            // The list still takes pushed updates: back on its first room, the focus on create.
            bob.Send(2014, "s002");
            Until(() => hall.RoomItems[3].m_name.text == "Bob的房间");
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Until(() => Application.loadedLevelName == "WaitingRoom");
            Package joined = bob.WaitFor(2007);
            Assert.Equal(0, joined.buffer.GetInt());
            Assert.Contains("Alice", Bot.ReadString(joined));
            Assert.True(hall.NotHoster.gameObject.activeSelf);
            Assert.Equal("Bob", WaitingRoom.Instance.myAllNameTxt[1].text);
        }
    }

    [Fact]
    public void GuestViewFollowsHostsSongChange()
    {
        using (Bot bob = Bot.LoggedIn("wx_bob"))
        {
            CreateRoomOf(bob);
            EnterHall();
            Until(() => hall.RoomItems[3].m_name.text == "Bob的房间");
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Until(() => Application.loadedLevelName == "WaitingRoom");

            bob.Send(2014, "s002");
            Until(() => GameVO.roomDetail.songID == "s002");
            Assert.Equal("晨光", Get<UILabel>(hall.NotHoster, "m_songName").text);
            Assert.True(hall.NotHoster.gameObject.activeSelf);
        }
    }

    [Fact]
    public void HostChoosesSongModeAndStage()
    {
        using (Bot bob = Bot.LoggedIn("wx_bob"))
        {
            EnterHall();
            hall.CreateRoom();
            bob.Send(2005, GameVO.roomDetail.id);
            Until(() => WaitingRoom.Instance.myAllNameTxt[1].text == "Bob");

            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Assert.Equal("请选择歌曲", Tip);

            // Back to the song list, one song down: 晨光 (s002) has the three modes.
            Press(KeyCode.LeftArrow);
            Press(KeyCode.DownArrow, 20);
            Press(KeyCode.Return);
            Assert.Equal("晨光", hall.SongName.text);
            Package changed = bob.WaitFor(2018);
            changed.buffer.GetInt();
            Assert.Contains("\"songID\":\"s002\"", Bot.ReadString(changed));

            int loaded = Count(2011);
            int modes = Count(7095);
            Press(KeyCode.RightArrow);
            Press(KeyCode.DownArrow);
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            Buffer mode = Sent(7095, modes + 1);
            Assert.Equal(3, mode.GetInt());
            Until(() => GameVO.songData != null && Count(2011) > loaded);
            Assert.Equal(8, GameVO.songData.allKeyIcons.Count);
            Assert.Equal(1200, GameVO.songData.keyIconShowTime);

            Press(KeyCode.DownArrow);
            Press(KeyCode.DownArrow);
            Press(KeyCode.Return);
            Package stage;
            do
            {
                stage = bob.WaitFor(2020);
                stage.buffer.GetInt();
            }
            while (stage.buffer.GetInt() != 2);
            Assert.Equal(2, GameVO.roomDetail.stageIndex);
        }
    }

    [Fact]
    public void SongListPanelShownAgainKeepsOneListAndClicksOnce()
    {
        EnterHall();
        hall.CreateRoom();
        // Nothing in src shows this panel.
        UISongListPanel panel = HallScene.BuildSongListPanel();
        EngineLoop.Run(3);
        panel.gameObject.SetActive(false);
        panel.gameObject.SetActive(true);
        EngineLoop.Run(3);
        Assert.Equal(GameVO.songConfigInfo.Count, Get<UIGrid>(panel, "m_grid").transform.childCount);
        Assert.Equal(2, Get<Transform>(panel, "m_container").childCount);

        // Right to Start, Enter: one create-game request.
        int creates = Count(5001);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return, 30);
        Assert.True(Server.WaitForCommand(5001, 5000, creates + 1));
        Assert.Equal(creates + 1, Count(5001));
    }

    [Fact]
    public void HomeButtonLeavesRoomForHall()
    {
        using (Bot bob = Bot.LoggedIn("wx_bob"))
        {
            EnterHall();
            hall.CreateRoom();
            bob.Send(2005, GameVO.roomDetail.id);
            bob.WaitFor(2006);

            // Song list → Start → the function row's shop, bag, home.
            Press(KeyCode.RightArrow);
            Press(KeyCode.UpArrow);
            Press(KeyCode.RightArrow);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return, 70);
            Assert.True(hall.RoomExit.gameObject.activeSelf);
            // The dialog focuses its cancel button; Left to confirm.
            Press(KeyCode.LeftArrow);
            Press(KeyCode.Return);
            Until(() => Application.loadedLevelName == "Hall");
            Package left = bob.WaitFor(2010);
            left.buffer.GetInt();
            Assert.Contains("Alice", Bot.ReadString(left));
            Assert.Null(GameVO.roomDetail);
            Assert.True(hall.Hall.gameObject.activeInHierarchy);

            // The hall still handles the server: an announcement shows.
            Server.Broadcast("欢迎回来");
            Until(() => hall.Notice.myTxt.text == "欢迎回来");
            hall.CreateRoom();

            // The dialog closed with the room it left: a song and mode are chosen in the new one.
            Assert.False(hall.RoomExit.gameObject.activeSelf);
            int leaves = Count(2008);
            int loaded = Count(2011);
            Press(KeyCode.Return);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Until(() => GameVO.songData != null && Count(2011) > loaded);
            Assert.Equal(leaves, Count(2008));
        }
    }

    [Fact]
    public void MusicPlayerPausesSkipsGoesBackAndMutes()
    {
        EnterHall();
        AudioSource music = Sound.instance.myMusicPlayerAudioSource;
        Until(() => music.isPlaying);
        string first = hall.Player.myNameTxt.text;

        // Up from the create button to play/pause.
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        Assert.False(music.isPlaying);
        Press(KeyCode.Return);
        Assert.True(music.isPlaying);

        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        string next = hall.Player.myNameTxt.text;
        Assert.NotEqual(first, next);
        Until(() => music.isPlaying);

        Press(KeyCode.LeftArrow);
        Press(KeyCode.LeftArrow);
        Press(KeyCode.Return);
        Assert.Equal(first, hall.Player.myNameTxt.text);

        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Assert.True(music.mute);
    }

    [Fact]
    public void AnnouncementShowsInNoticePanel()
    {
        EnterHall();
        Server.Broadcast("今晚八点舞会");
        Until(() => hall.Notice.myTxt.text == "今晚八点舞会");
        Assert.True(hall.Notice.myTxt.gameObject.activeInHierarchy);
    }

    [Fact]
    public void MarketBagRankAndProfileShowNoticeAndPagesFill()
    {
        EnterHall();
        // Create → play → next → mute → rank, then info.
        Press(KeyCode.UpArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        EnterShowsNotice();
        Press(KeyCode.RightArrow);
        EnterShowsNotice();
        // Down to the stage list, then market and bag.
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        EnterShowsNotice();
        Press(KeyCode.DownArrow);
        EnterShowsNotice();

        // No key reaches the market and bag requests: the game sends them through DataCenter.
        MarketPanel market = hall.Major.myMarketPanel;
        DataCenter.Send_MarketInfo(0, 1);
        Until(() => market.myAllGoods[0].myNameTxt.text == "星光连衣裙");
        Assert.Equal("3000", market.myAllGoods[0].myCostTxt.text);
        Assert.Equal("1/1", market.myTurnIndexTxt.text);
        Assert.False(market.myAllGoods[4].gameObject.activeSelf);

        BagPanel bag = hall.Major.myBagPanel;
        DataCenter.Send_BagInfo(0, 1, 1);
        Until(() => bag.myAllItems[0].myNameTxt.text == "星光连衣裙");
        Assert.Equal("永久", bag.myAllItems[0].myTimeTxt.text);
        Assert.Equal("7天后失效", bag.myAllItems[1].myTimeTxt.text);
        Assert.Equal("X2", bag.myAllItems[1].myNumTxt.text);
        Assert.Equal("2/40", bag.myDilatationTxt.text);

        // No key closes the bag either; shown again while it closes, it stays open.
        bag.Hide();
        EngineLoop.Run(10);
        bag.Show(new DataClass.BagInfo { allItems = new System.Collections.Generic.List<DataClass.BagItemInfo>() });
        EngineLoop.Run(70);
        Assert.True(bag.myTweenS.gameObject.activeSelf);

        // No key opens the rank panel either; a second entry picked reopens the info card, which stays open.
        RankPanel rank = hall.Functions.myRankPanel;
        rank.Show();
        rank.myItemBtns[0].EnterConfirm();
        EngineLoop.Run(70);
        rank.myItemBtns[1].EnterConfirm();
        EngineLoop.Run(70);
        Assert.True(rank.myRankInfoCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void SongPanelFavouritesSongAndAsksForRandomSong()
    {
        EnterHall();
        hall.CreateRoom();
        // Nothing in src opens the legacy song panel.
        SongPanel panel = HallScene.BuildSongPanel();
        panel.Show();
        EngineLoop.Run(3);

        // Closed and opened again before its fade ends, the panel stays open.
        panel.Hide();
        panel.Show();
        EngineLoop.Run(70);
        Assert.True(panel.gameObject.activeSelf);

        // "All" → the language column → random → the song list (lands on row 2).
        Press(KeyCode.DownArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        SongItem row = panel.mySongList.myItemParent.GetChild(1).GetComponent<SongItem>();
        Until(() => row.isCollected);
        Assert.Equal("MuiscStoreMyFavorite_On", row.myHeartSP.spriteName);
        Assert.True(GameVO.songConfigInfo.Find(s => s.id == row.id).isCollect);

        // The list unlocks 1 s later; Up past the first row reaches random.
        int randoms = Count(2016);
        EngineLoop.Run(70);
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        Buffer random = Sent(2016, randoms + 1);
        Until(() => GameVO.roomDetail.songID != "");
        Assert.Equal("tottal", System.Text.Encoding.UTF8.GetString(random.GetBytes(random.GetInt())));
    }

    [Fact]
    public void SongListIgnoresEnterWhenEmptyAndOpensLastRowFromBelow()
    {
        // Coco has no favourite songs.
        HallScene.LogIn("wx_coco");
        EnterHall();
        hall.CreateRoom();
        SongPanel panel = HallScene.BuildSongPanel();
        panel.Show();
        EngineLoop.Run(3);

        // "All" → favourites (an empty list) → back, down to the language column, random, the list.
        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Press(KeyCode.LeftArrow);
        Press(KeyCode.LeftArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.DownArrow);
        // Enter opens nothing; Up still leaves the list for random.
        Press(KeyCode.Return);
        int randoms = Count(2016);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        Sent(2016, randoms + 1);

        // Back to "All" and into the list, which is then entered from below (as from the page buttons).
        Press(KeyCode.LeftArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        Press(KeyCode.DownArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.DownArrow);
        panel.mySongList.Activate(false);
        Press(KeyCode.Return);
        SongListInfoTip tip = panel.mySongList.mySongInfoTip;
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal(-44 * (GameVO.songConfigInfo.Count - 1), tip.transform.localPosition.y);
    }
}
