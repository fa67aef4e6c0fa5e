/*
 * Runs one round of the rhythm game, routing DataCenter begin/end events, judged results from
 * GameKey and key presses from Interactive through this controller. On a begin event with a
 * non-negative status, MusicPlay resets round state and hands the song's icons, figure actions and
 * climaxes to GameKey, RoleController and MainCamera. It then starts MusicTimeTick, which feeds
 * elapsed song seconds to GameKey and the camera each frame. Each hit raises the combo and adds a
 * tier-based score through GameUI, while misses reset the combo and can trigger a role miss
 * animation. In debug mode a coroutine drives the begin and end after fixed waits instead.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour
{

    public GameKey myGameKey;
    public MainCamera myCamera;
    public RoleController myRoleController;
    public GameUI myGameUI;
    /// <summary>
    /// Set by MusicPlay from Time.time, and MusicTimeTick subtracts it to get seconds into the
    /// song. It is static, so it can be read without a reference to this component.
    /// </summary>
    public static float musicBeginTime;
    /// <summary>
    /// Minimum seconds since the last miss animation before a miss counts toward missNum again.
    /// </summary>
    private static float MissActionDistanceTime = 8f;

    /// <summary>
    /// Time.time when the miss animation last played. Because it starts at 0, misses before
    /// Time.time reaches 8 seconds are not counted.
    /// </summary>
    private float missActionTime = 0f;
    /// <summary>
    /// Counted misses since the last miss animation. It is reset at round start and whenever the
    /// animation fires.
    /// </summary>
    private int missNum = 0;

    /// <summary>
    /// 是否打了第一个icon
    /// </summary>
    private bool m_isclick = false;
    /// <summary>
    /// Consecutive hits. It picks the score tier in GameKeyResultHandler and is cleared by a Miss
    /// and by MusicPlay.
    /// </summary>
    private int m_comboNum = 0;

    /// <summary>
    /// In debug mode, starts the round 6.5 seconds after enabling and waits the song length. It
    /// then shows the end screen with fixed zero-score results and the current player list, without
    /// waiting for DataCenter events.
    /// </summary>
    IEnumerator TryDebugCoroutine() {
        yield return new WaitForSeconds(6.5f);
        MusicPlay();
        Sound.instance.PlayMusic(GameVO.m_currentSongInfo.id);
        // songData.length is in milliseconds (MusicTimeTick scales it by 0.001 too), so dividing
        // by 1000 gives the wait in seconds.
        yield return new WaitForSeconds(GameVO.songData.length / 1000);
        myRoleController.PlayFinish();
        DataClass.GameEnd data = new DataClass.GameEnd();
        data.coin = 0;
        data.level = 1;
        data.model = 0;
        data.rank = 1;
        data.score = 0;
        data.status = 0;
        data.allPlayerInfos = GameVO.playerMates;
        myGameUI.GameEnd(data);
    }

	/// <summary>
	/// Each subscription here is undone one-to-one in OnDisable, so a disabled controller receives
	/// no events and re-enabling does not subscribe twice.
	/// </summary>
	void OnEnable(){
		DataCenter.SC_GameBegin += GameBeginHandler;
		DataCenter.SC_GameEnd += GameEndHandler;
		myGameKey.KeyIconResult += GameKeyResultHandler;
		Interactive.instance.BlanketKeyDown += BlanketDownHandler;

        if (GameVO.isDebug)
        {
            // Started by name so OnDisable can stop it with StopCoroutine(string).
            StartCoroutine("TryDebugCoroutine");
        }
	}

	void OnDisable(){
		DataCenter.SC_GameBegin -= GameBeginHandler;
		DataCenter.SC_GameEnd -= GameEndHandler;
		myGameKey.KeyIconResult -= GameKeyResultHandler;
		Interactive.instance.BlanketKeyDown -= BlanketDownHandler;

        if (GameVO.isDebug)
        {
            StopCoroutine("TryDebugCoroutine");
        }
	}

	/// <summary>
	/// The tip is shown for every status, but only a non-negative status continues to the end
	/// sequence.
	/// </summary>
	void GameEndHandler (DataClass.GameEnd data)
    {        
        TipCanvas.instance.Show(data.status);
        if(data.status < 0) { return; }
        
        myRoleController.PlayFinish();
        // A player whose id is not the room's userID gets the room difficulty reset to 0.
        if(GameVO.roomDetail.userID != GameVO.playerInfo.id) {
            GameVO.roomDetail.difficulty = 0;
        }
        
        // The end screen appears only after the 5 second wait in GameEndCoroutine.
        StartCoroutine("GameEndCoroutine",data);
    }

    IEnumerator GameEndCoroutine(DataClass.GameEnd data) {
        yield return new WaitForSeconds(5f);

        myGameUI.GameEnd(data);
    }

    /// <summary>
    /// Scores one judged icon. Each non-Miss result adds one to the combo, then pays a rate picked
    /// by combo tier: 1-20, 21-50, 51-100 and over 100. For example, the 21st consecutive Perfect
    /// scores 332 instead of 200.
    /// </summary>
    void GameKeyResultHandler(KeyIconData.ResultType resultType) 
    {
        switch (resultType)
        {
            case KeyIconData.ResultType.Nice:
                if (!m_isclick)
                {
                    m_isclick = true;
                    m_comboNum++;
                }
                else
                {
                    m_comboNum++;
                }
                // m_comboNum is at least 1 here because it was just incremented, so exactly one
                // tier matches.
                if (m_comboNum >=1 && m_comboNum <= 20)
                {
                    myGameUI.SetScore(80, resultType);
                }
                else if (m_comboNum > 20 && m_comboNum <= 50)
                {
                    myGameUI.SetScore(132, resultType);
                }
                else if (m_comboNum > 50 && m_comboNum <= 100)
                {
                    myGameUI.SetScore(186, resultType);
                }
                else if (m_comboNum > 100)
                {
                    myGameUI.SetScore(200, resultType);
                }
                break;
            case KeyIconData.ResultType.Cool:
                if (!m_isclick)
                {
                    m_isclick = true;
                    m_comboNum++;
                }
                else
                {
                    m_comboNum++;
                }
                if (m_comboNum >= 1 && m_comboNum <= 20)
                {
                    myGameUI.SetScore(183, resultType);
                }
                else if (m_comboNum > 20 && m_comboNum <= 50)
                {
                    myGameUI.SetScore(303, resultType);
                }
                else if (m_comboNum > 50 && m_comboNum <= 100)
                {
                    myGameUI.SetScore(426, resultType);
                }
                else if (m_comboNum > 100)
                {
                    myGameUI.SetScore(549, resultType);
                }
                break;
            case KeyIconData.ResultType.Great:
                if (!m_isclick)
                {
                    m_isclick = true;
                    m_comboNum++;
                }
                else
                {
                    m_comboNum++;
                }
                if (m_comboNum >= 1 && m_comboNum <= 20)
                {
                    myGameUI.SetScore(163, resultType);
                }
                else if (m_comboNum > 20 && m_comboNum <= 50)
                {
                    myGameUI.SetScore(270, resultType);
                }
                else if (m_comboNum > 50 && m_comboNum <= 100)
                {
                    myGameUI.SetScore(379, resultType);
                }
                else if (m_comboNum > 100)
                {
                    myGameUI.SetScore(489, resultType);
                }
                break;
            case KeyIconData.ResultType.Perfect:
                if (!m_isclick)
                {
                    m_isclick = true;
                    m_comboNum++;
                }
                else
                {
                    m_comboNum++;
                }
                if (m_comboNum >= 1 && m_comboNum <= 20)
                {
                    myGameUI.SetScore(200, resultType);
                }
                else if (m_comboNum > 20 && m_comboNum <= 50)
                {
                    myGameUI.SetScore(332, resultType);
                }
                else if (m_comboNum > 50 && m_comboNum <= 100)
                {
                    myGameUI.SetScore(466, resultType);
                }
                else if (m_comboNum > 100)
                {
                    myGameUI.SetScore(600, resultType);
                }
                break;
            case KeyIconData.ResultType.Miss:
                // A miss counts toward the animation only if MissActionDistanceTime has passed
                // since the last one. The score penalty and combo reset apply either way.
                if (Time.time - missActionTime >= MissActionDistanceTime)
                {
                    missNum++;
                }
                myGameUI.SetScore(GameVO.configInfo.KeyIcon_MissScore, resultType);
                m_isclick = false;
                m_comboNum = 0;
                break;
        }
        // This check runs after every result, so the animation fires as soon as counted misses
        // reach the configured threshold. Recording missActionTime then starts the cool-down.
        if (missNum >= GameVO.configInfo.MissActionNum)
        {
            missNum = 0;
            myRoleController.RolePlayMissAction();
            missActionTime = Time.time;
        }
    }

    /// <summary>
    /// A negative status only shows the tip and does not start the music.
    /// </summary>
    void GameBeginHandler (DataClass.GameBegin data)
	{
        TipCanvas.instance.Show(data.status);
        if(data.status < 0) { return; }
        MusicPlay();
        Sound.instance.PlayMusic(GameVO.roomDetail.songID);
    }
	
	/// <summary>
	/// Forwards every key press to GameKey for judging.
	/// </summary>
	void BlanketDownHandler (Interactive.KeyType keyType){
		myGameKey.BlanketDown (keyType);
	}

    /// <summary>
    /// Resets round state before handing out song data. It must run before MusicTimeTick, which
    /// reads musicBeginTime.
    /// </summary>
    void MusicPlay() 
    {
        musicBeginTime = Time.time;
        missNum = 0;
        m_isclick = false;
        m_comboNum = 0;
        GameVO.m_arrow = 0;
        GameVO.score = 0;
        // GameKey copies the icon list into its own list, so GetFullMarks below still sees the
        // full count.
        myGameKey.GameBegin(GameVO.songData.allKeyIcons);
        GetFullMarks(GameVO.songData.allKeyIcons);
        myRoleController.GameBegin(GameVO.songData.allFigureAction);
        myCamera.GameBegin(GameVO.songData.allClimax);
        myGameUI.TimeCountBegin();
        EffectsController.instance.Hide();
        // Started by name, like the other coroutines in this class.
        StartCoroutine("MusicTimeTick");//音乐控制器
    }
    /// <summary>
    /// 获取满分
    /// </summary>
    /// <param name="_list"></param>
    void GetFullMarks(System.Collections.Generic.List<KeyIconData> _list) 
    {
        GameVO.m_fullMarks = 0;
        int count = _list.Count;
        // The maximum assumes every hit is Perfect: each hit at its tier's rate (200, 332, 466)
        // up to the 100th, plus 600 for each hit after that. With 150 notes, remainder is 50 and
        // the total is 4000 + 9960 + 23300 + 30000 = 67260; with 30 notes it is 4000 + 3320.
        int remainder = count - Mathf.Min(count, 100);
        GameVO.m_fullMarks += Mathf.Min(count, 20) * 200;
        GameVO.m_fullMarks += (Mathf.Min(count, 50) - Mathf.Min(count, 20)) * 332;
        GameVO.m_fullMarks += (Mathf.Min(count, 100) - Mathf.Min(count, 50)) * 466;
        GameVO.m_fullMarks += remainder * 600;
    }

    /// <summary>
    /// Drives the note and camera timelines with elapsed seconds each frame. It stops once the song
    /// length (in milliseconds, hence the 0.001) has passed, and after that GameKey spawns no more
    /// icons.
    /// </summary>
    IEnumerator MusicTimeTick () {
        while (true) {
            float passedTime = (Time.time - musicBeginTime);
			myGameKey.KeyIconTick (passedTime);
			myCamera.CameraTick(passedTime);
            if(passedTime >= GameVO.songData.length * 0.001f) {
                break;
            }
			yield return null;
		}
	}
}
