using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// LoadManager's downloads as the game asks for them: songs from configInfo.webSite, kept in the
/// file cache; charts parsed into GameVO.songData by SelectPanel's handler.
/// </summary>
public class LoadManagerTests : GameTest
{
    public LoadManagerTests()
    {
        Activate(Scene.Build<FileTool>());
        Activate(Scene.Build<LoadManager>());
        // What the catalogue (9002 config, 6888 songs) would have set.
        GameVO.configInfo.webSite = Server.HttpBase;
        // s001's 5-key chart URL is empty on purpose; the chart test relies on that fetch failing.
        GameVO.songConfigInfo.Add(new DataClass.SongConfigInfo { id = "s001", url = "songs/s001.mp3", songLetter1URL = "charts/s001_1.json", songLetter2URL = "" });
        GameVO.songConfigInfo.Add(new DataClass.SongConfigInfo { id = "s002", url = "songs/s002.mp3", songLetter1URL = "charts/s002_1.json" });
        EngineLoop.Run(1);
    }

    [Fact]
    public void SongIsDownloadedOnceThenPlayedFromTheFileCache()
    {
        AudioSource source = new GameObject("music").AddComponent<AudioSource>();
        LoadManager.instance.LoadStream("s001", source);
        Until(() => source.isPlaying);
        Assert.Equal(Server.HttpBase + "songs/s001.mp3", source.clip.name);
        string file = Application.persistentDataPath + "/s001.mp3";
        // The song is saved as persistentDataPath/<id>.mp3; waiting for a non-empty file makes
        // sure the write has ended before LoadManager is rebuilt.
        Until(() => new System.IO.FileInfo(file).Exists && new System.IO.FileInfo(file).Length > 0);

        // The next start of the game: the memory cache is gone, the file stays.
        Activate(Scene.Build<LoadManager>());
        EngineLoop.Run(1);
        LoadManager.instance.LoadStream("s001", source);
        Until(() => source.isPlaying);
        Assert.Equal("file://" + file, source.clip.name);
    }

    [Fact]
    public void ChartIsParsedIntoSongDataAndAFailedFetchIsReported()
    {
        GameVO.roomDetail = new DataClass.RoomDetail { songID = "s001" };
        SelectPanel panel = Scene.Build<SelectPanel>();
        LoadManager.instance.LoadSongLetter("s001", 1, panel.SongLetterLoadCompleteHandler);
        Until(() => GameVO.songData != null);
        // These values come from the test server's charts/s001_1.json, parsed by SelectPanel's
        // handler.
        Assert.Equal(120, GameVO.songData.bpm);
        Assert.Equal(4, GameVO.songData.allKeyIcons.Count);
        Assert.Equal(KeyIconData.BasicType.Left, GameVO.songData.allKeyIcons[2].type);

        // s001 has no 5-key chart: its URL is empty and the fetch fails.
        Tuple<string, int, string> failed = null;
        LoadManager.instance.LoadSongLetter("s001", 2, (id, level, text) => failed = Tuple.Create(id, level, text));
        Until(() => failed != null);
        // A failed chart fetch calls back with an empty id, level 0 and empty text, not with the
        // id and level that were asked for.
        Assert.Equal(Tuple.Create("", 0, ""), failed);
    }

    [Fact]
    public void AFailedSongDownloadIsReportedAndNeitherSavedNorCached()
    {
        GameVO.songConfigInfo.Add(new DataClass.SongConfigInfo { id = "s404", url = "songs/none.mp3" });
        bool? ok = null;
        LoadManager.instance.LoadSong("s404", (done, id) => ok = done);
        Until(() => ok != null);
        Assert.False(ok.Value);

        // The next request fetches it again.
        ok = null;
        LoadManager.instance.LoadSong("s404", (done, id) => ok = done);
        // Still null right after the call: the failure was not cached, so the callback waits for a
        // new download instead of firing at once.
        Assert.Null(ok);
        Until(() => ok != null);
        // The failed download left no file in the cache.
        Assert.False(FileTool.instance.Exists("s404"));
    }

