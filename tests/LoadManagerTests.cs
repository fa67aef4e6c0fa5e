using System;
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
        GameVO.songConfigInfo.Add(new DataClass.SongConfigInfo { id = "s001", url = "songs/s001.mp3", songLetter1URL = "charts/s001_1.json", songLetter2URL = "" });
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
        Assert.Equal(120, GameVO.songData.bpm);
        Assert.Equal(4, GameVO.songData.allKeyIcons.Count);
        Assert.Equal(KeyIconData.BasicType.Left, GameVO.songData.allKeyIcons[2].type);

        // s001 has no 5-key chart: its URL is empty and the fetch fails.
        Tuple<string, int, string> failed = null;
        LoadManager.instance.LoadSongLetter("s001", 2, (id, level, text) => failed = Tuple.Create(id, level, text));
        Until(() => failed != null);
        Assert.Equal(Tuple.Create("", 0, ""), failed);
    }
}
