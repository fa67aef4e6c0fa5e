/*
 * Runs a background music player driven by buttons and board keys. PlayRandom picks any configured
 * song, while Play and the next button pick a given one, and both start it through Begin, which
 * lifts any pause and hands the id to Sound. Update watches the music audio source and starts
 * another random song once the current one stops, unless the player is paused or
 * SetNeedPlay(false) was called. songPlayList keeps the ids started since the last random pick so
 * the previous button can step back through them.
 */
using UnityEngine;
using DataClass;
using System.Collections.Generic;

/// <summary>
/// 音乐播放器
/// </summary>
public class MusicPlayer : DanceButtonPanel
{
    private static MusicPlayer _instance;
    /// <summary>
    /// 播放按钮名
    /// </summary>
    private const string PlayBtnStr = "Play";
    /// <summary>
    /// 暂停按钮名
    /// </summary>
    private const string PauseBtnStr = "PauseBtn";
    /// <summary>
    /// 静音关按钮名
    /// </summary>
    private const string MuteOffBtnStr = "Mute_Btn_Normal";
    /// <summary>
    /// 静音开按钮名
    /// </summary>
    private const string MuteOnBtnStr = "CancelMute_Btn_Normal";

    /// <summary>
    /// Play drops the oldest id only when the list already holds more than this, so the history
    /// settles at eleven ids. At 11 it removes one and adds one, and at 10 it just adds.
    /// </summary>
    private const int MaxSongPlayList = 10;
    private const int MaxRandomPlayTime = 10;

    public UILabel myNameTxt;
    public DanceButton myReplayBtn;
    public DanceButton myLastBtn;
    public DanceButton myPlayBtn;
    public DanceButton myNextBtn;
    public DanceButton myMuteBtn;

    private SongConfigInfo songInfo;
    private bool isPause = false;
    /// <summary>
    /// Raised whenever a song is started and lowered by Update once the audio source reports
    /// playing. This keeps Update from starting yet another random song in the frames before the
    /// new track begins.
    /// </summary>
    private bool isRandomPlayed = false;
    private bool isMute = false;
    private List<string> songPlayList; // 存储歌曲号：为了能直接跳转到上一首的功能


    private bool _isNeedPlay = true;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {

    }

    /// <summary>
    /// 随机播放
    /// </summary>
    public void PlayRandom()
    {
        if (isPause)
        {
            return;
        }
        isRandomPlayed = true;
        int randomSongIndex = Random.Range(0, GameVO.songConfigInfo.Count);
        songInfo = GameVO.songConfigInfo[randomSongIndex];
        // A random pick starts a fresh history, so the previous button never steps back past it.
        songPlayList = new List<string>();
        songPlayList.Add(songInfo.id);

        Begin();

    }

    /// <summary>
    /// 播放指定的歌曲
    /// </summary>
    /// <param name="id"></param>
    public void Play(string id)
    {
        // Reads songInfo.id and songPlayList, so PlayRandom must have run first. Asking for the
        // song that is already current does nothing.
        if (id == songInfo.id)
        {
            return;
        }
        isRandomPlayed = true;
        songInfo = GameVO.songConfigInfo.Find((SongConfigInfo a) => { return a.id == id; });
        if (songPlayList.Count > MaxSongPlayList)
        {
            songPlayList.RemoveAt(0);
        }
        songPlayList.Add(id);
        Begin();
    }

    private void Begin()
    {
        // Starting a song while paused swaps the play button back to its pause icon before the
        // pause flag is cleared.
        if (isPause)
        {
            myPlayBtn.ChangePlayBtnSprites(PauseBtnStr);
        }
        isPause = false;
        _isNeedPlay = true;
        Sound.instance.PlayMusic(songInfo.id);
        myNameTxt.text = songInfo.name;
    }

    void Update()
    {
        // Auto-advance picks a random song when the music source is idle, no start is pending, the
        // player is not paused and playing is wanted.
        if (!isRandomPlayed && !isPause && _isNeedPlay && !Sound.instance.currentMusicAudioSource.isPlaying)
        {
            PlayRandom();
        }
        if (isRandomPlayed && Sound.instance.currentMusicAudioSource.isPlaying)
        {
            isRandomPlayed = false;
        }
    }

