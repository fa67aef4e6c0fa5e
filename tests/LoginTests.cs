extern alias server;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The Login scene's jobs: start-up, the three ways to sign in, register, notice, log out, quit, kick-out and reconnect.</summary>
public class LoginTests : GameTest
{
    LoginScene scene;
    /// <summary>
    /// Set by the field initializer, before the constructor runs and before the test sends
    /// anything.
    /// </summary>
    readonly int first = Server.Received.Count;

    public LoginTests()
    {
        // A new LoginScene on every load lets tests detect a reload by comparing scene with an
        // earlier one.
        Levels["Login"] = () => scene = LoginScene.Build();
    }

    /// <summary>The payloads of the commands with this id that the stand-in received during this test.</summary>
    List<Buffer> Sent(int cmd)
    {
        // Each call wraps each payload in a new Buffer, so reading starts at the payload's
        // beginning.
        return Server.Received.Skip(first).Where(r => r.cmd == cmd).Select(r => new Buffer(r.payload)).ToList();
    }

    /// <summary>Waits until the stand-in has handled count commands with this id during this test.</summary>
    List<Buffer> Sent(int cmd, int count)
    {
        // The total waited for is this id's count before the test plus count: 2 earlier commands
        // and count 3 wait for 5.
        Assert.True(Server.WaitForCommand(cmd, 5000, Server.Received.Take(first).Count(r => r.cmd == cmd) + count));
        return Sent(cmd);
    }

    static string Str(Buffer b)
    {
        // Reads an int length, then that many bytes as UTF-8, the same layout Bot.Send writes for
        // strings.
        return Encoding.UTF8.GetString(b.GetBytes(b.GetInt()));
    }

    static string Tip
    {
        get { return TipCanvas.instance.myTipTxt.text; }
    }

    static JsonElement Data
    {
        // The file is parsed again on every access.
        get { return JsonDocument.Parse(File.ReadAllText(server::GameServer.Server.DefaultDataFile)).RootElement; }
    }

    [Fact]
    public void StartUpLoadsCatalogueMusicAndLogin()
    {
        StartGame();

        string[] songs = Data.GetProperty("songs").EnumerateArray().Select(e => e.GetProperty("id").GetString()).ToArray();
        Assert.Equal(songs, GameVO.songConfigInfo.Select(i => i.id).ToArray());
        // Ceiling division: 25 songs with a page size of 10 give (25 + 9) / 10 = 3 pages,
        // requested as 1, 2, 3.
        int pages = (songs.Length + Data.GetProperty("catalogPageSize").GetInt32() - 1) / Data.GetProperty("catalogPageSize").GetInt32();
        Assert.Equal(Enumerable.Range(1, pages), Sent(6887, pages).Select(b => b.GetInt()));
        Assert.True(scene.GuestBtns.gameObject.activeSelf);
        Until(() => Sound.instance.myMusicPlayerAudioSource.clip != null && Directory.GetFiles(Application.persistentDataPath, "*.mp3").Length > 0);
        // The cached song file is named after its id, so its name must be one of the catalogue's
        // ids.
        Assert.Contains(Path.GetFileNameWithoutExtension(Directory.GetFiles(Application.persistentDataPath, "*.mp3")[0]), songs);
    }

    [Fact]
    public void ExpiredVersionQuits()
    {
        // With this version the game is expected to quit before asking for the catalogue, so no
        // 6887 is sent.
        NetConnection.ConfigVersion = "1.00";
        FirstScene.Build();

        Until(() => EngineLoop.QuitRequested);
        Assert.Null(GameVO.configInfo.webSite);
        Assert.Empty(Sent(6887));
    }

    [Fact]
    public void SavedOpenIdLogsIn()
    {
        PlayerPrefs.SetString("openid", "wx_bob");
        StartGame();

        Assert.Equal("Bob", GameVO.playerInfo.nickName);
        Until(() => scene.UserBtns.gameObject.activeSelf && scene.NameLab.text == "Bob");
        Assert.False(scene.GuestBtns.gameObject.activeSelf);
    }

