/*
 * Plain field-only message shapes exchanged with the game server: top-level incoming messages, and
 * the nested records they carry. Almost every message has an int status. The handlers in
 * NetConnection show a tip for that status and return early when it is negative, so the other
 * fields are read only on a non-negative status. Nested records such as UserInfo, RoomDetail,
 * SongConfigInfo and ConfigInfo are assigned straight into GameVO state by those handlers.
 */
using System.Collections.Generic;

#region data
namespace DataClass
{
    #region incoming
    //7002心跳
    public class HeartTick
    {
        /// <summary>
        /// HeartTickHandler ignores a negative value here and starts no new HeartCount. A negative
        /// tick therefore ends the tick chain. Otherwise the handler records the receive time for
        /// the twenty-second cut check and schedules the next tick five seconds later.
        /// </summary>
        public int status;
    }
    //9008获取平台通知
    public class Platform
    {
        public int status;//状态为负表示出现异常
    }
    //7003踢人（账号异常）
    public class KickOut
    {
        /// <summary>
        /// KickOutHandler shows this status as a tip but never checks its sign. Any KickOut clears
        /// native data, switches to the login scene and sets GameVO.m_isKickOff.
        /// </summary>
        public int status;
    }

    //2028登出
    public class Logout
    {
        public int status;
    }

    //8002获取token
    public class Token
    {
        public int status;
        public string token;
    }

    //8003创建体验账号返回
    public class CreateBoxRecieve
    {
        public int status;
        public string account;
        public string password;
    }

    //1002登录
    public class Login
    {
        public int status;//状态为负表示出现异常
        /// <summary>
        /// Read only by AutoLogin, which stores it as GameVO.playerInfo. LoginHandler checks status
        /// and song loading but leaves this field unread.
        /// </summary>
        public UserInfo userInfo;
    }

    //1008获取验证码
    public class SNCode
    {
        public int status;//状态，负数为异常
    }

    //1004验证码有效性验证
    public class CodeCheck
    {
        public int status;//为负表示验证失败
    }

    //1006输入账号、密码
    public class RegistAccount
    {
        public int status;//负数表示有异常
        /// <summary>
        /// On a non-negative status, RegistHandler logs in at once with this account and password.
        /// GameLogin then saves only the account to PlayerPrefs.
        /// </summary>
        public string account;
        public string password;
    }

    //9002获取版本配置信息
    public class Config
    {
        /// <summary>
        /// Beyond the negative rule, the exact value -99 is the only status that makes
        /// ConfigDataHandler take its update branch. Any other negative value just returns.
        /// </summary>
        public int status;//状态值为负表示有异常
        /// <summary>
        /// Used only when status is -99 and neither the route for channel or PlatformVersion 10 nor
        /// the one for 9 applies. An empty value, a single space or null sends the app to the Exit
        /// coroutine instead of an update.
        /// </summary>
        public string apkTV_URL;//切换app地址
        /// <summary>
        /// On success the whole record becomes GameVO.configInfo. On the update path only its
        /// versionMd5 is read, with null replaced by an empty string first.
        /// </summary>
        public ConfigInfo info;//App信息
    }

    //9004获取歌曲
    public class SongConfig
    {
        public int status;//状态为负表示出现异常
        /// <summary>
        /// Paging stops when the handler's page cursor is no longer below this value. With
        /// totalPage 3 and the cursor at 1, pages 2 and 3 are requested and the third reply ends
        /// the loop. A value of 0 ends it on the first reply.
        /// </summary>
        public int totalPage;//返回总页数
        public List<SongConfigInfo> info;
    }

    //9006获取商品
    public class ItemConfig
    {
        public int status;//状态为负表示出现异常
        /// <summary>
        /// Same stop rule as SongConfig.totalPage. ItemConfigDataHandler switches to the hall scene
        /// once its cursor is no longer below this value.
        /// </summary>
        public int totalPage;//返回总页数
        public List<ItemConfigInfo> info;
    }

    //2002大厅信息
    public class RoomList
    {
        public int status;
        public int hallLevel;//大厅的级别从1开始 4以下是每个房间即使没有人也显示 4以及上的大厅没有人时候不显示
        public int stageScreen;//筹表示是否可以筹歌 1是允许  0是禁止
        public int pageIndex;
        public int totalPage;
        public bool isFreeRoom;
        public List<RoomInfo> AllRoomData;
    }
    //2002001
    public class RoomList_ItemRecieve
    {
        public int status;
        public List<RoomInfo> allRoomInfo;
    }
    //2002002
    public class RoomList_TotalPageRecieve
    {
        public int status;
        public int totalPage;
    }

    //2004创建房间
    public class CreateRoom
    {
        public int status;
        public RoomDetail roomDetail;//创建的房间
    }

