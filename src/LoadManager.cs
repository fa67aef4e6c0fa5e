/*
 * Persistent singleton that queues and loads songs, song letters and item icon textures, each list
 * worked by its own coroutine started by name. Songs are read from the persistent data folder when
 * FileTool has a saved copy; otherwise they are downloaded from the configured web site and handed
 * to FileTool to save. Loaded clips, texts and textures are cached in dictionaries. LoadStream
 * also plays a song on an AudioSource once enough has loaded, and completion flags on GameVO are
 * raised when the song or song-letter queue drains.
 */
using DataClass;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadManager : MonoBehaviour {

    /// <summary>
    /// Seconds the per-frame polling loop waits for a song before giving up; on timeout the clip is
    /// still cached but complete receives false.
    /// </summary>
    const float TimeOutMaxTime = 60f;

    //游客歌曲地址
    static string GusterSongURL = Environment.GetEnvironmentVariable("GAME_SONGS_URL") ?? "http://songs.example/";

    /// <summary>
    /// File URL of the persistent data folder, where FileTool saves songs as id.mp3, so a saved
    /// song reads back as PathURL/id.mp3.
    /// </summary>
    string PathURL;

    static LoadManager _instance;

    Dictionary<string, AudioClip> songCache;
    /// <summary>
    /// Each load list is a queue whose element 0 is the request in flight; new requests go to index
    /// 1 so they run next without interrupting it.
    /// </summary>
    List<SongLoadData> songList;

    Dictionary<string, string> songLetterCache;
    List<SongLetterLoadData> songLetterList;

    /// <summary>
    /// Kept in a field so LoadTexture can reach the request in flight when it restarts the texture
    /// coroutine.
    /// </summary>
    WWW textureLoad;


    Dictionary<string, Texture2D> textureCache;
    List<TextureLoadData> textureList;

    Texture2D TextureLoadingImg;

    //流
    bool isPlayed;
    /// <summary>
    /// Id last passed to LoadStream; only a queued load of this id may start playback, and isPlayed
    /// records whether it has.
    /// </summary>
    string playSongID;
    void Awake() {
        _instance = this;
        DontDestroyOnLoad(gameObject);
        PathURL = "file://" + Application.persistentDataPath;
    }
    void Start() {
        // Collections are created here, so no load method may be called before Start has run.
        songCache = new Dictionary<string, AudioClip>();
        songList = new List<SongLoadData>();

        songLetterCache = new Dictionary<string, string>();
        songLetterList = new List<SongLetterLoadData>();

        TextureLoadingImg = Resources.Load("Image/loading") as Texture2D;
        textureCache = new Dictionary<string, Texture2D>();
        textureList = new List<TextureLoadData>();
        
    }

    /// <summary>
    /// 加载歌曲流
    /// </summary>
    /// <param name="id"></param>
    /// <param name="audioSource"></param>
    public void LoadStream(string id, AudioSource audioSource) {
        // Resetting isPlayed and replacing playSongID first keeps a load still running for an
        // earlier stream from starting playback.
        isPlayed = false;
        playSongID = id;
        audioSource.Stop();
        if (songCache.ContainsKey(id)) {
            // A cached hit plays at once; for the room's song, or in debug mode, the click flag is
            // cleared and the progress slider stopped.
            if(GameVO.roomDetail != null) {
                if (id == GameVO.roomDetail.songID) {
                    GameVO.m_isClickSong = false;
                    if (SelectPanel.Instance.gameObject.activeSelf) {
                        SelectPanel.Instance.StopShowProcessSlider();
                    }
                }
            }
            if (GameVO.isDebug) {
                GameVO.m_songDebugFinish = true;
                GameVO.m_isClickSong = false;
                if (SelectPanel.Instance.gameObject.activeSelf) {
                    SelectPanel.Instance.StopShowProcessSlider();
                }
            }
            isPlayed = true;
            audioSource.clip = songCache[id];
            audioSource.Play();
            return;
        }

        // The same id and source already at the head means it is loading now, so nothing changes.
        if (songList.Count> 0 && songList[0].id == id && songList[0].container == audioSource) {
            return;
        }

        SongLoadData _songLoadData = songList.Find((SongLoadData a)=> {
            return a.id == id && a.container == audioSource;
        });
        // A matching entry further back is moved to index 1; it cannot be at index 0 here, so the
        // list keeps at least one element and Insert(1) is valid.
        if (_songLoadData != null) {
            songList.Remove(_songLoadData);
            songList.Insert(1,_songLoadData);
        }
        else {
            // An empty list means the coroutine is not running, so it is started only in this
            // case.
            if (songList.Count == 0) {
                songList.Add(new SongLoadData(id, audioSource));
                StartCoroutine("LoadSongCoroutine");
            }
            else {
                songList.Insert(1, new SongLoadData(id, audioSource));
            }
        }
    }

    /// <summary>
    /// 加载歌曲
    /// </summary>
    /// <param name="id"></param>
    /// <param name="complete"></param>
    public void LoadSong(string id, System.Action<bool, string> complete) {
        // A cached song answers synchronously. Repeated ids are not filtered, so a later duplicate
        // finds the cache filled when its turn comes if the first load succeeded.
        if (songCache.ContainsKey(id)) {
            complete(true, id);
            return;
        }
        if (songList.Count > 0) {
            songList.Insert(1, new SongLoadData(id, complete));

        }
        else {
            songList.Add(new SongLoadData(id, complete));
            StartCoroutine("LoadSongCoroutine");
        }
    }
    /// <summary>
    /// 加载歌曲
    /// </summary>
    /// <param name="id"></param>
    public void LoadSong(string id) {
        // Prefetch with no callback or player; skipped when already cached or queued anywhere.
        if (songCache.ContainsKey(id)) {
            return;
        }

        if (songList.Find((SongLoadData a) => {
            return a.id == id;
        }) != null) {
            return;
        }

        if (songList.Count > 0) {
            songList.Insert(1, new SongLoadData(id));

        }
        else {
            songList.Add(new SongLoadData(id));
            StartCoroutine("LoadSongCoroutine");
        }
    }
    public void StopLoadSongCoroutine() {
        StopCoroutine("LoadSongCoroutine");
    }
    IEnumerator LoadSongCoroutine() {
        while (songList.Count > 0) {
            // thisLoadPlayed snapshots isPlayed for this item, so playback is attempted at most
            // once per item.
            bool thisLoadPlayed = isPlayed;
            bool isReadyPlay = false;
            float readyPlayTime = Time.time;
            // An id cached after it was queued, for example when queued twice, completes at once,
            // and plays first if it is the pending stream and MusicPlayer wants playback.
            if (songCache.ContainsKey(songList[0].id)) {
                if ((songList[0].container != null) && !thisLoadPlayed && songList[0].id == playSongID) {
                    isPlayed = true;
                    thisLoadPlayed = true;
                    isReadyPlay = true;
                    if (MusicPlayer.instance.isNeedPlay) {
                        songList[0].container.clip = songCache[songList[0].id];
                        songList[0].container.Play();
                    }
                }

                if (songList[0].complete != null) {
                    songList[0].complete(true, songList[0].id);
                }
                songList.RemoveAt(0);
            }
            else {
                bool isNeedSave = false;
                WWW songLoad;
                // A saved file is opened from disk without yielding, so the loop below can start
                // playback while it is still loading.
                if (FileTool.instance.Exists(songList[0].id)) {
                    isNeedSave = false;
                    songLoad = new WWW(PathURL + "/" + songList[0].id + ".mp3");
                    if(GameVO.roomDetail!=null) {
                        if (songList[0].id == GameVO.roomDetail.songID) {
                            GameVO.m_isClickSong = false;
                            SelectPanel.Instance.StopShowProcessSlider();
                        }
                    }
                    if (GameVO.isDebug) {
                        GameVO.m_songDebugFinish = true;
                    }
                }
                else {
                    isNeedSave = true;
                    SongConfigInfo _songConfigInfo = GameVO.songConfigInfo.Find((SongConfigInfo a) => {
                        return a.id == songList[0].id;
                    });
                    // In debug mode the configured web site is overwritten with GusterSongURL
                    // before the URL is built.
                    if (GameVO.isDebug) {
                        GameVO.configInfo.webSite = GusterSongURL;
                    }
                    songLoad = new WWW(GameVO.configInfo.webSite+  _songConfigInfo.url);
                    if (SelectPanel.Instance != null) {
                        if (SelectPanel.Instance.gameObject.activeSelf) {
                            // The progress slider only follows a download the player clicked while
                            // SelectPanel is active.
                            if (GameVO.m_isClickSong) {
                                LoadSongInfo _loadSongInfo = new LoadSongInfo();
                                _loadSongInfo._www = songLoad;
                                _loadSongInfo.songId = _songConfigInfo.id;
                                SelectPanel.Instance.StartShowProcessSlider(_loadSongInfo);
                            }
                        }
                    }

                    // Network downloads are awaited in full here, so by the time the polling loop
                    // runs their WWW is already done.
                    yield return songLoad;
                }

                // Requests a 2D, streaming clip, which can report isReadyToPlay before all bytes
                // arrive.
                AudioClip ac = songLoad.GetAudioClip(false, true);
                float timeOutCount = Time.time;
                while (true) {
                    if (Time.time - timeOutCount > TimeOutMaxTime) {
                        songCache.Add(songList[0].id, ac);

                        if (songList[0].complete != null) {
                            songList[0].complete(false, songList[0].id);
                        }
                        songList.RemoveAt(0);
                        ClearLoad(songLoad);
                        break;
                    }

                    // Starts the stream once the clip is ready and either the load is done or a
                    // second has passed since it first became ready; e.g. ready at 3.0 s and still
                    // loading, it plays at 4.0 s.
                    if ((songList[0].container != null) && (songList[0].id == playSongID) && !thisLoadPlayed && ac.isReadyToPlay) {
                        if (!isReadyPlay) {
                            readyPlayTime = Time.time;
                            isReadyPlay = true;
                        }
                        if (songLoad.isDone || (Time.time - readyPlayTime >= 1f)) {
                            isPlayed = true;
                            thisLoadPlayed = true;
                            songList[0].container.clip = ac;
                            songList[0].container.Play();
                        }
                    }

                    if (songLoad.isDone) {
                        if (isNeedSave && songLoad.error == null) {
                            // Only network downloads are written to disk; songs read from a local
                            // file are not saved again. A failed download is neither saved nor cached.
                            FileTool.instance.SaveSone(songList[0].id, songLoad.bytes);

                        }
                        // Only a successful load is cached; complete reports success from the
                        // error field.
                        if (songLoad.error == null) {
                            songCache.Add(songList[0].id, ac);
                        }

                        if (songList[0].complete != null) {
                            songList[0].complete(songLoad.error == null, songList[0].id);
                        }
                        songList.RemoveAt(0);
                        ClearLoad(songLoad);
                        break;
                    }
                    yield return null;
                }

            }
        }
        // Set only when the queue drains; stopping the coroutine skips it.
        GameVO.m_songComplete = true;
    }

    public void ClearSongList() {
        // Drops every request, including the one in flight, without calling their callbacks.
        songList.Clear();
        StopCoroutine("LoadSongCoroutine");
    }
    /// <summary>
    /// 调试加载歌词
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public IEnumerator DebugLoadSongLetter(string url) {
        // Callers must run this with StartCoroutine. The parsed result goes to GameVO.songData,
        // and the combined debug flag is set only if the song side has already finished.
        GameVO.m_songLetterDebugFinish = false;
        WWW _www = new WWW(GusterSongURL + url);
        while (true) {
            if (_www.isDone) {
                GameVO.m_isDebugSongDone = true;
                Debug.Log(_www.text);
                GameVO.songData = DataParse.Parse(_www.text);
                GameVO.m_songLetterDebugFinish = true;
                if (GameVO.m_songDebugFinish) {
                    GameVO.m_songAllDebugFinish = true;
                }
                break;
            }
            yield return null;
        }
    }
    
    /// <summary>
    /// 歌词
    /// </summary>
    /// <param name="songID"></param>
    /// <param name="level"></param>
    /// <param name="complete"></param>
    public void LoadSongLetter(string songID,int level, Action<string, int, string> complete) {
        // Clearing both the queue and the cache first means every call downloads afresh; the list
        // is then always empty, so the coroutine is restarted below.
        songLetterList.Clear();
        // A newer request replaces the one in flight.
        StopCoroutine("LoadSongLetterCoroutine");
        songLetterCache.Clear();
        // The key joins id and level, e.g. "s7" with level 2 gives "s72".
        string key = songID+level.ToString();
        if (songLetterCache.ContainsKey(key)) {
            complete(songID, level, songLetterCache[key]);
            return;
        }
        if (songLetterList.Count > 0) {
            songLetterList.Insert(1, new SongLetterLoadData(songID,level, complete));
        }else {
            songLetterList.Add(new SongLetterLoadData(songID,level, complete));
            StartCoroutine("LoadSongLetterCoroutine");
        }
    }
    IEnumerator LoadSongLetterCoroutine() {
        string url = string.Empty;
        string key = songLetterList[0].id + songLetterList[0].level.ToString();
        while (songLetterList.Count > 0) {
            if (songLetterCache.ContainsKey(key)) {
                if (songLetterList[0].complete != null) {
                    songLetterList[0].complete(songLetterList[0].id,songLetterList[0].level, songLetterCache[songLetterList[0].id]);
                }
                songLetterList.RemoveAt(0);
            }else {
                SongConfigInfo _songConfigInfo = GameVO.songConfigInfo.Find((SongConfigInfo a) => {
                    return a.id == songLetterList[0].id;
                });
                // Levels 1 to 3 pick a URL from the song's config; any other level keeps the
                // previous url, initially empty.
                if (songLetterList[0].level == 1) {
                    url = _songConfigInfo.songLetter1URL;
                }else if(songLetterList[0].level ==2) {
                    url = _songConfigInfo.songLetter2URL;
                }else if(songLetterList[0].level == 3) {
                    url = _songConfigInfo.songLetter3URL;
                }

                WWW songLetterLoad = new WWW(GameVO.configInfo.webSite + url);
                yield return songLetterLoad;
                // Success caches the text under id plus level and passes it on; failure calls
                // complete with an empty id, level 0 and empty text.
                if (songLetterLoad.isDone && songLetterLoad.error == null) {
                    string songLetter = songLetterLoad.text;
                    if(songLetterList.Count > 0) {
                        songLetterCache.Add(songLetterList[0].id+ songLetterList[0].level.ToString(), songLetter);
                        if (songLetterList[0].complete != null) {
                            songLetterList[0].complete(songLetterList[0].id,songLetterList[0].level, songLetter);
                        }
                    }
                }else {
                    if (songLetterList[0].complete != null) {
                        songLetterList[0].complete(string.Empty,0, string.Empty);
                    }
                }
                if (songLetterList.Count > 0) {
                    songLetterList.RemoveAt(0);
                }
                ClearLoad(songLetterLoad);
            }
            
        }
        GameVO.m_songLetterComplete = true;
    }

    /// <summary>
    /// 加载贴图
    /// </summary>
    /// <param name="id"></param>
    /// <param name="container"></param>
    public void LoadTexture(string id, UITexture container) {
        // A cached icon is applied at once; otherwise the placeholder shows until the download
        // finishes.
        if (textureCache.ContainsKey(id)) {
            container.mainTexture = textureCache[id];
            return;
        }
        container.mainTexture = TextureLoadingImg;
        // Each container has at most one pending entry. If it is at the head, a new id aborts the
        // current request and restarts the coroutine on it; an entry further back is moved to
        // index 1.
        TextureLoadData _textureLoadData = textureList.Find((TextureLoadData a) => { return a.container == container; });
        if (_textureLoadData != null) {
            if (textureList[0].container == container) {
                if (textureList[0].id == id) {
                    return;
                }
                StopCoroutine("LoadTextureCoroutine");
                ClearLoad(textureLoad);
                textureList[0].id = id;
                StartCoroutine("LoadTextureCoroutine");

            }else {
                textureList.Remove(_textureLoadData);
                textureList.Insert(1, _textureLoadData);
            }
            return;
        }

        // New containers join at the end, and the coroutine starts only when the list was empty.
        textureList.Add(new TextureLoadData(id, container));
        if (textureList.Count == 1) {
            StartCoroutine("LoadTextureCoroutine");
        }
    }

    IEnumerator LoadTextureCoroutine() {
        
        TextureLoadData textureLoadData;

        while (textureList.Count > 0) {

            textureLoadData = textureList[0];
            // The icon URL comes from the item config with the same id, prefixed with the web
            // site.
            ItemConfigInfo itemConfigInfo = GameVO.itemConfigInfo.Find((ItemConfigInfo a) => { return a.id == textureLoadData.id; });
            textureLoad = new WWW(GameVO.configInfo.webSite + itemConfigInfo.iconURL);

            yield return textureLoad;
            textureLoadData.container.mainTexture = textureLoad.texture;
            // Two containers may have requested the same icon; the later download replaces it.
            textureCache[textureLoadData.id] = textureLoad.texture;
            ClearLoad(textureLoad);
            textureList.RemoveAt(0);

        }
    }

    void ClearLoad(WWW w) {
        w = null;
    }

    public static LoadManager instance {
        get {
            return _instance;
        }
    }
}
/// <summary>
/// One queued song-letter request; complete receives the song id, the level and the loaded text.
/// </summary>
public class SongLetterLoadData {
    public string id;
    public int level;
    public string letter;
    public Action<string,int,string> complete;// <par: 歌曲Id, 难度 1> <par2:song第几难度 2> <par3:song歌词 3>
    /// <summary>
    /// Without a callback the coroutine still loads and caches the text but notifies nobody.
    /// </summary>
    public SongLetterLoadData(string id,int level) {
        this.id = id;
        this.level = level;
    }
    public SongLetterLoadData(string id,int level, Action<string, int, string> complete) {
        this.id = id;
        this.level = level;
        this.complete = complete;
    }
}