    void OnEnable()
    {
        myReplayBtn.onClick += DanceBtnClickHandler;
        myLastBtn.onClick += DanceBtnClickHandler;
        myPlayBtn.onClick += DanceBtnClickHandler;
        myNextBtn.onClick += DanceBtnClickHandler;
        myMuteBtn.onClick += DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myReplayBtn.onClick -= DanceBtnClickHandler;
        myLastBtn.onClick -= DanceBtnClickHandler;
        myPlayBtn.onClick -= DanceBtnClickHandler;
        myNextBtn.onClick -= DanceBtnClickHandler;
        myMuteBtn.onClick -= DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
        // 在静音按钮上按右键，或在任一按钮上按下键时，焦点移出播放器
        if ((currentButton == myMuteBtn && keyType == Interactive.KeyType.Right) || (currentButton != null && keyType == Interactive.KeyType.Down))
        {
            if (DirectionBeyond != null)
            {
                DirectionBeyond(keyType, currentButton);
            }
            currentButton = null;
        }
        else
        {
            base.BoardKeyDown(keyType);
        }
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (button == myReplayBtn.gameObject) // 重播
        {
            myReplayBtn.Hover(true);
            Sound.instance.RePlay();
        }
        else if (button == myLastBtn.gameObject) // 播放上一首
        {
            // With one id or none in history there is nothing to step back to, so the current song
            // restarts and any pause is lifted.
            if (songPlayList.Count <= 1)
            {
                Sound.instance.RePlay();
                if (isPause)
                {
                    myPlayBtn.ChangePlayBtnSprites(PauseBtnStr);
                    isPause = false;
                }
            }
            else
            {
                // Only the current id is removed, and Begin does not add the previous one again.
                // For example, [A, B, C] becomes [A, B] and B plays, so a second press reaches A.
                songPlayList.RemoveAt(songPlayList.Count - 1); //　去除当前歌曲
                // 取出上一首歌曲
                songInfo = GameVO.songConfigInfo.Find((SongConfigInfo a) => { return a.id == songPlayList[songPlayList.Count - 1]; });
                Begin();
            }
            myLastBtn.Hover(true);
        }
        else if (button == myPlayBtn.gameObject) // 播放/暂停
        {
            if (!isPause)
            {
                myPlayBtn.ChangePauseBtnSprites(PlayBtnStr);
                myPlayBtn.ShowHoverIcon();
                Sound.instance.Pause();
            }
            else
            {
                myPlayBtn.ChangePlayBtnSprites(PauseBtnStr);
                myPlayBtn.ShowHoverIcon();
                Sound.instance.Continue();
            }
            isPause = !isPause;
            myPlayBtn.Hover(true);
        }
        else if (button == myNextBtn.gameObject) // 下一首
        {
            int randomSongIndex = Random.Range(0, GameVO.songConfigInfo.Count);
            // A repeat of the current song moves to the next index, and the last index wraps to 0;
            // with five songs, a draw of 4 that matches the current song becomes 0. With a single
            // song the wrapped index still matches, and Play returns without change.
            if (songInfo.id == GameVO.songConfigInfo[randomSongIndex].id) // 和当前歌曲一样
            {
                if (randomSongIndex == GameVO.songConfigInfo.Count - 1)
                {
                    randomSongIndex = 0;
                }
                else
                {
                    randomSongIndex++;
                }
            }
            Play(GameVO.songConfigInfo[randomSongIndex].id);
            myNextBtn.Hover(true);
        }
        else if (button == myMuteBtn.gameObject) // 静音开关
        {
            if (isMute)
            {
                Sound.instance.Mute(false);
            }
            else
            {
                Sound.instance.Mute(true);
            }
            isMute = !isMute;
            myMuteBtn.Hover(true);
        }
    }

    /// <summary>
    /// Passing false stops Update from starting songs after the current one ends, until the next
    /// Begin sets it back to true.
    /// </summary>
    public void SetNeedPlay(bool isNeedPlay)
    {
        _isNeedPlay = isNeedPlay;
    }

    public bool isNeedPlay
    {
        get { return _isNeedPlay; }
    }

    public static MusicPlayer instance
    {
        get { return _instance; }
    }


}