    //2006加入房间
    public class JoinRoom
    {
        public int status;
        public RoomDetail roomDetail;//加入的房间
        public List<UserInfo> allPlayerInfos;//加入的房间已有玩家
    }

    //2007玩家进入房间
    public class PlayerInRoom
    {
        public int status;//状态小于0则表示有异常
        /// <summary>
        /// PlayerInRoom in NetConnection appends this to GameVO.playerMates as given, with no
        /// lookup by id.
        /// </summary>
        public UserInfo playerInfo;//玩家的信息
    }

    //2009离开房间
    public class LeaveRoom
    {
        public int status;
    }

    //2010玩家离开房间
    public class PlayerOutRoom
    {
        public int status;
        public UserInfo playerInfo;//玩家的信息
    }

    //2012选歌结束
    public class SongComplete
    {
        public int status;//为负表示异常
    }

    //2013队友选歌结束
    public class PlayerMateSongLoaded
    {
        public int status;
        public string userID;//玩家的ID
    }

    //2015房间有人选歌，队友的选歌指向
    public class ChangeSong
    {
        public int status;//为负表示异常
    }

    //2017游戏选歌随机指向
    public class RandomSong
    {
        public int status;//为负表示异常
    }

    //房间详细信息
    public class RoomDetailChanged
    {
        public int status;
        public RoomDetail roomDetail;
    }

    //2020筹表示意法师通过筹切换关卡
    public class ChangeStage
    {
        public int status;
        public int m_stage;
    }

    //2022队友获得准备
    public class GetReady
    {
        public int status;
    }

    //6002收藏或者取消收藏
    public class CollectSong
    {
        public int status;
        public string id;
        public bool isCollect;//是否收藏
    }

    //2029玩家自己的信息有改变
    public class PlayerInfoChanged
    {
        public int status;
        /// <summary>
        /// Replaces GameVO.playerInfo as a whole rather than merging single fields.
        /// </summary>
        public UserInfo userInfo;
    }

    //2030队友的信息改变
    public class PlayerMatesInfoChanged
    {
        public int status;
        /// <summary>
        /// Becomes GameVO.playerMates itself, replacing the list that PlayerInRoom appends to.
        /// </summary>
        public List<UserInfo> allPlayerInfos;
    }

    //5002创建游戏
    public class CreateGame
    {
        public int status;
    }

    //5003通知身体服务器所有玩家场景准备好可以开始
    public class EnterStage
    {
        public int status;
    }

    //5004开始游戏
    public class GameBegin
    {
        public int status;
    }

    //5006上传玩家成绩
    public class SendScore
    {
        public int status;
    }

    //队友成绩
    public class PlayerMateScore
    {
        public int status;
        public string userID;//队友ID
        public int score;//队友成绩
    }

    //2024获取背包信息或者更新背包信息
    public class BagInfo
    {
        public int status;
        public int type;//用来识别普通信息还是用来更新数量
        public int group;
        public List<BagItemInfo> allItems;
        public int pageIndex;
        public int pageTotal;
        public int volume;//背包容量
    }

    //2026商城信息
    public class MarketInfo
    {
        public int status;
        public int type;//用来识别普通信息还是用来更新数量
        public List<MarketItemInfo> allItems;
        public int pageIndex;
        public int pageTotal;
    }

    //5009失误通知
    public class RoleMissAction
    {
        public int status;
    }

    //失误通知
    public class PlayerMateMissAction
    {
        public int status;
        public string userID;
    }

    //5011结算
    public class GameEnd
    {
        public int status;
        public int level;
        public int rank;
        public int coin;
        public int score;
        public int model;
        public RoomDetail roomDetail;
        public List<UserInfo> allPlayerInfos;
    }

    //9009获取系统信息
    public class SystemMessage
    {
        public int status;
        public string msg;
    }

    //1010重置密码
    public class ResetPassword
    {
        public int status;
    }

    //7070推送给引擎的随机ID
    public class RandomID
    {
        public int status;
        /// <summary>
        /// Requested right after each successful connect and stored unchanged in GameVO.randomID.
        /// </summary>
        public string randomID;
    }

    //推送给引擎的注册注册二维码
    public class WeiXinRegisterURL
    {
        public int status;
        public string url;
    }

    //推送给引擎的登录二维码
    public class WeiXinLoginURL
    {
        public int status;
        public string url;
    }

    //7100推送给引擎的登录信息
    public class WeiXinLoginPushInfo
    {
        public int status;
        public string name;
    }

    //7091经引擎传给服务器的微信注册信息
    public class WeiXinRegisterInfo
    {
        public int status;
        public RegisterInfo registerInfo;
    }

    /// <summary>
    /// Nested record carried by WeiXinRegisterInfo.registerInfo. It has no status of its own.
    /// </summary>
    public class RegisterInfo
    {
        public string openid;
        public string nickname;
        public string province;
        public string city;
        public string icon;

    }