    [Fact]
    public void WeChatQrLogin()
    {
        StartGame();
        // One Down from the first guest button focuses the login button, which opens the WeChat QR
        // box.
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Until(() => scene.LoginQRCode.gameObject.activeSelf && scene.LoginTips.activeSelf);

        // Scanned by a WeChat user without an account: the guest buttons come back.
        LoginScene.Scan(scene.LoginQRCode, "?openid=wx_nobody");
        Until(() => Tip == "用户尚未注册" && scene.GuestBtns.gameObject.activeSelf);
        Assert.False(scene.LoginQRCode.gameObject.activeSelf);

        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Until(() => scene.LoginQRCode.gameObject.activeSelf);
        LoginScene.Scan(scene.LoginQRCode, "?openid=wx_alice");
        Until(() => scene.UserBtns.gameObject.activeSelf && scene.NameLab.text == "Alice");
        Assert.False(scene.GuestBtns.gameObject.activeSelf);
        Assert.False(scene.LoginQRCode.gameObject.activeSelf);
        Assert.Equal("wx_alice", PlayerPrefs.GetString("openid"));
    }

    /// <summary>Opens the register panel, picks the girl and waits for the register QR code.</summary>
    void OpenRegisterQr()
    {
        StartGame();
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.True(scene.RegisterPanel.gameObject.activeSelf);
        Assert.Equal("1/3", scene.StepLab.text);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Until(() => scene.RegisterQRCode.gameObject.activeSelf);
        Assert.Equal("2/3", scene.StepLab.text);
    }

