/*
 * Holds the integer command codes the client sends as requests; the class has no behaviour beyond
 * these constants. Most codes are odd, and SC_Command answers most of them with the code one
 * higher, as Login 1001 pairs with Login_Response 1002. A few do not take that step, such as
 * RnandomID 7060 against RandomID_Response 7070.
 */
using LitJson;
using ZXing.OneD;

/// <summary>
/// Codes are grouped by thousands: 1xxx for account requests such as Login and ResetPassword, 2xxx
/// for room, bag and shop requests, 5xxx for in-game requests, and 6xxx to 9xxx for songs, tokens,
/// configuration, heartbeat and the rest.
/// </summary>
public class CS_Command
{

    // 登录
    public const int Login = 1001;

    // 验证码
    public const int CodeCheck = 1003;

    // 注册新用户
    public const int RegistAccount = 1005;

    // SN Code
    public const int SNCode = 1007;

    //修改密码
    public const int ResetPassword = 1009;

    // 粉丝头上获取房间列表
    public const int RoomList = 2001;

    // 创建房间
    public const int CreateRoom = 2003;

    // 加入房间
    public const int JoinRoom = 2005;



    // 离开房间
    public const int LeaveRoom = 2008;

    // 歌曲播放完毕
    public const int SongComplete = 2011;

    // 切换歌曲
    public const int ChangeSong = 2014;

    // 随机选择歌曲
    public const int RandomSong = 2016;

    // 切换关卡
    public const int ChangeStage = 2019;

    // 准备状态
    public const int GetReady = 2021;

    // 背包信息
    public const int BagInfo = 2023;


    // 商店信息
    public const int MarketInfo = 2025;

    // 退出登录
    public const int Logout = 2027;


    // 进入游戏关卡
    public const int CreateGame = 5001;

    // 上传分数
    public const int SendScore = 5005;

    // 游戏失误动作
    public const int RoleMissAction = 5008;


    // 歌曲汇总
    public const int CollectSong = 6001;

    // 生成Token
    public const int Token = 8001;

    // 配置
    public const int Config = 9001;

    // 歌曲
    public const int SongConfig = 9003;

    // 物品配置
    public const int ItemConfig = 9005;

    // 夜店玩家安全检测
    public const int Platform = 9007;

    // 心跳
    public const int HeartTick = 7001;

    //获取随机ID
    public const int RnandomID = 7060;

    //微信登录状态请求
    public const int WeiXinLogin = 7090;

    //客户端发送姓名领取点卡
    public const int PlayerSexInfo = 7105;

    //获取微信注册信息
    public const int WeiXinRegisterUrl = 7200;

    //注册微信个人信息
    public const int WeiXinRegisterUserInfo = 7301;

    //客户端访问该服务器发送进入游戏成功
    public const int UserStartGame = 7093;

    //检查是否需要改变歌曲和模式
    public const int ChangeModeOrSong = 7095;

    //获取购买渠道
    public const int GetBuyChannel = 6565;

    //Open_Id
    public const int OpenId = 5555;

    //获取游戏配置文件
    public const int GusterGetSong = 6887;


    /// <summary>
    /// The empty constructor creates an instance with no state, and the codes are read through the
    /// type name, as CS_Command.Login, without one.
    /// </summary>
    public CS_Command() { }
}