    //引擎激活服务器需要传递的信息
    public class ActiveRegisterInfo
    {
        /// <summary>
        /// Unlike the message classes around it, this one has no status field.
        /// </summary>
        public int sex;
        public string avtiveCode;
        public string nickname;
        public string province;
        public string city;
        public string openid;
        public string icon;
        public int channel;
    }

    //引擎激活服务器之后的返回结果
    public class UserActiveResult
    {
        public int status;
        public DataClass.UserInfo userInfo;
    }

    //7096用户选择歌曲
    public class ChangeModeOrSong
    {
        public int status;
        /// <summary>
        /// ChangeModeOrSong looks this id up in GameVO.songConfigInfo with List.Find. An id not yet
        /// loaded gives a null current song, and a duplicated id gives the first match.
        /// </summary>
        public string songId;
        /// <summary>
        /// Stored into GameVO.roomDetail.difficulty, so on the client the mode and the difficulty
        /// share one field.
        /// </summary>
        public int songMode;
    }

    //6566服务器通知引擎获取包渠道信息
    public class GetByuChannel
    {
        public int status;
        /// <summary>
        /// ChannelHandler copies this into GameVO.configInfo.QRCodeURL, overwriting the value that
        /// came with Config. The notice goes to GameVO.m_notice.
        /// </summary>
        public string url;
        public string notice;
    }



    #endregion


    #region submodule
    //服务器返回模块
    public class ConfigInfo
    {
        /// <summary>
        /// Assigned whole to GameVO.configInfo by ConfigDataHandler. Its QRCodeURL can later be
        /// overwritten by a GetByuChannel reply.
        /// </summary>
        public string version;
        public string webSite;
        public int roomListPageSize;
        public int KeyIcon_Duration;
        public int KeyIcon_NiceTime;
        public int KeyIcon_CoolTime;
        public int KeyIcon_GreatTime;
        public int KeyIcon_NiceScore;
        public int KeyIcon_CoolScore;
        public int KeyIcon_GreatScore;
        public int KeyIcon_PerfectScore;
        public int KeyIcon_MissScore;
        public int SongBaseBPM;
        public int MissActionNum;
        public int MaxBagVolume;
        public string QRCodeURL;
        public string versionMd5;//验证安装包的MD5值
    }

    public class SongConfigInfo
    {
        /// <summary>
        /// Key used by ChangeModeOrSong to find the current song. Both the regular and the team
        /// song pages are appended to the same GameVO.songConfigInfo list, so ids from both are
        /// searched together.
        /// </summary>
        public string id;
        public string url;
        public string name;
        public string artist;
        public int time;
        public int maxDifficulty;
        public int type;
        public bool isCollect;//是否收藏
        public string songLetter1URL;
        public string songLetter2URL;
        public string songLetter3URL;
        public bool key4;
        public bool key5;
        public bool difficult;
        public bool newSong;
        public bool hotSong;
    }
    public class ItemConfigInfo
    {
        public string id;
        public string iconURL;
    }



    //登录返回玩家信息模块
    public class UserInfo
    {
        /// <summary>
        /// Compared against RoomDetail.userID. When they differ, ChangeModeOrSong also updates the
        /// room difficulty and refreshes UINotHosterPanel.
        /// </summary>
        public string id;
        public int gender;
        public int experience;
        public string nickName;
        public string icon;
        public int score;
        public int level;
        public int constellation;
        public int coin;//玩家身上金币数量
        public string openId;
    }

    //房间详细
    public class RoomDetail
    {
        public string id;
        public string userID;
        public string songID;
        public int observeNum;
        public bool isRandom;
        public int songType1;
        public int songType2;
        public int difficulty;
        public int stageIndex;
        public string songName;
        /// <summary>
        /// ChangeModeOrSong updates difficulty and songID but leaves this field as it was.
        /// </summary>
        public int songMode;
    }

    //房间简略信息
    public class RoomInfo
    {
        public string id;
        public string password;
        public int index;
        public string createrName;
        public bool isPlaying;//房间是否在游戏中
        public int difficulty;//房间难度
        public string playerState;
    }



    //2024背包信息
    public class BagItemInfo
    {
        public string id;//商品ID
        public string name;
        public string icon;
        public int num;//当前背包商品的数量
        public int time;//当前背包商品的时效性
        public bool isUsing;//当前背包商品是否被使用
    }

    //2026商城信息项
    public class MarketItemInfo
    {
        public string itemID;
        public string goodsID; 
        public string name;
        public string icon;
        public bool isNew;//True标识新品
        public int time1;//一年时效的次数
        public int cost1;//一年时效的价格
        public int time2;//一个月时效的次数
        public int cost2;//一个月时效的价格
        public int time3;//一次时效的次数
        public int cost3;//一次时效的价格
        
    }

    #endregion
}
#endregion
