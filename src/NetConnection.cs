/*
 * A persistent Unity component that owns the game server connection and the startup flow. Each
 * successful connect sends a heart tick, the config request and a random-ID request. The config
 * reply then starts the paged team song requests, and routes either to auto-login by saved openid
 * or to the login scene. Packages handed to PackageIn are queued under a lock and dispatched to
 * DataServer in FixedUpdate. A reply-driven heartbeat sends a tick five seconds after each reply
 * and drops the connection after twenty seconds of silence; FixedUpdate turns that loss into a
 * reconnect and a return to login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetConnection : MonoBehaviour
{
    /// <summary>
    /// Polled by Update, which clears it before acting. Each time it is set true, the shutdown tip
    /// and the scene change happen once.
    /// </summary>
    public static bool m_isSeverShutDown = false;
    //android的配置文件版本，如有配置文件改动，此版本也需要改动一致
    public static string ConfigVersion = "2.04";
    /// <summary>
    /// Sent with the config request and used by CheckChannle to choose the analytics channel name.
    /// Values 9 and 10 also hide the config status tip and select their own update routes.
    /// </summary>
    public static int PlatformVersion = 3;

    //Node游戏服务器
    static string host = System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "203.0.113.10";
    static int port = 8899;

    /// <summary>
    /// Seconds HeartCount waits after a tick reply before sending the next tick.
    /// </summary>
    static int HeartTickDistanceTime = 5;
    /// <summary>
    /// Seconds without a tick reply after which HeartCutCount drops the connection.
    /// </summary>
    static int HeartTickCutTime = 20;

    /// <summary>
    /// Incoming packages waiting for FixedUpdate. Every access is under lock(allPackage), so
    /// PackageIn can be called from a different thread than FixedUpdate.
    /// </summary>
    static List<Package> allPackage = new List<Package>();
    /// <summary>
    /// A cheap hint that the queue may be non-empty. PackageIn sets it under the lock, and
    /// FixedUpdate clears it under the lock only on finding the queue empty, so a package added
    /// later still sets it again.
    /// </summary>
    static bool isMsgIn = false;

    static string account, password;
    /// <summary>
    /// Checked together with PlatformVersion in ConfigDataHandler's update branch.
    /// </summary>
    public static int channel = 3;

    public static event System.Action AppQuit;

    public static string randomID;
    int songConfigPageIndex;
    /// <summary>
    /// Item paging cursor. SongConfigDataHandler resets it to 1 before requesting item page 1.
    /// </summary>
    int itemConfigPageIndex;

    void Awake()
    {
        Application.targetFrameRate = 60;
        Application.runInBackground = true;
        // Keeps the connection, its handlers and the heartbeat coroutines alive across scene
        // changes.
        DontDestroyOnLoad(gameObject);
        GameVO.m_songLoadComplete = false;
        Screen.fullScreen = false;
        AndroidNativeTool.Init();        
    }

    void Start()
    {
        Connect();
        // Must run before the analytics start call below, which takes m_qudao as its channel id.
        CheckChannle();
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", m_qudao);
        Umeng.Analytics.SetLogEnabled(false);
        Umeng.GA.StartLevel("Login");
        DataCenter.SC_ChangeModeOrSong += ChangeModeOrSong;
        DataCenter.SC_PlayerInRoom += PlayerInRoom;
    }

    /// <summary>
    /// Stays null when PlatformVersion matches no case in CheckChannle.
    /// </summary>
    private string m_qudao;
    void CheckChannle()
    {
        switch (PlatformVersion)
        {
            case -1:
                m_qudao = "阿里";
                break;
            case 11:
                m_qudao = "卓影";
                break;
            case 10:
                m_qudao = "创维";
                break;
            case 8:
                m_qudao = "官网";
                break;
            case 9:
                m_qudao = "海信";
                break;
            case 6:
                m_qudao = "TCL";
                break;
            case 3:
                m_qudao = "奇珀";
                break;
            case 5:
                m_qudao = "沙发";
                break;
            case 4:
                m_qudao = "当贝";
                break;
            case 2:
                m_qudao = "乐视";
                break;
            case 17:
                m_qudao = "看尚TV";
                break;
            default:
                break;
        }
    }

    public static void Connect()
    {
        // Uses the host from the GAME_SERVER_HOST environment variable when set, otherwise the
        // built-in fallback.
        MySocket.instance.Connect(host, NetConnection.port);
    }

    #region 监听脚本的系统函数

    /// <summary>
    /// Every subscription here has a matching removal in OnDisable, so disabling the component
    /// stops all of these handlers.
    /// </summary>
    void OnEnable()
    {
        MySocket.instance.SocketConnect += SocketConnectHandler;
        MySocket.instance.SocketConnectFalse += SocketConnectFalseHandler;
        DataCenter.SC_Config += ConfigDataHandler;
        DataCenter.SC_Login += LoginHandler;
        DataCenter.SC_SongConfig += SongConfigDataHandler;
        DataCenter.SC_ItemConfig += ItemConfigDataHandler;
        DataCenter.SC_PlayerInfoChanged += PlayerInfoChangedHandler;
        DataCenter.SC_PlayerMatesInfoChanged += PlayerMatesInfoChangedHandler;
        DataCenter.SC_RegistAccount += RegistHandler;
        DataCenter.SC_AutoLogin += AutoLogin;
        DataCenter.SC_HeartTick += HeartTickHandler;
        DataCenter.SC_KickOut += KickOutHandler;
        DataCenter.SC_RandomID += SaveRandomID;
        DataCenter.SC_Channel += ChannelHandler;
        DataCenter.SC_GusterSongConfig += GusterSongConfigHandle;
    }

    void OnDisable()
    {
        MySocket.instance.SocketConnect -= SocketConnectHandler;
        MySocket.instance.SocketConnectFalse -= SocketConnectFalseHandler;
        DataCenter.SC_Config -= ConfigDataHandler;
        DataCenter.SC_Login -= LoginHandler;
        DataCenter.SC_SongConfig -= SongConfigDataHandler;
        DataCenter.SC_ItemConfig -= ItemConfigDataHandler;
        DataCenter.SC_PlayerInfoChanged -= PlayerInfoChangedHandler;
        DataCenter.SC_PlayerMatesInfoChanged -= PlayerMatesInfoChangedHandler;
        DataCenter.SC_RegistAccount -= RegistHandler;
        DataCenter.SC_HeartTick -= HeartTickHandler;
        DataCenter.SC_KickOut -= KickOutHandler;
        DataCenter.SC_RandomID -= SaveRandomID;
        DataCenter.SC_Channel -= ChannelHandler;
        DataCenter.SC_AutoLogin -= AutoLogin;
        DataCenter.SC_GusterSongConfig -= GusterSongConfigHandle;
    }

    void Update()
    {
        if (m_isSeverShutDown)
        {
            m_isSeverShutDown = false;
            TipCanvas.instance.Show(-4001);
            SceneController.Change(SceneController.Type.login);
        }
    }

    #endregion

    #region 事件处理

    void SocketConnectHandler()
    {
        // Arms the loss check in FixedUpdate, so that check fires only after a connect has
        // succeeded.
        isSocketBegin = true;
        // The reply to this first tick is what starts both heartbeat coroutines in
        // HeartTickHandler.
        DataCenter.Send_HeartTick();
        DataCenter.Send_Config(ConfigVersion, PlatformVersion);     //告诉服务器客户端是哪个渠道，不同渠道会有不同的配置文件等
        DataCenter.Send_RequestRandomID();
        Debug.Log("complete1");
        Debug.Log("complete");
    }

    //连接服务器失败
    void SocketConnectFalseHandler()
    {
        // A one-shot System.Timers.Timer retries the connect after 7000 ms. Its Elapsed handler
        // runs on a thread pool thread, not Unity's main thread.
        System.Timers.Timer tc = new System.Timers.Timer();
        tc.Elapsed += MySocketConnect;
        tc.Interval = 7000;
        tc.AutoReset = false;   //只重试一次，失败时会再触发本函数
        tc.Start();
        tc.Enabled = true;

        // If the socket is already up, the retry is cancelled before it fires.
        if (MySocket.instance.Connected)
        {
            Debug.Log("stop");
            tc.Stop();
            tc.Enabled = false;
        }
    }

    /// <summary>
    /// Disposes the one-shot timer that raised it, then reconnects. A further failure runs
    /// SocketConnectFalseHandler again and arms a new timer.
    /// </summary>
    void MySocketConnect(object source, System.Timers.ElapsedEventArgs e)
    {
        ((System.Timers.Timer)source).Dispose();
        Debug.Log("111111");
        Connect();
    }

    #endregion

    #region 接收到后台的服务器返回的信息

    //注册账号处理程序
    void RegistHandler(DataClass.RegistAccount data)
    {
        // The tip is shown for every status. A successful registration then logs in straight away
        // with the returned account.
        TipCanvas.instance.Show(data.status);

        if (data.status < 0)
        {
            return;
        }
        GameLogin(data.account, data.password);
    }

    /// <summary>
    /// 使用账户名、密码请求主机进行登录
    /// </summary>
    /// <param name="ac"></param>
    /// <param name="pa"></param>
    public static void GameLogin(string ac, string pa)
    {
        // Kept in static fields. Only the account is saved to PlayerPrefs under myaccount; the
        // password is not.
        account = ac;
        password = pa;
        PlayerPrefs.SetString("myaccount", ac);
        
        DataCenter.Send_Login(account, password);
    }
    [SerializeField]
    private GameObject m_uiUpdate;

    //接收到基础配置数据
    void ConfigDataHandler(DataClass.Config data)
    {
        // Channels 9 and 10 never see the config status tip, whether the reply succeeded or
        // failed.
        if (PlatformVersion != 9 && PlatformVersion != 10)
        {    
            TipCanvas.instance.Show(data.status);
        }

        if (data.status < 0)
        {
            // Only -99 leads anywhere; any other negative status just returns below.
            if(data.status == -99)
            {
                // Either channel or PlatformVersion can select this route, and 10 is checked
                // before 9. With channel 9 and PlatformVersion 10, the version-10 route wins.
                if(channel == 10 || PlatformVersion == 10)
                {
                    AndroidNativeTool.KukaiUpdateApk();
                    m_uiUpdate.SetActive(true);
                }
                else if(channel == 9 || PlatformVersion == 9)
                {
                    AndroidNativeTool.OpenOtherApp("himarket://details?id=com.TVdance.dance&isAutoDownload=" + 1 + "&appId=YOUR_HIMARKET_APP_ID&backToMain=" + false);
                    m_uiUpdate.SetActive(true);
                }
                else if (data.apkTV_URL != string.Empty && data.apkTV_URL != " " && data.apkTV_URL != null)
                {
                    // A null or empty MD5 is normalized to an empty string before it is passed to
                    // UpdateApk.
                    if(string.IsNullOrEmpty(data.info.versionMd5))
                    {
                        data.info.versionMd5 = string.Empty;
                    }
                    AndroidNativeTool.UpdateApk(data.apkTV_URL, data.info.versionMd5);
                }
                else
                {
                    // With no update route available, the app disconnects, waits three seconds and
                    // quits.
                    StartCoroutine("Exit");
                }
            }
            return;
        }

        //获取团队赛用的特定曲目
        DataCenter.Send_GusterSong(1);//请求团队赛第一页
        // Stored before the login routes below, so handlers that read GameVO.configInfo, such as
        // ChannelHandler, find it set.
        GameVO.configInfo = data.info;
        // FixedUpdate sets m_isDisconnect on connection loss. A first start goes to auto-login or
        // the login scene; a reconnect only clears the loss flags and returns to login.
        if (!GameVO.m_isDisconnect)
        {
            if (PlayerPrefs.HasKey("openid"))
            {
                string openid = PlayerPrefs.GetString("openid");
                DataCenter.Send_OpenId(openid);
                // m_isAutoLogin is set as soon as the openid is sent, before any reply arrives.
                GameVO.m_isAutoLogin = true;
            }
            else
            {
                SceneController.Change(SceneController.Type.login);
            }
        }
        else
        {
            // If the socket dropped again before this reply was handled, the loss flags stay set.
            if (MySocket.instance.Connected)
            {
                GameVO.m_isDisconnect = false;
                GameVO.m_isKickOff = false;
                SceneController.Change(SceneController.Type.login);
            }
        }
    }

    void PlayerInRoom(DataClass.PlayerInRoom data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }

        GameVO.playerMates.Add(data.playerInfo);
        // The sound and the refresh run only while a WaitingRoom instance exists; the mates list
        // is updated either way.
        if (WaitingRoom.Instance != null)
        {
            Sound.instance.PlaySound(Sound.StaticType.playerIn);
            WaitingRoom.Instance.ResetData();
        }
    }


    void LoginHandler(DataClass.Login data)
    {
        TipCanvas.instance.Show(data.status);


        if (data.status < 0)
        {
            return;
        }
        // A login reply that arrives before the team song chain has finished shows a tip and
        // leaves the scene unchanged.
        if (GameVO.m_getAllSongFinish)
        {
            SceneController.Change(SceneController.Type.hall);
        }
        else
        {
            TipCanvas.instance.Show(-4006);
        }
    }

    void SongConfigDataHandler(DataClass.SongConfig data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }

        // Entries are appended to GameVO.songConfigInfo, which also receives the team songs from
        // GusterSongConfigHandle. An empty page adds nothing but still advances the paging.
        int i = 0, j = data.info.Count;
        for (; i < j; i++)
        {
            GameVO.songConfigInfo.Add(data.info[i]);
        }
        // Each reply whose cursor is below totalPage requests the next page. Otherwise the item
        // chain starts from page 1 with a fresh list.
        if (songConfigPageIndex < data.totalPage)
        {
            songConfigPageIndex += 1;
            DataCenter.Send_SongConfig(songConfigPageIndex);
        }
        else
        {
            // Resetting the cursor and the list here makes a repeated run start the items over
            // instead of appending to the old ones.
            itemConfigPageIndex = 1;
            GameVO.itemConfigInfo = new List<DataClass.ItemConfigInfo>();
            DataCenter.Send_ItemConfig(1);
        }
    }

    void ChannelHandler(DataClass.GetByuChannel _data)
    {
        TipCanvas.instance.Show(_data.status);

        if (_data.status < 0)
        {
            return;
        }
        // Relies on ConfigDataHandler having set GameVO.configInfo first.
        GameVO.configInfo.QRCodeURL = _data.url;
        GameVO.m_notice = _data.notice;
        LoginController.instance.SetNotice();
    }

    void ItemConfigDataHandler(DataClass.ItemConfig data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }

        int i = 0, j = data.info.Count;
        for (; i < j; i++)
        {
            GameVO.itemConfigInfo.Add(data.info[i]);
        }
        // With totalPage 2 and the cursor at 1, page 1's reply requests page 2. Page 2's reply
        // finds 2 not below 2 and switches to the hall.
        if (itemConfigPageIndex < data.totalPage)
        {
            itemConfigPageIndex += 1;
            DataCenter.Send_ItemConfig(itemConfigPageIndex);
        }
        else
        {
            SceneController.Change(SceneController.Type.hall);
        }
    }

    void PlayerInfoChangedHandler(DataClass.PlayerInfoChanged data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }
        GameVO.playerInfo = data.userInfo;
    }

    void PlayerMatesInfoChangedHandler(DataClass.PlayerMatesInfoChanged data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }
        GameVO.playerMates = data.allPlayerInfos;
    }

    void ChangeModeOrSong(DataClass.ChangeModeOrSong _data)
    {
        // Only in the WaitingRoom scene is the song letter loaded. For a player whose id differs
        // from the room's userID, the difficulty is also set and the non-host panel refreshed.
        if (Application.loadedLevelName == "WaitingRoom")
        {
            LoadManager.instance.LoadSongLetter(_data.songId, _data.songMode, SelectPanel.Instance.SongLetterLoadCompleteHandler);
            if (GameVO.playerInfo.id != GameVO.roomDetail.userID)
            {
                GameVO.roomDetail.difficulty = _data.songMode;
                UINotHosterPanel.Instance.ResetData();
            }
        }
        // List.Find returns null when the id is not in songConfigInfo, so m_currentSongInfo can
        // become null here.
        GameVO.m_currentSongInfo = GameVO.songConfigInfo.Find(a=>a.id == _data.songId);
        GameVO.roomDetail.songID = _data.songId;
        // Outside the waiting room only these three GameVO fields change, with songMode stored as
        // the room difficulty.
        GameVO.roomDetail.difficulty = _data.songMode;
    }

    #endregion

    #region 异常处理

    //连接上主机后有异常 例如网断了
    void FixedUpdate()
    {
        // isSocketBegin is cleared at once, so a single loss triggers one reconnect and one scene
        // change. Only SocketConnectHandler sets it again.
        if (isSocketBegin && !MySocket.instance.Connected)
        {
            TipCanvas.instance.Show(-101);
            isSocketBegin = false;

            GameVO.m_isDisconnect = true;
            // The reconnect's config reply sees m_isDisconnect and clears it together with
            // m_isKickOff.
            Connect();

            GameVO.m_isKickOff = true;
            SceneController.Change(SceneController.Type.login);
        }

        if (isMsgIn)
        {
            // Drains the whole queue in arrival order on each physics step. The lock is held only
            // to take one package. DataServer.PackageIn runs outside the lock, so handlers never
            // hold up PackageIn.
            while (true)
            {
                Package pkg;
                lock (allPackage)
                {
                    if (allPackage.Count <= 0)
                    {
                        isMsgIn = false;
                        break;
                    }
                    pkg = allPackage[0];
                    allPackage.RemoveAt(0);
                }
                DataServer.PackageIn(pkg);
            }
        }
    }

    public static void PackageIn(Package pkg)
    {
        lock (allPackage)
        {
            allPackage.Add(pkg);
            isMsgIn = true;
        }
    }
    #endregion


    #region 心跳和切换APP

    /// <summary>
    /// Polls Time.time each frame and sends one tick after HeartTickDistanceTime seconds. It does
    /// not loop, because the next tick reply starts it again.
    /// </summary>
    IEnumerator HeartCount()
    {
        float ti = Time.time;
        while (true)
        {
            if (Time.time - ti >= HeartTickDistanceTime)
            {
                DataCenter.Send_HeartTick();
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Started by the first tick reply and kept single by isHeartTickBegin. Each reply moves
    /// heartTickTimeCount forward. If 20 seconds pass without a reply, it disconnects and clears
    /// the flag, so the next reply starts a fresh watch.
    /// </summary>
    IEnumerator HeartCutCount()
    {
        while (true)
        {
            if (Time.time - heartTickTimeCount >= HeartTickCutTime)
            {
                // FixedUpdate picks up the resulting loss, reconnects and returns to login.
                MySocket.instance.DisConnect();
                isHeartTickBegin = false;
                break;
            }
            yield return null;
        }
    }

    void HeartTickHandler(DataClass.HeartTick data)
    {
        if (data.status < 0)
        {
            return;
        }

        heartTickTimeCount = Time.time;
        if (!isHeartTickBegin)
        {
            isHeartTickBegin = true;
            StartCoroutine("HeartCutCount");
        }
        // Each reply starts one HeartCount, so one tick stays outstanding as long as the server
        // answers each tick once.
        StartCoroutine("HeartCount");
    }

    void KickOutHandler(DataClass.KickOut data)
    {
        // The status is shown but not checked; every KickOut ends the session.
        TipCanvas.instance.Show(data.status);

        AndroidNativeTool.ClearData();
        SceneController.Change(SceneController.Type.login);
        GameVO.m_isKickOff = true;
    }
    #endregion

    /// <summary>
    /// Started by name from ConfigDataHandler. The app stays up for three seconds after
    /// disconnecting; then the analytics level is closed and the app quits.
    /// </summary>
    IEnumerator Exit()
    {
        MySocket.instance.DisConnect();
        yield return new WaitForSeconds(3f);
        Umeng.GA.FinishLevel("Login");
        Application.Quit();
    }

    /// <summary>
    /// Set on connect and cleared on a detected loss; guards the loss check in FixedUpdate.
    /// </summary>
    private bool isSocketBegin;
    /// <summary>
    /// Time.time of the last tick reply, read by HeartCutCount.
    /// </summary>
    private float heartTickTimeCount;
    /// <summary>
    /// Prevents a second HeartCutCount while one is running; cleared when that watch disconnects.
    /// </summary>
    private bool isHeartTickBegin;

    private void SaveRandomID(DataClass.RandomID data)
    {
        GameVO.randomID = data.randomID;
    }

    /// <summary>
    /// Takes userInfo without checking status, sets m_isAutoLogin, and goes to the login scene
    /// rather than the hall.
    /// </summary>
    void AutoLogin(DataClass.Login _data)
    {
        GameVO.playerInfo = _data.userInfo;
        GameVO.m_isAutoLogin = true;
        SceneController.Change(SceneController.Type.login);
    }

    void GusterSongConfigHandle(DataClass.SongConfig _data)
    {
        TipCanvas.instance.Show(_data.status);
        if (_data.status < 0)
        {
            return;
        }

        int i = 0, j = _data.info.Count;
        for (; i < j; i++)
        {
            GameVO.songConfigInfo.Add(_data.info[i]);
        }
        // Same paging rule as the song chain, with GameVO.m_debugSongIndex as cursor.
        // ConfigDataHandler asks for page 1 before any reply arrives.
        if (GameVO.m_debugSongIndex < _data.totalPage)
        {
            GameVO.m_debugSongIndex += 1;
            DataCenter.Send_GusterSong(GameVO.m_debugSongIndex);
        }
        else
        {
            // Only the final page sets m_getAllSongFinish, which LoginHandler requires before
            // entering the hall.
            MusicPlayer.instance.PlayRandom();
            GameVO.m_songLoadComplete = true;
            GameVO.m_getAllSongFinish = true;
        }
    }
}