    [Fact]
    public void RegisterActivationCodeIsRefused()
    {
        OpenRegisterQr();
        // The random suffix makes the openid new on every run, so it is never an existing account.
        string openid = "wx_new" + Guid.NewGuid().ToString("N").Substring(0, 8);
        LoginScene.Scan(scene.RegisterQRCode, "?openid=" + openid + "&nickname=Dora");
        Until(() => scene.ActivePanel.gameObject.activeSelf);
        Assert.Equal("3/3", scene.StepLab.text);

        // On the keyboard: right of "123" come A, B, 1; Enter types the focused key.
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return, 10);
        Press(KeyCode.RightArrow);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return, 10);
        Assert.Equal("A1", scene.ActiveCode.text);
        // Down from a key moves to the confirm button.
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);

        Until(() => Tip == "序列号错误");
        // The 7301 payload holds an int 1, the code, the nickname, two strings not checked here
        // and then the openid; the bare Str calls skip those two.
        Buffer b = Sent(7301, 1).Single();
        Assert.Equal(1, b.GetInt());
        Assert.Equal("A1", Str(b));
        Assert.Equal("Dora", Str(b));
        Str(b);
        Str(b);
        Assert.Equal(openid, Str(b));
        Assert.False(PlayerPrefs.HasKey("openid"));
        Assert.Null(GameVO.playerInfo);
    }

    [Fact]
    public void RegisterWithAnAccountsOpenIdGoesBackToLogin()
    {
        OpenRegisterQr();
        LoginScene.Scan(scene.RegisterQRCode, "?openid=wx_alice");

        Until(() => Tip == "用户已注册" && scene.LoginPanel.gameObject.activeSelf);
        Assert.False(scene.RegisterPanel.gameObject.activeSelf);
        Assert.True(scene.GuestBtns.gameObject.activeSelf);
    }

    [Fact]
    public void NoticeShownOnLogin()
    {
        StartGame();

        Until(() => scene.Notice.text == Data.GetProperty("notice").GetString());
        // The 6565 request carries the channel.
        Assert.Equal(NetConnection.channel, Sent(6565, 1).Single().GetInt());
    }

    [Fact]
    public void LogOutThenQuit()
    {
        PlayerPrefs.SetString("openid", "wx_bob");
        StartGame();
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        // The dialog hides the 3D model; its cancel shows it again.
        GameObject model = Get<GameObject>(scene.UserBtns, "m_3dModle");
        Assert.False(model.activeSelf);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Assert.True(model.activeSelf);
        // The two Enters that follow must end in the log-out command 2027.
        Press(KeyCode.Return);
        Press(KeyCode.Return);

        // Called only to wait for one 2027; the payload is not checked.
        Sent(2027, 1);
        Assert.False(PlayerPrefs.HasKey("openid"));
        Assert.True(scene.GuestBtns.gameObject.activeSelf);
        Assert.False(scene.UserBtns.gameObject.activeSelf);

        // Back opens the quit dialog; its cancel keeps the game running.
        Press(KeyCode.Escape);
        Assert.True(scene.GuestBtns.m_ExistPanel.activeSelf);
        Press(KeyCode.RightArrow);
        Press(KeyCode.Return);
        Assert.False(scene.GuestBtns.m_ExistPanel.activeSelf);
        Assert.False(EngineLoop.QuitRequested);

        Press(KeyCode.Escape);
        // Enter confirms quitting, the sure button being first in its row.
        Press(KeyCode.Return);
        Assert.True(EngineLoop.QuitRequested);
    }

    [Fact]
    public void KickedOutByAnotherLogin()
    {
        PlayerPrefs.SetString("openid", "wx_coco");
        StartGame();
        Until(() => scene.UserBtns.gameObject.activeSelf);
        LoginScene before = scene;

        // The bot logs in with the same openid, and disposing it afterwards closes its socket.
        using (Bot.LoggedIn("wx_coco"))
        {
            Until(() => Tip == "账号已在其它地方登录" && scene != before);
            Assert.True(scene.GuestBtns.gameObject.activeSelf);
            Assert.False(scene.UserBtns.gameObject.activeSelf);
        }
    }

    [Fact]
    public void ReconnectsAfterTheConnectionDrops()
    {
        StartGame();
        LoginScene before = scene;

        MySocket.instance.DisConnect();

        // At least two 9001s: the one at start and one after reconnecting; the new scene shows the
        // Login level was loaded again.
        Until(() => Tip == "断开连接" && Sent(9001).Count >= 2 && !GameVO.m_isDisconnect && scene != before);
        Assert.True(MySocket.instance.Connected);
    }

    [Fact]
    public void StartsOnceTheServerIsUp()
    {
        // A port taken from a listener that is stopped straight away has nothing listening, so
        // every connect there fails.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        PointGameAt(((IPEndPoint)probe.LocalEndpoint).Port);
        probe.Stop();
        int failures = 0;
        MySocket.instance.SocketConnectFalse += () => Interlocked.Increment(ref failures);
        FirstScene.Build();

        // The start's connection fails, then one retry every 7 s.
        EngineLoop.RunUntil(() => failures > 3, 15.5f);
        Assert.Equal(3, failures);

        PointGameAt(ServerPort);
        Until(() => Application.loadedLevelName == "Login" && GameVO.m_songLoadComplete);
        // Once the server is reachable, no further failure is counted.
        Assert.Equal(3, failures);
    }

    [Fact]
    public void ResetPasswordSendsThePhone()
    {
        Levels.Remove("Login");
        StartGame();
        ResetPasswordPan pan = Scene.Build<ResetPasswordPan>();
        // Makes Down from the phone button reach the reset button.
        pan.myPhoneBtn.myDownButton = pan.myResetBtn;
        pan.Show();
        EngineLoop.Run(2);

        // Enter on the phone field focuses its input; a number one digit short is not sent.
        Press(KeyCode.Return);
        Assert.True(pan.myPhoneInput.isSelected);
        // Ten digits, one short of the eleven needed, so this number must not be sent.
        pan.myPhoneInput.value = "1380000000";
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        pan.myPhoneInput.value = "13800000001";
        Press(KeyCode.Return);

        Until(() => Tip == ErrorCode.GetError(-102));
        // Only one 1009 went out, holding the eleven-digit number.
        Assert.Equal("13800000001", Str(Sent(1009, 1).Single()));
    }

    [Fact]
    public void AccountRegisterLogsIn()
    {
        Levels.Remove("Loading");
        StartGame();

        // A nickname already used is refused and nothing logs in.
        DataCenter.Send_RegistAccount("Alice", 0, "pw123", NetConnection.PlatformVersion);
        Until(() => Tip == "昵称已使用");

        // The random suffix keeps the nickname unused.
        DataCenter.Send_RegistAccount("Eve" + Guid.NewGuid().ToString("N").Substring(0, 6), 1, "pw123", NetConnection.PlatformVersion);
        Until(() => Application.loadedLevelName == "Loading" && SceneController.sceneName == "Hall");
        Buffer login = Sent(1001, 1).Single();
        Assert.NotEmpty(PlayerPrefs.GetString("myaccount"));
        // The login 1001 carries the saved account and then the password; the password itself must
        // not be kept in PlayerPrefs.
        Assert.Equal(PlayerPrefs.GetString("myaccount"), Str(login));
        Assert.Equal("pw123", Str(login));
        Assert.False(PlayerPrefs.HasKey("mypassword"));
    }
}