    [Fact]
    public void ClearingTheSongQueueDropsTheDownloadInFlight()
    {
        LoadManager.instance.LoadSong("s001", (ok, id) => { });
        // s001 arrives before the next frame, after the queue was cleared and s002 asked for.
        Thread.Sleep(300);
        LoadManager.instance.ClearSongList();
        string done = null;
        LoadManager.instance.LoadSong("s002", (ok, id) => done = id);
        Until(() => done != null);

        AudioSource source = new GameObject("music").AddComponent<AudioSource>();
        LoadManager.instance.LoadStream("s002", source);
        // Checked without waiting: s002's clip is already in memory from the queue, and its name
        // shows it is s002's and not the dropped s001 download.
        Assert.Equal(Server.HttpBase + "songs/s002.mp3", source.clip.name);
    }

    [Fact]
    public void ANewerChartRequestReplacesTheOneInFlight()
    {
        Tuple<string, int, string> first = null, second = null;
        LoadManager.instance.LoadSongLetter("s001", 1, (id, level, text) => first = Tuple.Create(id, level, text));
        // The s001 chart arrives before the next frame, after s002's was asked for.
        Thread.Sleep(300);
        LoadManager.instance.LoadSongLetter("s002", 1, (id, level, text) => second = Tuple.Create(id, level, text));
        Until(() => second != null);
        // Three more frames give the dropped s001 chart the chance to reach its callback; first
        // must stay null.
        EngineLoop.Run(3);

        // The expected chart text is fetched straight from the server to compare with what the
        // callback got.
        string chart = new HttpClient().GetStringAsync(Server.HttpBase + "charts/s002_1.json").Result;
        Assert.Equal(Tuple.Create("s002", 1, chart), second);
        Assert.Null(first);
    }

    [Fact]
    public void IconsLoadAfterTwoContainersAskedForTheSameOne()
    {
        GameVO.itemConfigInfo = new List<DataClass.ItemConfigInfo>
        {
            new DataClass.ItemConfigInfo { id = "i001", iconURL = "icons/i001.png" },
            new DataClass.ItemConfigInfo { id = "i002", iconURL = "icons/i002.png" },
        };
        UITexture a = new GameObject("a").AddComponent<UITexture>();
        UITexture b = new GameObject("b").AddComponent<UITexture>();
        UITexture c = new GameObject("c").AddComponent<UITexture>();
        LoadManager.instance.LoadTexture("i001", a);
        LoadManager.instance.LoadTexture("i001", b);
        // Both containers asking for the same icon must be served before another request is tried.
        Until(() => a.mainTexture != null && b.mainTexture != null);

        LoadManager.instance.LoadTexture("i002", c);
        Until(() => c.mainTexture != null);
        // A second icon still loads afterwards, so the shared request did not block the ones after
        // it.
        Assert.Equal(Server.HttpBase + "icons/i002.png", c.mainTexture.name);
    }

    [Fact]
    public void SongsSavedWhileOneIsBeingWrittenAreAllWritten()
    {
        string big = Application.persistentDataPath + "/big.mp3", next = Application.persistentDataPath + "/next.mp3";
        // 32 << 20 is 33,554,432 bytes, large enough that the write is still in progress when the
        // next two saves arrive.
        FileTool.instance.SaveSone("big", new byte[32 << 20]);
        // The file appearing means the big write has begun.
        SpinWait.SpinUntil(() => File.Exists(big));
        FileTool.instance.SaveSone("big", new byte[] { 1, 2, 3 });
        FileTool.instance.SaveSone("next", new byte[] { 4, 5 });

        // big must end at 3 bytes, so the later save of the same name wins over the large one.
        Until(() => File.Exists(next) && new FileInfo(next).Length == 2 && new FileInfo(big).Length == 3);
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(big));
        Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(next));
    }

    [Fact]
    public void NativeTestHandlesKeysOnlyWhileEnabled()
    {
        Activate(Scene.Build<Interactive>());
        NativeTest test = Activate(Scene.Build<NativeTest>());
        test.gameObject.SetActive(false);
        Press(KeyCode.Return);
        // While its GameObject is inactive, Return must not put persistentDataPath in the label.
        Assert.NotEqual(Application.persistentDataPath, test.myLabel.text);

        test.gameObject.SetActive(true);
        Press(KeyCode.Return);
        Assert.Equal(Application.persistentDataPath, test.myLabel.text);
    }
}
