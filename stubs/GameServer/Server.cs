// Plain stand-in for the game's server: TCP on loopback, one session per connection, and the
// dispatch of every command the client sends (src/DataCenter.cs Send_*), answered in the layouts
// its PackageIn_* methods read. Players, rooms and rounds are kept in memory; songs, items and
// accounts come from the data file. Rooms and rounds are in Rooms.cs, the HTTP side in Http.cs.
using System;
using DataClass;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    /// <summary>The stand-in server. All state changes run under one lock, so every request is handled atomically.</summary>
    public partial class Server : IDisposable
    {
        // Status codes, with their text in src/ErrorCode.cs.
        const int VersionExpired = -99;     // 版本过期
        const int NotHost = -100;           // 只有房主才有权限执行此操作 (also: not in a room)
        const int ResetSent = -102;         // 重置密码已发送
        const int WrongPassword = -1001;    // 密码错误
        const int NoUser = -1002;           // 用户不存在 (not logged in)
        const int NoPhone = -1003;          // 电话号码不存在
        const int CodeSent = -2;            // 验证码已发送
        const int NeedPassword = -1;        // 请确认密码
        const int SongsLoading = -2002;     // 玩家歌曲下载中
        const int RoomFull = -2003;         // 房间已满
        const int RoomPlaying = -2004;      // 游戏进行中，无法加入房间 (also: no such room)
        const int NoSong = -2005;           // 没有找到歌曲
        const int BadPhone = -2006;         // 手机号码错误
        const int BadCode = -2007;          // 验证码错误
        const int BadSerial = -2008;        // 序列号错误
        const int RegisterFailed = -2009;   // 注册失败
        const int PhoneTaken = -2011;       // 手机号码已被注册
        const int NickTaken = -2016;        // 昵称已使用
        const int AlreadyRegistered = -2019;// 用户已注册
        const int NotRegistered = -3001;    // 用户尚未注册
        const int ChooseStage = -4002;      // 请选择舞台
        const int ChooseMode = -4003;       // 请选择模式
        const int ChooseSong = -4004;       // 请选择歌曲
        const int OtherLogin = -8001;       // 账号已在其它地方登录

        readonly object gate = new object();
        readonly DataFile data;
        readonly List<Session> sessions = new List<Session>();
        readonly object receivedLock = new object();
        readonly List<(int client, int cmd, byte[] payload)> received = new List<(int, int, byte[])>();
        TcpListener tcp;
        volatile bool running;
        int nextSessionId = 1;
        int nextAccountId;

        /// <summary>data.json beside the server's assembly (the csproj copies it there, also into referencing projects).</summary>
        public static string DefaultDataFile
        {
            get { return Path.Combine(AppContext.BaseDirectory, "data.json"); }
        }

        /// <param name="dataFile">the data file (songs, items, accounts, config)</param>
        /// <param name="gameBeginDelayMs">time between 5003 (enter stage) and 5004 (game begin), for the clients to load the dance scene</param>
        public Server(string dataFile, int gameBeginDelayMs = 3000)
        {
            data = DataFile.Load(dataFile);
            GameBeginDelayMs = gameBeginDelayMs;
            nextAccountId = 1 + data.accounts.Select(a => { int n; return int.TryParse(a.id, out n) ? n : 0; }).DefaultIfEmpty(10000).Max();
            Log = Console.WriteLine;
            BuildFiles();
        }

        public Server() : this(DefaultDataFile)
        {
        }

        /// <summary>Milliseconds between 5003 and 5004.</summary>
        public int GameBeginDelayMs { get; set; }

        /// <summary>Where the log lines go (one per received command, sent message and HTTP request); Console by default.</summary>
        public Action<string> Log { get; set; }

        public int TcpPort { get; private set; }
        public int HttpPort { get; private set; }

        /// <summary>e.g. "http://127.0.0.1:8900/": the ConfigInfo.webSite the client gets.</summary>
        public string HttpBase
        {
            get { return "http://127.0.0.1:" + HttpPort + "/"; }
        }

        /// <summary>Starts both listeners on 127.0.0.1; 0 picks a free port (see TcpPort / HttpPort).</summary>
        public void Start(int tcpPort = 8899, int httpPort = 8900)
        {
            if (running)
            {
                throw new InvalidOperationException("already started");
            }
            tcp = new TcpListener(IPAddress.Loopback, tcpPort);
            tcp.Start();
            TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
            running = true;
            StartHttp(httpPort);
            new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
            Write("listening: tcp 127.0.0.1:" + TcpPort + ", http " + HttpBase);
        }

        public void Stop()
        {
            if (!running)
            {
                return;
            }
            running = false;
            try { tcp.Stop(); } catch (Exception) { }
            StopHttp();
            Session[] all;
            lock (gate)
            {
                all = sessions.ToArray();
            }
            foreach (Session s in all)
            {
                s.Close();
            }
        }

        public void Dispose()
        {
            Stop();
        }

        /// <summary>Snapshot of every command received so far (after it was handled): connection number, command id, payload.</summary>
        public IReadOnlyList<(int client, int cmd, byte[] payload)> Received
        {
            get
            {
                lock (receivedLock)
                {
                    return received.ToArray();
                }
            }
        }

        /// <summary>Waits until at least minCount commands with this id have been received and handled (counting from the start).</summary>
        public bool WaitForCommand(int cmd, int timeoutMs, int minCount = 1)
        {
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (receivedLock)
            {
                while (received.Count(r => r.cmd == cmd) < minCount)
                {
                    int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                    {
                        return false;
                    }
                    Monitor.Wait(receivedLock, left);
                }
                return true;
            }
        }

        /// <summary>Pushes the announcement 9009 [i32 0, str msg] to every connection.</summary>
        public void Broadcast(string msg)
        {
            lock (gate)
            {
                foreach (Session s in sessions)
                {
                    Send(s, 9009, M().Int(0).Str(msg));
                }
            }
        }

        void Write(string line)
        {
            Action<string> log = Log;
            if (log != null)
            {
                log(DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + line);
            }
        }

        // ---------------------------------------------------------------- connections

        void AcceptLoop()
        {
            while (running)
            {
                TcpClient client;
                try
                {
                    client = tcp.AcceptTcpClient();
                }
                catch (Exception)
                {
                    break;
                }
                Session s;
                lock (gate)
                {
                    s = new Session(nextSessionId++, client);
                    sessions.Add(s);
                }
                Write("connect " + s);
                new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "GameServer " + s.Id }.Start();
            }
        }

        void ReadLoop(Session s)
        {
            byte[] head = new byte[4];
            try
            {
                while (running)
                {
                    if (!ReadExact(s.Stream, head))
                    {
                        break;
                    }
                    int size = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                    if (size < 4 || size > Buffer.MaxBuffLength)
                    {
                        Write("bad frame size " + size + " from " + s + ", closing");
                        break;
                    }
                    byte[] body = new byte[size];
                    if (!ReadExact(s.Stream, body))
                    {
                        break;
                    }
                    Package package = new Package(body);
                    byte[] payload = package.buffer.ToBytes();
                    lock (gate)
                    {
                        Write("<- " + s + " " + package.CommandID + " (" + payload.Length + " bytes)");
                        try
                        {
                            Dispatch(s, package.CommandID, package.buffer);
                        }
                        catch (Exception e)
                        {
                            Write("error handling " + package.CommandID + " from " + s + ": " + e.Message);
                        }
                    }
                    lock (receivedLock)
                    {
                        received.Add((s.Id, package.CommandID, payload));
                        Monitor.PulseAll(receivedLock);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
            lock (gate)
            {
                Write("disconnect " + s);
                LeaveRoom(s, false);
                s.Account = null;
                sessions.Remove(s);
                DropTokens(s);
            }
            s.Close();
        }

        static bool ReadExact(Stream stream, byte[] into)
        {
            int got = 0;
            while (got < into.Length)
            {
                int n = stream.Read(into, got, into.Length - got);
                if (n <= 0)
                {
                    return false;
                }
                got += n;
            }
            return true;
        }

        /// <summary>Writes one frame [i32 size = 4 + payload][i32 cmd][payload] (the layout MyThread.SplicePackage reads).</summary>
        void Send(Session s, int cmd, Msg msg)
        {
            byte[] payload = msg.Bytes();
            if (payload.Length + 8 > Buffer.MaxBuffLength)
            {
                Write("NOT sent " + cmd + " to " + s + ": " + payload.Length + " bytes is over the client's frame limit");
                return;
            }
            Buffer frame = new Buffer();
            frame.PushInt(payload.Length + 4);
            frame.PushInt(cmd);
            if (payload.Length > 0)
            {
                frame.PushBytes(payload);
            }
            Write("-> " + s + " " + cmd + " (" + payload.Length + " bytes)");
            s.Write(frame.ToBytes());
        }

        static Msg M()
        {
            return new Msg();
        }

        // ---------------------------------------------------------------- dispatch

        void Dispatch(Session s, int cmd, Buffer b)
        {
            switch (cmd)
            {
                case 7001: Send(s, 7002, M().Int(0)); break;
                case 7060:
                    s.RandomId = NewToken(8);
                    Send(s, 7070, M().Int(0).Str(s.RandomId));
                    break;
                case 9001: Config(s, ReadStr(b), ReadInt(b)); break;
                case 9007:
                    s.Platform = ReadInt(b);
                    Send(s, 9008, M().Int(0));
                    break;
                case 8001:
                    s.Token = NewToken(16);
                    Send(s, 8002, M().Int(0).Str(s.Token));
                    break;
                case 6887: SongPage(s, 6888, ReadInt(b)); break;
                case 9003: SongPage(s, 9004, ReadInt(b)); break;
                case 9005: ItemPage(s, ReadInt(b)); break;
                case 5555: OpenIdLogin(s, ReadStr(b)); break;
                case 1001: PhoneLogin(s, ReadStr(b), ReadStr(b)); break;
                case 1007: SmsCode(s, ReadStr(b)); break;
                case 1003: CheckCode(s, ReadStr(b), ReadStr(b), ReadStr(b)); break;
                case 1005: RegisterAccount(s, ReadStr(b), ReadInt(b), ReadStr(b), ReadInt(b)); break;
                case 1009: ResetPassword(s, ReadStr(b)); break;
                case 2027:
                    Logout(s);
                    Send(s, 2028, M().Int(0));
                    break;
                case 7093: Send(s, 7094, M().Int(s.Account != null ? 0 : NoUser)); break;
                case 6565:
                    ReadInt(b);
                    Send(s, 6566, M().Int(0).Str(HttpBase + "notice").Str(data.notice ?? ""));
                    break;
                case 7090: WxLoginUrl(s, ReadStr(b)); break;
                case 7200: WxRegisterUrl(s); break;
                case 7301:
                    // Activation is a licence check: the stand-in accepts no activation code.
                    Send(s, 7302, M().Int(BadSerial));
                    break;
                case 7105: break; // Send_PlayerInfo: no reply exists for it in the client.
                case 2001: RoomList(s, ReadInt(b), ReadInt(b), ReadInt(b), ReadBool(b)); break;
                case 2003:
                    if (b.length == 0)
                    {
                        CreateRoom(s, 1, "");
                    }
                    else
                    {
                        CreateRoom(s, ReadInt(b), ReadStr(b));
                    }
                    break;
                case 2005: JoinRoom(s, ReadStr(b)); break;
                case 2008:
                    LeaveRoom(s, true);
                    break;
                case 2011: SongLoaded(s); break;
                case 2014: ChangeSong(s, ReadStr(b)); break;
                case 2016: RandomSong(s, ReadStr(b), ReadStr(b)); break;
                case 7095: ChangeModeOrSong(s, ReadInt(b), ReadStr(b)); break;
                case 2019: ChangeStage(s, ReadInt(b)); break;
                case 2021:
                    s.Ready = ReadBool(b);
                    Send(s, 2022, M().Int(0));
                    break;
                case 6001: CollectSong(s, ReadStr(b), ReadBool(b)); break;
                case 2023: BagInfo(s, ReadInt(b), ReadInt(b), ReadInt(b)); break;
                case 2025: MarketInfo(s, ReadInt(b), ReadInt(b)); break;
                case 5001: CreateGame(s); break;
                case 5005: SendScore(s, ReadInt(b), ReadInt(b), ReadInt(b), ReadInt(b), ReadInt(b), ReadInt(b)); break;
                case 5008: MissAction(s); break;
                default:
                    Write("unknown command " + cmd + " from " + s + " (ignored)");
                    break;
            }
        }

        static int ReadInt(Buffer b)
        {
            if (b.length - b.position < 4)
            {
                throw new FormatException("payload too short");
            }
            return b.GetInt();
        }

        static bool ReadBool(Buffer b)
        {
            if (b.length - b.position < 1)
            {
                throw new FormatException("payload too short");
            }
            return b.GetBool();
        }

        static string ReadStr(Buffer b)
        {
            int n = ReadInt(b);
            if (n < 0 || b.length - b.position < n)
            {
                throw new FormatException("bad string length " + n);
            }
            return Encoding.UTF8.GetString(b.GetBytes(n));
        }

        static string NewToken(int length)
        {
            return Guid.NewGuid().ToString("N").Substring(0, length);
        }

        // ---------------------------------------------------------------- config and catalogues

        void Config(Session s, string version, int platform)
        {
            s.Platform = platform;
            decimal have, need;
            bool ok = decimal.TryParse(version, NumberStyles.Number, CultureInfo.InvariantCulture, out have)
                && decimal.TryParse(data.minVersion ?? "0", NumberStyles.Number, CultureInfo.InvariantCulture, out need)
                && have >= need;
            ConfigInfo c = data.config;
            ConfigInfo info = new ConfigInfo
            {
                version = c.version, webSite = HttpBase, roomListPageSize = c.roomListPageSize,
                KeyIcon_Duration = c.KeyIcon_Duration, KeyIcon_NiceTime = c.KeyIcon_NiceTime, KeyIcon_CoolTime = c.KeyIcon_CoolTime,
                KeyIcon_GreatTime = c.KeyIcon_GreatTime, KeyIcon_NiceScore = c.KeyIcon_NiceScore, KeyIcon_CoolScore = c.KeyIcon_CoolScore,
                KeyIcon_GreatScore = c.KeyIcon_GreatScore, KeyIcon_PerfectScore = c.KeyIcon_PerfectScore, KeyIcon_MissScore = c.KeyIcon_MissScore,
                SongBaseBPM = c.SongBaseBPM, MissActionNum = c.MissActionNum, MaxBagVolume = c.MaxBagVolume,
                QRCodeURL = HttpBase + "notice", versionMd5 = c.versionMd5 ?? "",
            };
            Send(s, 9002, M().Int(ok ? 0 : VersionExpired).Str(data.apkTV_URL ?? "").Json(info));
        }

        /// <summary>One page (1-based) of a list; a page out of range is empty.</summary>
        static List<T> Page<T>(List<T> all, int page, int size, out int totalPage)
        {
            totalPage = Math.Max(1, (all.Count + size - 1) / size);
            if (page < 1)
            {
                return new List<T>();
            }
            return all.Skip((page - 1) * size).Take(size).ToList();
        }

        void SongPage(Session s, int reply, int page)
        {
            int total;
            List<SongConfigInfo> infos = Page(data.songs, page, data.catalogPageSize, out total)
                .Select(song => song.Info(s.Account != null && s.Account.collected.Contains(song.id))).ToList();
            Send(s, reply, M().Int(0).Int(total).Json(infos));
        }

        void ItemPage(Session s, int page)
        {
            int total;
            List<ItemConfigInfo> infos = Page(data.items, page, data.catalogPageSize, out total)
                .Select(i => new ItemConfigInfo { id = i.id, iconURL = i.iconURL }).ToList();
            Send(s, 9006, M().Int(0).Int(total).Json(infos));
        }

        // ---------------------------------------------------------------- accounts

        Account AccountByOpenId(string openid)
        {
            return string.IsNullOrEmpty(openid) ? null : data.accounts.Find(a => a.openId == openid);
        }

        Account AccountByPhone(string phone)
        {
            return string.IsNullOrEmpty(phone) ? null : data.accounts.Find(a => a.phone == phone);
        }

        UserInfo User(Session s)
        {
            return s.Account.ToUserInfo(HttpBase);
        }

        /// <summary>Logs the session in; another connection holding the account is kicked (7003 -8001).</summary>
        void Login(Session s, Account account)
        {
            if (s.Account == account)
            {
                return;
            }
            Logout(s);
            foreach (Session other in sessions.Where(o => o != s && o.Account == account).ToList())
            {
                LeaveRoom(other, false);
                other.Account = null;
                Send(other, 7003, M().Int(OtherLogin));
            }
            s.Account = account;
            Write("login " + s);
        }

        void Logout(Session s)
        {
            if (s.Account == null)
            {
                return;
            }
            LeaveRoom(s, false);
            Write("logout " + s);
            s.Account = null;
        }

        void OpenIdLogin(Session s, string openid)
        {
            Account account = AccountByOpenId(openid);
            if (account == null)
            {
                Send(s, 5556, M().Int(NotRegistered));
                return;
            }
            Login(s, account);
            Send(s, 5556, M().Int(0).Json(User(s)));
        }

        void PhoneLogin(Session s, string phone, string password)
        {
            Account account = AccountByPhone(phone);
            int status = account == null ? NoPhone : account.password != password ? WrongPassword : 0;
            if (status < 0)
            {
                // PackageIn_Login reads the user JSON whatever the status.
                Send(s, 1002, M().Int(status).Str("{}"));
                return;
            }
            Login(s, account);
            Send(s, 1002, M().Int(0).Json(User(s)));
        }

        static bool IsPhone(string phone)
        {
            return phone != null && phone.Length == 11 && phone.All(char.IsDigit);
        }

        void SmsCode(Session s, string phone)
        {
            int status;
            if (!IsPhone(phone))
            {
                status = BadPhone;
            }
            else if (AccountByPhone(phone) != null)
            {
                status = PhoneTaken;
            }
            else
            {
                s.PendingPhone = phone;
                s.SmsCode = Random.Shared.Next(100000, 1000000).ToString(CultureInfo.InvariantCulture);
                // This stub sends no text message: the six-digit code is only written to the log,
                // although status -2 tells the client it was sent.
                Write("sms code for " + phone + ": " + s.SmsCode);
                status = CodeSent;
            }
            Send(s, 1008, M().Int(status));
        }

        void CheckCode(Session s, string phone, string identifying, string snCode)
        {
            bool ok = s.SmsCode != null && phone == s.PendingPhone && (snCode == s.SmsCode || identifying == s.SmsCode);
            if (ok)
            {
                s.VerifiedPhone = phone;
            }
            Send(s, 1004, M().Int(ok ? 0 : BadCode));
        }

        void RegisterAccount(Session s, string nick, int sex, string password, int platform)
        {
            int status = 0;
            if (string.IsNullOrWhiteSpace(nick))
            {
                status = RegisterFailed;
            }
            else if (string.IsNullOrEmpty(password))
            {
                status = NeedPassword;
            }
            else if (data.accounts.Any(a => a.nickName == nick))
            {
                status = NickTaken;
            }
            else if (s.VerifiedPhone != null && AccountByPhone(s.VerifiedPhone) != null)
            {
                status = PhoneTaken;
            }
            if (status < 0)
            {
                Send(s, 1006, M().Int(status).Str("").Str(""));
                return;
            }
            string id = (nextAccountId++).ToString(CultureInfo.InvariantCulture);
            Account account = new Account
            {
                id = id, nickName = nick, gender = sex, level = 1, openId = "", icon = data.defaultIcon,
                phone = s.VerifiedPhone ?? "u" + id, password = password, bag = new List<BagEntry>(),
            };
            data.accounts.Add(account);
            s.VerifiedPhone = null;
            Write("registered account " + account.phone + " (" + id + " " + nick + ")");
            Send(s, 1006, M().Int(0).Str(account.phone).Str(password));
        }

        void ResetPassword(Session s, string phone)
        {
            // Nothing is sent here: the reply is -102 whenever the phone has an account, and no
            // password is reset or mailed.
            Send(s, 1010, M().Int(AccountByPhone(phone) != null ? ResetSent : NoPhone));
        }

        // ---------------------------------------------------------------- WeChat sign-in (the scan is an HTTP GET, see Http.cs)

        readonly Dictionary<string, Session> wxLogin = new Dictionary<string, Session>();
        readonly Dictionary<string, Session> wxRegister = new Dictionary<string, Session>();

        void WxLoginUrl(Session s, string randomId)
        {
            string token = NewToken(12);
            wxLogin[token] = s;
            Send(s, 7089, M().Int(0).Str(HttpBase + "wx/login/" + token));
        }

        void WxRegisterUrl(Session s)
        {
            string token = NewToken(12);
            wxRegister[token] = s;
            Send(s, 7091, M().Int(0).Str(HttpBase + "wx/register/" + token));
        }

        void DropTokens(Session s)
        {
            foreach (string t in wxLogin.Where(p => p.Value == s).Select(p => p.Key).ToList())
            {
                wxLogin.Remove(t);
            }
            foreach (string t in wxRegister.Where(p => p.Value == s).Select(p => p.Key).ToList())
            {
                wxRegister.Remove(t);
            }
        }

        /// <summary>The phone's scan of a login QR: pushes 7100 to the session that asked for it. Returns the page text, or null for an unknown code.</summary>
        string ScanLogin(string token, string openid)
        {
            lock (gate)
            {
                Session s;
                if (!wxLogin.TryGetValue(token, out s))
                {
                    return null;
                }
                wxLogin.Remove(token);
                // In this stub, a scan that carries no openid signs the session into the first
                // account in the data file instead of a WeChat user.
                Account account = openid == null ? data.accounts[0] : AccountByOpenId(openid);
                if (account == null)
                {
                    Send(s, 7100, M().Int(NotRegistered));
                    return "用户尚未注册 (no account for openid " + openid + ")";
                }
                Login(s, account);
                Send(s, 7100, M().Int(0).Json(User(s)));
                return "登录成功: " + account.nickName + " (" + account.id + ")";
            }
        }

        /// <summary>The phone's scan of a register QR: pushes 7021 with the WeChat profile, or -2019 when that openid has an account.</summary>
        string ScanRegister(string token, string openid, string nickname, string province, string city)
        {
            lock (gate)
            {
                Session s;
                if (!wxRegister.TryGetValue(token, out s))
                {
                    return null;
                }
                wxRegister.Remove(token);
                // In this stub, a scan without an openid gets a made-up "wx_" one, so registration
                // can go on without WeChat.
                openid = openid ?? "wx_" + NewToken(10);
                if (AccountByOpenId(openid) != null)
                {
                    Send(s, 7021, M().Int(AlreadyRegistered));
                    return "用户已注册 (openid " + openid + ")";
                }
                RegisterInfo info = new RegisterInfo
                {
                    openid = openid,
                    nickname = nickname ?? "微信用户" + Random.Shared.Next(1000, 10000).ToString(CultureInfo.InvariantCulture),
                    province = province ?? "",
                    city = city ?? "",
                    icon = HttpBase + data.defaultIcon,
                };
                Send(s, 7021, M().Int(0).Json(info));
                return "扫码成功: " + info.nickname + " (openid " + openid + ")";
            }
        }
    }

    /// <summary>One connection: its socket and what the server knows of that player.</summary>
    internal class Session
    {
        public readonly int Id;
        public readonly TcpClient Client;
        public readonly NetworkStream Stream;
        readonly object writeLock = new object();

        public Account Account;     // null until logged in
        public string RandomId;
        public string Token;
        public int Platform;
        public string PendingPhone, SmsCode, VerifiedPhone;
        public Room Room;           // null in the hall
        public int HallLevel = 1, HallPage = 1;
        public int LoadedSeq = -1;  // the room's selection number this player last reported loaded (2011)
        public bool Ready;
        public int Score;

        public Session(int id, TcpClient client)
        {
            Id = id;
            Client = client;
            Client.NoDelay = true;
            Stream = client.GetStream();
            Stream.WriteTimeout = 5000;
        }

        public void Write(byte[] bytes)
        {
            lock (writeLock)
            {
                try
                {
                    Stream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception)
                {
                    Close();
                }
            }
        }

        public void Close()
        {
            try { Client.Close(); } catch (Exception) { }
        }

        public override string ToString()
        {
            Account a = Account;
            return "#" + Id + (a != null ? " " + a.nickName + "(" + a.id + ")" : "");
        }
    }

    /// <summary>Builds a payload with the game's own Buffer: i32 big-endian, str = i32 byte length + UTF-8, bool = 1 byte, JSON as a str.</summary>
    internal class Msg
    {
        readonly Buffer buffer = new Buffer();

        public Msg Int(int value)
        {
            buffer.PushInt(value);
            return this;
        }

        public Msg Bool(bool value)
        {
            buffer.PushBool(value);
            return this;
        }

        public Msg Str(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            buffer.PushInt(bytes.Length);
            buffer.PushBytes(bytes);
            return this;
        }

        public Msg Json(object value)
        {
            return Str(JsonMapper.ToJson(value));
        }

        public byte[] Bytes()
        {
            return buffer.ToBytes();
        }
    }
}
