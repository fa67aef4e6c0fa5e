/*
 * Holds the integer codes of messages the server sends to the client. Most names ending in
 * _Response answer a CS_Command request and sit one above it, as CreateRoom 2003 leads to
 * CreateRoom_Response 2004. Names ending in _Recieve are notices with no request of their own,
 * like PlayerInRoom_Recieve 2007, which falls between JoinRoom_Response 2006 and the request
 * LeaveRoom 2008.
 */
using UnityEngine;

/// <summary>
/// A few pairings do not take the one-above step. RandomID_Response is 7070 for request 7060, and
/// WeiXinRegisterUrl_Response is 7091, one above CS_Command.WeiXinLogin 7090 rather than
/// WeiXinRegisterUrl 7200. CodeCheck and ResetPassword keep the request's name without the
/// _Response suffix but still take the next value, 1004 and 1010.
/// </summary>
public class SC_Command
{
    // 登录
    public const int Login_Response = 1002;

    // 验证码
    public const int CodeCheck = 1004;

    // 注册新用户
    public const int RegistAccount_Response = 1006;

    // SN Code
    public const int SNCode_Response = 1008;

    //修改密码
    public const int ResetPassword = 1010;


    // 粉丝头上获取房间列表
    public const int RoomList_Response = 2002;

    // 房间列表返回项数据
    public const int RoomList_AllRoomItem_Recieve = 2002001;

    // 房间列表返回总页数
    public const int RoomList_TotalPage_Recieve = 2002002;

    // 创建房间
    public const int CreateRoom_Response = 2004;

    // 加入房间
    public const int JoinRoom_Response = 2006;

    // 通知房间成员有玩家进入
    public const int PlayerInRoom_Recieve = 2007;


    // 离开房间
    public const int LeaveRoom_Response = 2009;

    // 通知房间内成员有玩家离开
    public const int PlayerOutRoom_Recieve = 2010;

    // 歌曲播放完毕
    public const int SongComplete_Response = 2012;

    // 通知房间成员队友完成加载歌曲
    public const int PlayerMateSongLoaded_Recieve = 2013;

    // 切换歌曲
    public const int ChangeSong_Response = 2015;

    // 随机选择歌曲
    public const int RandomSong_Response = 2017;

    // 通知房间成员房间信息有变动
    public const int RoomDetailChanged_Recieve = 2018;

    // 切换关卡
    public const int ChangeStage_Response = 2020;

    // 准备状态
    public const int GetReady_Response = 2022;

    // 背包信息
    public const int BagInfo_Response = 2024;

    // 商店信息
    public const int MarketInfo_Response = 2026;

    // 退出登录
    public const int Logout_Response = 2028;

    // 推送玩家个人信息
    public const int PlayerInfo_Recieve = 2029;

    // 推送房间成员个人信息
    public const int PlayerMatesInfo_Recieve = 2030;


    // 进入游戏关卡
    public const int CreateGame_Response = 5002;

    // 通知房间成员显示游戏关卡
    public const int EnterStage_Recieve = 5003;

    // 开始游戏
    public const int GameBegin_Recieve = 5004;

    // 上传分数
    public const int SendScore_Response = 5006;

    // 同步玩家队友分数
    public const int PlayerMateScore_Recieve = 5007;
    // 游戏失误动作
    public const int RoleMissAction_Response = 5009;

    // 同步玩家队友失误动作
    public const int PlayerMateMissAction_Recieve = 5010;

    // 游戏结束
    public const int GameEnd_Recieve = 5011;


    // 歌曲汇总
    public const int CollectSong_Response = 6002;

    // 生成Token
    public const int Token_Response = 8002;

    // 开启宝箱
    public const int CreateBox_Recieve = 8003;

    // 配置
    public const int Config_Response = 9002;

    // 歌曲
    public const int SongConfig_Response = 9004;

    // 物品配置
    public const int ItemConfig_Response = 9006;

    // 夜店玩家安全检测
    public const int Platform_Response = 9008;
    /// <summary>
    /// Follows Platform_Response 9008 and, like the other _Recieve codes, has no matching request
    /// code in CS_Command.
    /// </summary>
    public const int SystemMessage_Recieve = 9009;

    // 心跳
    public const int HeartTick_Response = 7002;

    // 该账号已经在其他地点登陆
    public const int KickOut_Recieve = 7003;

    //获取随机ID
    public const int RandomID_Response = 7070;

    //微信登录状态请求
    public const int WeiXinRegisterUrl_Response = 7091;

    //检查是否在微信登录后开始游戏
    public const int WeiXinLogin_Push = 7100;

    //检查是否在微信登录
    public const int WeiXinRegisterUrl_Push = 7021;

    //检查是否时候可以领取点卡
    public const int WeiXinRegisterUserInfo_Response = 7302;

    //获取微信登录信息
    public const int WeiXinLoginUrl_Response = 7089;

    //客户端访问该服务器进入游戏成功
    public const int UserStartGame_Response = 7094;

    //检查是否需要改变歌曲和模式
    public const int ChangeModeOrSong_Response = 7096;

    //获取购买渠道
    public const int GetBuyChannel_Response = 6566;

    //Open_Id
    public const int OpenId_Response = 5556;

    //获取游戏配置文件
    public const int GusterGetSong_Response = 6888;

    /// <summary>
    /// No state is held, so the constructor does nothing, and the codes are used through the type
    /// name.
    /// </summary>
    public SC_Command() { }
}
