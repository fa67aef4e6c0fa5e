/*
 * Holds session-wide game state as public static fields that other code reads and writes directly.
 * This covers configuration, song and item lists, the current room, player and teammates, per-song
 * hit counters, and the flags that steer scene flow. Nothing here checks or resets values. Because
 * the fields are static, they survive scene loads: a flag set during one visit stays set until
 * some code clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameVO : MonoBehaviour
{
	public static DataClass.ConfigInfo configInfo = new DataClass.ConfigInfo();
    //bool 
    public static bool m_isFirstEnterRoom = true;

    public static bool m_isFistEnterHall = true;

    public static bool m_isbackHallToLogin = false;

	//是否是注册后的登录.
	public static bool m_isRegisterLogin = false;

    //是否是调试模式
    public static bool isDebug = false;
    public static bool m_isAutoLogin = false;
    public static bool m_isKickOff = false;
    public static bool m_isDebugSongDone = false;
    public static int m_debugSongIndex = 1;

    /// <summary>
    /// SceneController sets this back to false whenever it switches to the hall.
    /// </summary>
    public static bool m_isEnterRoom = false;
    public static bool m_creatRoom = false;
    public static bool m_createRoomClick = false;
    public static bool m_songComplete = false;
    public static bool m_songLetterComplete = false;
    public static bool m_songLoadComplete = false;

    //点击创建房间
    public static bool m_createRoomBtnIsClicked = false;

    /// <summary>
    /// Unlike songConfigInfo, this starts null until assigned, as do roomDetail, playerInfo and
    /// songData below. Calling members on any of them before assignment throws
    /// NullReferenceException.
    /// </summary>
    public static List<DataClass.ItemConfigInfo> itemConfigInfo;

    public static List<DataClass.SongConfigInfo> songConfigInfo = new List<DataClass.SongConfigInfo>();

    public static DataClass.RoomDetail roomDetail;

    public static List<DataClass.UserInfo> playerMates = new List<DataClass.UserInfo>();

    public static DataClass.UserInfo playerInfo;

    public static DataClass.SongConfigInfo m_currentSongInfo = new DataClass.SongConfigInfo();

    public static SongData songData;

    public static int m_roomIndex = 1;

    public static int m_arrow = 0;

    /// <summary>
    /// Score and judgement counters start at zero and are not cleared anywhere in this class.
    /// </summary>
    public static int score;
    public static int niceNum;
    public static int coolNum;
    public static int greatNum;
    public static int perfectNum;
    public static int missNum;

	public static bool m_getAllSongFinish = false;

	public static bool m_isDisconnect = false;

	public static bool m_isClickSong = false;

	//填充过定时room的歌曲.
	public static bool m_songDebugFinish = false;
	public static bool m_songLetterDebugFinish = false;
	public static bool m_songAllDebugFinish = false;

	//不随机为第一首歌
	public static int m_songIndex = 1;

	//随机报名
	public static string randomID;

	//公告文本
	public static string m_notice;

	//截图满分.
	public static int m_fullMarks;

}
