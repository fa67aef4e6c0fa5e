/*
 * Translates between the game's binary network packages and typed data objects, in both
 * directions. Incoming packages go to the PackageIn_ methods, and each one ignores any package
 * whose CommandID is not its own. The rest read the buffer fields in wire order: an int status
 * first, then ints, bools and length-prefixed UTF-8 strings, some of which hold JSON decoded with
 * LitJson. They fill a DataClass object and raise the matching static SC_ event for the UI.
 * Outgoing requests go through the Send_ methods, which encode their arguments with Parse and hand
 * a Package tagged with a CS_Command to DataServer.PackageOut. The WeChat login push stores its
 * result in CommonData.LoginUserInfo, and the start-game response later replays it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;

/// <summary>
/// Holds no instance state; its members are static events and static methods. A subscriber stays
/// attached until it removes itself. Each PackageIn_ method reads a package's buffer one field
/// after another, so the order of its Get calls is the wire format.
/// </summary>
public class DataCenter
{

	#region 提供界面的数据接口
	//心跳
	public static event Action<DataClass.HeartTick> SC_HeartTick;
	//平台信息
	public static event Action<DataClass.Platform> SC_Platform;
	//用户在别的设备登录，微端退出登录
	public static event Action<DataClass.KickOut> SC_KickOut;
	//退出登录
	public static event Action<DataClass.Logout> SC_Logout;
	//保持连接，每分钟一次 8001.返回8002
	public static event Action<DataClass.Token> SC_Token;
	//接受创建微端消息
	public static event Action<DataClass.CreateBoxRecieve> SC_CreateBoxRecieve;
	//获取验证码 c 1007 s 1008
	public static event Action<DataClass.SNCode> SC_SNCode;
	//效验验证码 c 1003   s 1004
	public static event Action<DataClass.CodeCheck> SC_CodeCheck;
	//注册账号  c 1005   s 1006
	public static event Action<DataClass.RegistAccount> SC_RegistAccount;
	//登录
	public static event Action<DataClass.Login> SC_Login;
	//获取配置文件
	public static event Action<DataClass.Config> SC_Config;
	//获取歌曲配置文件
	public static event Action<DataClass.SongConfig> SC_SongConfig;
	//获取道具配置文 c 9005 s 9006
	public static event Action<DataClass.ItemConfig> SC_ItemConfig;
	//房间列表 c 2001
	public static event Action<DataClass.RoomList> SC_RoomList;
	//房间列表-单条数据 s 2002001
	public static event Action<DataClass.RoomList_ItemRecieve> SC_RoomList_ItemRecieve;
	//房间列表-总页数 s 2002002
	public static event Action<DataClass.RoomList_TotalPageRecieve> SC_RoomList_TotalPageRecieve;
	//创建房间 c 2003  s 2004
	public static event Action<DataClass.CreateRoom> SC_CreateRoom;
	//进入房间 c 2005  s 2006
	public static event Action<DataClass.JoinRoom> SC_JoinRoom;
	//有玩家进出了房间 2007
	public static event Action<DataClass.PlayerInRoom> SC_PlayerInRoom;
	//离开房间 c 2008  s 2009
	public static event Action<DataClass.LeaveRoom> SC_LeaveRoom;
	//有玩家进出了房间 2010
	public static event Action<DataClass.PlayerOutRoom> SC_PlayerOutRoom;
	//继续下首歌 s 2012	
	public static event Action<DataClass.SongComplete> SC_SongComplete;
	//其他玩家的场景加载完毕  s 2013
	public static event Action<DataClass.PlayerMateSongLoaded> SC_PlayerMateSongLoaded;
	//选歌 c 2014   s 2015
	public static event Action<DataClass.ChangeSong> SC_ChangeSong;
	//随机选曲 c 2016 s 2017
	public static event Action<DataClass.RandomSong> SC_RandomSong;
	//换图换模式数据改变 s 2018
	public static event Action<DataClass.RoomDetailChanged> SC_RoomDetailChanged;
	//切换地图和模式 c使用2019  s 2020
	public static event Action<DataClass.ChangeStage> SC_ChangeStage;
	//准备 c2021  s2022
	public static event Action<DataClass.GetReady> SC_GetReady;
	//背包数据
	public static event Action<DataClass.BagInfo> SC_BagInfo;
	//市场数据  c 2025   s  2026
	public static event Action<DataClass.MarketInfo> SC_MarketInfo;
	// 收藏歌曲 c 6001  s 6002
	public static event Action<DataClass.CollectSong> SC_CollectSong;
	//自己的信息发生变化  s 2029
	public static event Action<DataClass.PlayerInfoChanged> SC_PlayerInfoChanged;
	//有玩家信息发生变化 s 2030
	public static event Action<DataClass.PlayerMatesInfoChanged> SC_PlayerMatesInfoChanged;
	//c 5001 s 5002 多人游戏-百人斩
	public static event Action<DataClass.CreateGame> SC_CreateGame;
	//c 5003 s 5004 进入舞台
	public static event Action<DataClass.EnterStage> SC_EnterStage;
	//开始游戏
	public static event Action<DataClass.GameBegin> SC_GameBegin;
	//c 5005 发送出分数，如果最后一个人，服务器会直接返回 5011等
	public static event Action<DataClass.SendScore> SC_SendScore;
	//s 5007 服务器广播出有队友发送分数
	public static event Action<DataClass.PlayerMateScore> SC_PlayerMateScore;
	//s 5009  玩家失误
	public static event Action<DataClass.RoleMissAction> SC_RoleMissAction;
	//  s 5010 玩家队友失误
	public static event Action<DataClass.PlayerMateMissAction> SC_PlayerMateMissAction;
	//  游戏结束
	public static event Action<DataClass.GameEnd> SC_GameEnd;
	//  系统广播（获得道具，升级等）
	public static event Action<DataClass.SystemMessage> SC_SystemMessage;
	//重置密码10
	public static event Action<DataClass.ResetPassword> SC_ResetPassword;
	//请求刷新验证码
	public static event Action<DataClass.RandomID> SC_RandomID;

	//微信登陆获取url c 7090 s 7089
	public static event Action<DataClass.WeiXinLoginURL> SC_WeiXinLoginUrl;
	//微信登陆成功 s 7100
	public static event Action<DataClass.Login> SC_WeiXinLogin;
	//微信注册URL c 7200 s 7091
	public static event Action<DataClass.WeiXinRegisterURL> SC_WeiXinRegisterUrl;
	//微信注册返回 s 7021
	public static event Action<DataClass.RegisterInfo> SC_WeiXinRegister;
	//微信注册激活返回
	public static event Action<DataClass.UserActiveResult> SC_WeiXinRegisterActiveResult;
	//修改歌曲
	public static event Action<DataClass.ChangeModeOrSong> SC_ChangeModeOrSong;
	//获取BUY渠道返回
	public static event Action<DataClass.GetByuChannel> SC_Channel;
	//openID登入
	public static event Action<DataClass.Login> SC_AutoLogin;
	//游客随机选曲
	public static event Action<DataClass.SongConfig> SC_GusterSongConfig;





	#endregion

	#region 数据解析，具体协议参考数字游戏前后端接口


	/// <summary>
	/// Heartbeat reply carrying one int status. The payload is read only when SC_HeartTick has a
	/// subscriber. Reset runs either way once the command matches, but the early return skips it
	/// for any other command.
	/// </summary>
	public static void PackageIn_HeartTick (Package package)
	{

		//心跳，服务器7002	
		if (package.CommandID != SC_Command.HeartTick_Response)
			return;
		if (SC_HeartTick != null) {
			DataClass.HeartTick data = new DataClass.HeartTick ();
			data.status = package.buffer.GetInt ();
			SC_HeartTick (data);
		}
		package.buffer.Reset ();
	}



	/// <summary>
	/// Same shape as the heartbeat handler: one int status, raised on SC_Platform.
	/// </summary>
	public static void PackageIn_Platform (Package package)
	{

		//平台类型	
		if (package.CommandID != SC_Command.Platform_Response)
			return;
		if (SC_Platform != null) {
			DataClass.Platform data = new DataClass.Platform ();
			data.status = package.buffer.GetInt ();
			SC_Platform (data);
		}
		package.buffer.Reset ();
	}


	/// <summary>
	/// One int status delivered to SC_KickOut. No Send_ method in this class requests this package,
	/// so it arrives unprompted.
	/// </summary>
	public static void PackageIn_KickOut (Package package)
	{
		//被顶号的消息推送	
		if (package.CommandID != SC_Command.KickOut_Recieve)
			return;
		if (SC_KickOut != null) {
			DataClass.KickOut data = new DataClass.KickOut ();
			data.status = package.buffer.GetInt ();
			SC_KickOut (data);
		}
		package.buffer.Reset ();
	}


	/// <summary>
	/// Reply to Send_Logout, reading only the status.
	/// </summary>
	public static void PackageIn_Logout (Package package)
	{

		//退出登录	
		if (package.CommandID != SC_Command.Logout_Response)
			return;
		if (SC_Logout != null) {
			DataClass.Logout data = new DataClass.Logout ();
			data.status = package.buffer.GetInt ();
			SC_Logout (data);
		}
		package.buffer.Reset ();
	}




	/// <summary>
	/// Reply to Send_Token. After the status comes the token as an int byte length followed by that
	/// many UTF-8 bytes. For example, length 5 followed by the bytes of "abcde" yields "abcde".
	/// </summary>
	public static void PackageIn_Token (Package package)
	{

		//用于保持连接，正常情况下传15分钟内传一次保持连接服务器8002 token响应		
		if (package.CommandID != SC_Command.Token_Response)
			return;
		if (SC_Token != null) {
			DataClass.Token data = new DataClass.Token ();
			data.status = package.buffer.GetInt ();
			int stringLength1 = package.buffer.GetInt ();
			data.token = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			SC_Token (data);
		}
		package.buffer.Reset ();
	}



	/// <summary>
	/// Two length-prefixed strings follow the status, account first and then password. Both are
	/// plain strings, so swapping the two reads would silently swap the fields.
	/// </summary>
	public static void PackageIn_CreateBoxRecieve (Package package)
	{

		//初始化微端响应
		if (package.CommandID != SC_Command.CreateBox_Recieve)
			return;
		if (SC_CreateBoxRecieve != null) {
			DataClass.CreateBoxRecieve data = new DataClass.CreateBoxRecieve ();
			data.status = package.buffer.GetInt ();
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.account = string1;
			int stringLength2 = package.buffer.GetInt ();
			string string2 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength2));
			data.password = string2;
			SC_CreateBoxRecieve (data);
		}
		package.buffer.Reset ();
	}



	/// <summary>
	/// Reply to Send_SNCode, reading only the status.
	/// </summary>
	public static void PackageIn_SNCode (Package package)
	{

		//获取验证码	
		if (package.CommandID != SC_Command.SNCode_Response)
			return;
		if (SC_SNCode != null) {
			DataClass.SNCode data = new DataClass.SNCode ();
			data.status = package.buffer.GetInt ();
			SC_SNCode (data);
		}
		package.buffer.Reset ();
	}


	/// <summary>
	/// Reply to Send_CodeCheck, reading only the status.
	/// </summary>
	public static void PackageIn_CodeCheck (Package package)
	{

		//效验验证码	
		if (package.CommandID != SC_Command.CodeCheck)
			return;
		if (SC_CodeCheck != null) {
			DataClass.CodeCheck data = new DataClass.CodeCheck ();
			data.status = package.buffer.GetInt ();
			SC_CodeCheck (data);
		}
		package.buffer.Reset ();
	}

	/// <summary>
	/// Same layout as the CreateBox push: status, then an account string, then a password string.
	/// </summary>
	public static void PackageIn_RegistAccount (Package package)
	{

		//注册账号	
		if (package.CommandID != SC_Command.RegistAccount_Response)
			return;

		if (SC_RegistAccount != null) {
			DataClass.RegistAccount data = new DataClass.RegistAccount ();
			data.status = package.buffer.GetInt ();
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.account = string1;
			int stringLength2 = package.buffer.GetInt ();
			string string2 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength2));
			data.password = string2;
			SC_RegistAccount (data);
		}
		package.buffer.Reset ();
	}



	/// <summary>
	/// Reply to Send_Login. The status is followed by one string holding a JSON object, which is
	/// mapped straight into UserInfo.
	/// </summary>
	public static void PackageIn_Login (Package package)
	{
		//登录
		if (package.CommandID != SC_Command.Login_Response)
			return;
		if (SC_Login != null) {
			DataClass.Login data = new DataClass.Login ();
			data.status = package.buffer.GetInt ();

			// The string is read after the status whatever the status value is, so the code
			// expects the string slot to be present even on a failing status.
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.userInfo = JsonMapper.ToObject<DataClass.UserInfo> (string1);
			SC_Login (data);
		}
	

		package.buffer.Reset ();
	}



	/// <summary>
	/// Config reply: status, then a string stored in apkTV_URL, then a JSON object string mapped to
	/// ConfigInfo.
	/// </summary>
	public static void PackageIn_Config (Package package)
	{
		//获取配置文件
		if (package.CommandID != SC_Command.Config_Response)
			return;
		if (SC_Config != null) {
			DataClass.Config data = new DataClass.Config ();
			data.status = package.buffer.GetInt ();
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.apkTV_URL = string1;

			int stringLength2 = package.buffer.GetInt ();
			string string2 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength2));
			data.info = JsonMapper.ToObject<DataClass.ConfigInfo> (string2);
			SC_Config (data);
		}
	}



	/// <summary>
	/// 获取歌曲配置文件
	/// </summary>  
	public static void PackageIn_SongConfig (Package package)
	{
		//获取歌曲配置文件
		if (package.CommandID != SC_Command.SongConfig_Response)
			return;
		// Paged song list: the status and totalPage ints come first, then one string holding a
		// JSON array of songs.
		if (SC_SongConfig != null) {
			DataClass.SongConfig data = new DataClass.SongConfig ();
			data.info = new List<DataClass.SongConfigInfo> ();

			data.status = package.buffer.GetInt ();
			data.totalPage = package.buffer.GetInt ();


			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			// The array is parsed generically. Each element is then turned back into JSON text and
			// mapped to SongConfigInfo one entry at a time. An empty array "[]" gives Count 0 and
			// an empty info list, which is still raised to subscribers.
			JsonData items = JsonMapper.ToObject (string1);
			for (int i = 0; i < items.Count; i++) {
				DataClass.SongConfigInfo temp = JsonMapper.ToObject<DataClass.SongConfigInfo> (JsonMapper.ToJson (items [i]));
				data.info.Add (temp);
			}
			SC_SongConfig (data);
		}
	}



	/// <summary>
	/// 获取道具配置文件
	/// </summary>
	public static void PackageIn_ItemConfig (Package package)
	{
		//获取道具配置文
		if (package.CommandID != SC_Command.ItemConfig_Response)
			return;

		// Uses the same layout and element-by-element decoding as the song config handler, but
		// maps each entry to ItemConfigInfo.
		if (SC_ItemConfig != null) {
			DataClass.ItemConfig data = new DataClass.ItemConfig ();
			data.info = new List<DataClass.ItemConfigInfo> ();

			data.status = package.buffer.GetInt ();
			data.totalPage = package.buffer.GetInt ();


			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			JsonData items = JsonMapper.ToObject (string1);
			for (int i = 0; i < items.Count; i++) {
				DataClass.ItemConfigInfo temp = JsonMapper.ToObject<DataClass.ItemConfigInfo> (JsonMapper.ToJson (items [i]));
				data.info.Add (temp);
			}
			SC_ItemConfig (data);
		}
	}

	/// <summary>
	/// 房间列表
	/// </summary>   

	public static void PackageIn_RoomList (Package package)
	{
		// The header is five ints (status, hallLevel, stageScreen, pageIndex, totalPage) and a
		// bool (isFreeRoom), followed by the JSON array of rooms. Send_RoomList writes three ints
		// and a bool for the matching request.
		if (package.CommandID != SC_Command.RoomList_Response)
			return;
		if (SC_RoomList != null) {
			DataClass.RoomList data = new DataClass.RoomList ();
			data.AllRoomData = new List<DataClass.RoomInfo> ();
			data.status = package.buffer.GetInt ();
			data.hallLevel = package.buffer.GetInt ();
			data.stageScreen = package.buffer.GetInt ();
			data.pageIndex = package.buffer.GetInt ();
			data.totalPage = package.buffer.GetInt ();
			data.isFreeRoom = package.buffer.GetBool ();

			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			JsonData items = JsonMapper.ToObject (string1);
			for (int i = 0; i < items.Count; i++) {
				DataClass.RoomInfo temp = JsonMapper.ToObject<DataClass.RoomInfo> (JsonMapper.ToJson (items [i]));
				data.AllRoomData.Add (temp);
			}
			SC_RoomList (data);
		}
	}





	/// <summary>
	/// 房间列表-单条数据
	/// </summary>   

	public static void PackageIn_RoomList_ItemRecieve (Package package)
	{
		// Pushed room data: the status is the only field before the JSON array of RoomInfo.
		if (package.CommandID != SC_Command.RoomList_AllRoomItem_Recieve)
			return;
		if (SC_RoomList_ItemRecieve != null) {
			DataClass.RoomList_ItemRecieve data = new DataClass.RoomList_ItemRecieve ();
			data.allRoomInfo = new List<DataClass.RoomInfo> ();
			data.status = package.buffer.GetInt ();



			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			JsonData items = JsonMapper.ToObject (string1);
			for (int i = 0; i < items.Count; i++) {
				DataClass.RoomInfo temp = JsonMapper.ToObject<DataClass.RoomInfo> (JsonMapper.ToJson (items [i]));
				// Each index is shifted up by one before dispatch. For example, a room sent with
				// index 0 reaches listeners as 1.
				temp.index = temp.index + 1;
				data.allRoomInfo.Add (temp);
			}
			// While GameVO.m_creatRoom is true, the push is still fully decoded but not raised, so
			// room-list listeners get no update in that state.
			if (!GameVO.m_creatRoom) {
				SC_RoomList_ItemRecieve (data);
			}
		}
	}



	/// <summary>
	/// 房间列表-总页数
	/// </summary>   

	public static void PackageIn_RoomList_TotalPageRecieve (Package package)
	{
		// Reads the status, then totalPage; no room data is carried.
		if (package.CommandID != SC_Command.RoomList_TotalPage_Recieve)
			return;
		if (SC_RoomList_TotalPageRecieve != null) {
			DataClass.RoomList_TotalPageRecieve data = new DataClass.RoomList_TotalPageRecieve ();
			data.status = package.buffer.GetInt ();
			data.totalPage = package.buffer.GetInt ();
			SC_RoomList_TotalPageRecieve (data);
		}
	}

	/// <summary>
	/// 创建房间消息响应
	/// </summary>   
	public static void PackageIn_CreateRoom (Package package)
	{
		// Reply to both Send_CreateRoom and Send_CreateNewRoom, which share CS_Command.CreateRoom.
		// The room detail arrives as one JSON object string.
		if (package.CommandID != SC_Command.CreateRoom_Response)
			return;

		if (SC_CreateRoom != null) {
			DataClass.CreateRoom data = new DataClass.CreateRoom ();
			data.status = package.buffer.GetInt ();

			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.roomDetail = JsonMapper.ToObject<DataClass.RoomDetail> (string1);
			SC_CreateRoom (data);
		}
	}

	/// <summary>
	/// 进入房间
	/// </summary>   
	public static void PackageIn_JoinRoom (Package package)
	{
		// Two JSON strings follow the status in a fixed order: the room detail object, then an
		// array of UserInfo for the players in the room.
		if (package.CommandID != SC_Command.JoinRoom_Response)
			return;

		if (SC_JoinRoom != null) {
			DataClass.JoinRoom data = new DataClass.JoinRoom ();
			data.allPlayerInfos = new List<DataClass.UserInfo> ();
			data.status = package.buffer.GetInt ();


			int stringLength1 = package.buffer.GetInt ();

			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));

			data.roomDetail = JsonMapper.ToObject<DataClass.RoomDetail> (string1);

		



			// The second length prefix sits directly after the room detail bytes, so it can only
			// be read once the first string has been fully consumed.
			int stringLength2 = package.buffer.GetInt ();
			string string2 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength2));
	
			JsonData items = JsonMapper.ToObject (string2);
			for (int i = 0; i < items.Count; i++) {
				DataClass.UserInfo temp = JsonMapper.ToObject<DataClass.UserInfo> (JsonMapper.ToJson (items [i]));
				data.allPlayerInfos.Add (temp);
			}
			SC_JoinRoom (data);
		}
	}






	/// <summary>
	/// 有新玩家进入房间-公共部分，不是创建的人
	/// </summary>   
	public static void PackageIn_PlayerInRoom (Package package)
	{
		// Broadcast when another player enters: the status plus that player's UserInfo as one JSON
		// object.
		if (package.CommandID != SC_Command.PlayerInRoom_Recieve)
			return;
	
		if (SC_PlayerInRoom != null) {
			DataClass.PlayerInRoom data = new DataClass.PlayerInRoom ();
	
			data.status = package.buffer.GetInt ();

			int stringLength = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength));
			
			data.playerInfo = JsonMapper.ToObject<DataClass.UserInfo> (string1);
			
			SC_PlayerInRoom (data);
		}
	}

	/// <summary>
	/// 离开房间
	/// </summary>   
	public static void PackageIn_LeaveRoom (Package package)
	{
		// Reply to Send_LeaveRoom, reading only the status.
		if (package.CommandID != SC_Command.LeaveRoom_Response)
			return;
		if (SC_LeaveRoom != null) {
			DataClass.LeaveRoom data = new DataClass.LeaveRoom ();
			data.status = package.buffer.GetInt ();
			SC_LeaveRoom (data);
		}
	}

	/// <summary>
	/// 有玩家退出房间广播
	/// </summary>   
	public static void PackageIn_PlayerOutRoom (Package package)
	{
		// Mirror of the enter broadcast: the status plus the leaving player's UserInfo JSON.
		if (package.CommandID != SC_Command.PlayerOutRoom_Recieve)
			return;
		if (SC_PlayerOutRoom != null) {
			DataClass.PlayerOutRoom data = new DataClass.PlayerOutRoom ();
			data.status = package.buffer.GetInt ();
			int stringLength = package.buffer.GetInt ();
			
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength));
			data.playerInfo = JsonMapper.ToObject<DataClass.UserInfo> (string1);
			SC_PlayerOutRoom (data);
		}
	}



	/// <summary>
	///单曲模式时，歌曲结束后由客户端发，多人模式时，由最后一个人结束的时候发，服务器会将所有玩家状态
	///变为开始游戏，所有玩家都需要再发一次确认开始游戏被桉腰237唾，确认也是这条消息，只是status
	///值不一样而已，或者不发确认也行，服务器会自动处理
	/// </summary>  
	public static void PackageIn_SongComplete (Package package)
	{
		// Reply to Send_SongComplete; the status is the only field decoded.
		if (package.CommandID != SC_Command.SongComplete_Response)
			return;
		if (SC_SongComplete != null) {
			DataClass.SongComplete data = new DataClass.SongComplete ();
			data.status = package.buffer.GetInt ();
			SC_SongComplete (data);
		}
	}



	/// <summary>
	///多人游戏时判断所有玩家是否加载完毕，加载完毕发开始游戏，否则提示进入游戏，未加载玩家的
	///Stage场景加载完毕后发这条协议，status是加载场景的用时
	/// </summary>  
	public static void PackageIn_PlayerMateSongLoaded (Package package)
	{
		// The status, then the loaded player's id as a plain string rather than JSON.
		if (package.CommandID != SC_Command.PlayerMateSongLoaded_Recieve)
			return;
		if (SC_PlayerMateSongLoaded != null) {
			DataClass.PlayerMateSongLoaded data = new DataClass.PlayerMateSongLoaded ();
			data.status = package.buffer.GetInt ();
			int stringLength = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength));
			
			data.userID = string1;
			SC_PlayerMateSongLoaded (data);
		}
	}

	/// <summary>
	/// 选歌 c发送加载场景的同时使用  c  2014 s 2015
	/// </summary>  
	public static void PackageIn_ChangeSong (Package package)
	{
		// Reply to Send_ChangeSong, reading only the status; the chosen song id is not echoed
		// back.
		if (package.CommandID != SC_Command.ChangeSong_Response)
			return;
		if (SC_ChangeSong != null) {
			DataClass.ChangeSong data = new DataClass.ChangeSong ();
			data.status = package.buffer.GetInt ();
			SC_ChangeSong (data);
		}
	}



	/// <summary>
	/// Reply to Send_RandomSong, reading only the status.
	/// </summary>
	public static void PackageIn_RandomSong (Package package)
	{
		if (package.CommandID != SC_Command.RandomSong_Response)
			return;
		if (SC_RandomSong != null) {
			DataClass.RandomSong data = new DataClass.RandomSong ();
	
			data.status = package.buffer.GetInt ();
			SC_RandomSong (data);
		}
	}



	/// <summary>
	/// Room change broadcast: the status plus a RoomDetail JSON object, decoded the same way as the
	/// create-room reply.
	/// </summary>
	public static void PackageIn_RoomDetailChanged (Package package)
	{
		if (package.CommandID != SC_Command.RoomDetailChanged_Recieve)
			return;
		if (SC_RoomDetailChanged != null) {
			DataClass.RoomDetailChanged data = new DataClass.RoomDetailChanged ();
			data.status = package.buffer.GetInt ();

			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.roomDetail = JsonMapper.ToObject<DataClass.RoomDetail> (string1);
			SC_RoomDetailChanged (data);
		}
	}


	/// <summary>
	/// Reply to Send_ChangeStage: the status, then the stage index as an int stored in m_stage.
	/// </summary>
	public static void PackageIn_ChangeStage (Package package)
	{

		if (package.CommandID != SC_Command.ChangeStage_Response)
			return;
		if (SC_ChangeStage != null) {
			DataClass.ChangeStage data = new DataClass.ChangeStage ();
			data.status = package.buffer.GetInt ();
			data.m_stage = package.buffer.GetInt ();
			SC_ChangeStage (data);
		}
	}



	/// <summary>
	/// Reply to Send_GetReady, reading only the status; the ready flag that was sent is not
	/// returned.
	/// </summary>
	public static void PackageIn_GetReady (Package package)
	{
		if (package.CommandID != SC_Command.GetReady_Response)
			return;
		if (SC_GetReady != null) {
			DataClass.GetReady data = new DataClass.GetReady ();
			data.status = package.buffer.GetInt ();
			SC_GetReady (data);
		}
	}

	/// <summary>
	/// 收藏歌曲
	/// </summary>  
	public static void PackageIn_CollectSong (Package package)
	{
		// Reply to Send_CollectSong. After the status, the fields come back in the order the
		// request wrote them: the song id string, then the collect bool.
		if (package.CommandID != SC_Command.CollectSong_Response)
			return;
		if (SC_CollectSong != null) {
			Debug.Log ("PackageIn_CollectSong");
			DataClass.CollectSong data = new DataClass.CollectSong ();
			data.status = package.buffer.GetInt ();

			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			

			data.id = string1;
			
			// The bool sits after the variable-length id, so reading it correctly depends on that
			// string's length prefix.
			data.isCollect = package.buffer.GetBool ();
			SC_CollectSong (data);
		}
	}



	/// <summary>
	/// 玩家信息发生变化-监听用户信息变化主要用这条协议，收到这条协议后更替GameManager.CurrentUserInfo的内容，
	/// 其他的都正常调用SC事件
	/// </summary>  
	public static void PackageIn_PlayerInfoChanged (Package package)
	{
		// The own player's data: the status plus one UserInfo JSON object.
		if (package.CommandID != SC_Command.PlayerInfo_Recieve)
			return;
		if (SC_PlayerInfoChanged != null) {
			DataClass.PlayerInfoChanged data = new DataClass.PlayerInfoChanged ();
			data.status = package.buffer.GetInt ();

			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.userInfo = JsonMapper.ToObject<DataClass.UserInfo> (string1);

			SC_PlayerInfoChanged (data);
		}
	}




	/// <summary>
	/// 多人游戏玩家队友信息发生变化
	/// </summary>  
	public static void PackageIn_PlayerMatesInfoChanged (Package package)
	{
		// The status plus a JSON array holding a UserInfo for each of the other players.
		if (package.CommandID != SC_Command.PlayerMatesInfo_Recieve)
			return;
		if (SC_PlayerMatesInfoChanged != null) {
			DataClass.PlayerMatesInfoChanged data = new DataClass.PlayerMatesInfoChanged ();
			data.allPlayerInfos = new List<DataClass.UserInfo> ();
			data.status = package.buffer.GetInt ();
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			JsonData items = JsonMapper.ToObject (string1);
			for (int i = 0; i < items.Count; i++) {
				DataClass.UserInfo temp = JsonMapper.ToObject<DataClass.UserInfo> (JsonMapper.ToJson (items [i]));
				data.allPlayerInfos.Add (temp);
			}
			SC_PlayerMatesInfoChanged (data);
		}
	}



	/// <summary>
	/// c 5001 s 5002 多人游戏-百人斩
	/// </summary>   

	public static void PackageIn_CreateGame (Package package)
	{
		// Reply to Send_CreateGame, reading only the status.
		if (package.CommandID != SC_Command.CreateGame_Response)
			return;
		if (SC_CreateGame != null) {
			DataClass.CreateGame data = new DataClass.CreateGame ();
			data.status = package.buffer.GetInt ();
			SC_CreateGame (data);
		}
	}

	/// <summary>
	/// 背包数据返回
	/// </summary> 
	public static void PackageIn_BagInfo (Package package)
	{
		// Reply to Send_BagInfo. It reads status, type and group, then the JSON array of
		// BagItemInfo. Only after that array come the pageIndex, pageTotal and volume ints.
		if (package.CommandID != SC_Command.BagInfo_Response)
			return;

		if (SC_BagInfo != null) {
			DataClass.BagInfo data = new DataClass.BagInfo ();
			data.allItems = new List<DataClass.BagItemInfo> ();
			data.status = package.buffer.GetInt ();
			data.type = package.buffer.GetInt ();
			data.group = package.buffer.GetInt ();


			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			
			JsonData items = JsonMapper.ToObject (string1);
			for (int i = 0; i < items.Count; i++) {
				DataClass.BagItemInfo temp = JsonMapper.ToObject<DataClass.BagItemInfo> (JsonMapper.ToJson (items [i]));
				data.allItems.Add (temp);
			}
			// These three trailing ints follow the variable-length JSON string, so a wrong length
			// prefix would shift all of them.
			data.pageIndex = package.buffer.GetInt ();
			data.pageTotal = package.buffer.GetInt ();
			data.volume = package.buffer.GetInt ();
			SC_BagInfo (data);
		}
	}

	/// <summary>
	/// 市场数据返回
	/// </summary> 
	public static void PackageIn_MarketInfo (Package package)
	{
		// Reply to Send_MarketInfo. It reads status and type, then the JSON array of
		// MarketItemInfo, then pageIndex and pageTotal. Unlike the bag reply, it has no group or
		// volume field.
		if (package.CommandID != SC_Command.MarketInfo_Response)
			return;
		if (SC_MarketInfo != null) {
			DataClass.MarketInfo data = new DataClass.MarketInfo ();
			data.allItems = new List<DataClass.MarketItemInfo> ();
			data.status = package.buffer.GetInt ();
			data.type = package.buffer.GetInt ();


			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
	
			JsonData items = JsonMapper.ToObject (string1);
			for (int i = 0; i < items.Count; i++) {
				DataClass.MarketItemInfo temp = JsonMapper.ToObject<DataClass.MarketItemInfo> (JsonMapper.ToJson (items [i]));
				data.allItems.Add (temp);
			}
			data.pageIndex = package.buffer.GetInt ();
			data.pageTotal = package.buffer.GetInt ();

			SC_MarketInfo (data);
		}
	}

	public static void PackageIn_EnterStage (Package package)
	{
		// Reads only the status.
		if (package.CommandID != SC_Command.EnterStage_Recieve)
			return;
		if (SC_EnterStage != null) {

			DataClass.EnterStage data = new DataClass.EnterStage ();
			data.status = package.buffer.GetInt ();
			SC_EnterStage (data);
		}
	}



	public static void PackageIn_GameBegin (Package package)
	{
		// Reads only the status.
		if (package.CommandID != SC_Command.GameBegin_Recieve)
			return;
		if (SC_GameBegin != null) {
			DataClass.GameBegin data = new DataClass.GameBegin ();
			data.status = package.buffer.GetInt ();
			SC_GameBegin (data);
		}
	}


	public static void PackageIn_SendScore (Package package)
	{
		// Reply to Send_SendScore, reading only the status; the six counts that were sent are not
		// returned here.
		if (package.CommandID != SC_Command.SendScore_Response)
			return;
		if (SC_SendScore != null) {
			DataClass.SendScore data = new DataClass.SendScore ();
			data.status = package.buffer.GetInt ();
			SC_SendScore (data);
		}
	}



	public static void PackageIn_PlayerMateScore (Package package)
	{
		// Teammate score broadcast: the status, then the teammate's id string, then the score int.
		if (package.CommandID != SC_Command.PlayerMateScore_Recieve)
			return;
		if (SC_PlayerMateScore != null) {
			DataClass.PlayerMateScore data = new DataClass.PlayerMateScore ();
			data.status = package.buffer.GetInt ();
			int stringLength = package.buffer.GetInt ();
			
			string string0 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength));
			data.userID = string0;
			data.score = package.buffer.GetInt ();
			SC_PlayerMateScore (data);
		}
	}




	public static void PackageIn_RoleMissAction (Package package)
	{
		// Reply to Send_RoleMissAction, reading only the status.
		if (package.CommandID != SC_Command.RoleMissAction_Response)
			return;
		if (SC_RoleMissAction != null) {
			DataClass.RoleMissAction data = new DataClass.RoleMissAction ();
			data.status = package.buffer.GetInt ();
			SC_RoleMissAction (data);
		}
	}



	public static void PackageIn_PlayerMateMissAction (Package package)
	{
		// Teammate miss broadcast: the status and the teammate's id string.
		if (package.CommandID != SC_Command.PlayerMateMissAction_Recieve)
			return;
		if (SC_PlayerMateMissAction != null) {
			DataClass.PlayerMateMissAction data = new DataClass.PlayerMateMissAction ();
			data.status = package.buffer.GetInt ();
			int stringLength = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength));
			
			data.userID = string1;
			SC_PlayerMateMissAction (data);
		}
	}




	public static void PackageIn_GameEnd (Package package)
	{
		// End-of-game data. It reads the status and five ints (level, rank, coin, score, model),
		// then a RoomDetail JSON object, then a JSON array of UserInfo.
		if (package.CommandID != SC_Command.GameEnd_Recieve)
			return;

		if (SC_GameEnd != null) {
			DataClass.GameEnd data = new DataClass.GameEnd ();
			data.allPlayerInfos = new List<DataClass.UserInfo> ();
			data.status = package.buffer.GetInt ();

			data.level = package.buffer.GetInt ();
			data.rank = package.buffer.GetInt ();
			data.coin = package.buffer.GetInt ();
			data.score = package.buffer.GetInt ();
			data.model = package.buffer.GetInt ();

			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			
			data.roomDetail = JsonMapper.ToObject<DataClass.RoomDetail> (string1);



			// This length prefix starts directly after the room detail bytes.
			int stringLength2 = package.buffer.GetInt ();
			string string2 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength2));
			
			JsonData items = JsonMapper.ToObject (string2);
			for (int i = 0; i < items.Count; i++) {
				DataClass.UserInfo temp = JsonMapper.ToObject<DataClass.UserInfo> (JsonMapper.ToJson (items [i]));
				data.allPlayerInfos.Add (temp);
			}
			
			SC_GameEnd (data);
		}
	}



	public static void PackageIn_SystemMessage (Package package)
	{
		// The status and a plain text message string; the text is not parsed as JSON.
		if (package.CommandID != SC_Command.SystemMessage_Recieve)
			return;
		if (SC_SystemMessage != null) {
			DataClass.SystemMessage data = new DataClass.SystemMessage ();
			data.status = package.buffer.GetInt ();


			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.msg = string1;
			SC_SystemMessage (data);
		}
	}



	public static void PackageIn_ResetPassword (Package package)
	{
		// Reply to Send_ResetPassword, reading only the status.
		if (package.CommandID != SC_Command.ResetPassword)
			return;
		if (SC_ResetPassword != null) {
			DataClass.ResetPassword data = new DataClass.ResetPassword ();
			data.status = package.buffer.GetInt ();
			SC_ResetPassword (data);
		}
	}

	public static void PackageIn_RandomID (Package package)
	{
		// Reply to Send_RequestRandomID: the status, then the randomID string.
		if (package.CommandID != SC_Command.RandomID_Response)
			return;
		if (SC_RandomID != null) {
			DataClass.RandomID data = new DataClass.RandomID ();
			data.status = package.buffer.GetInt ();


			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.randomID = string1;
			SC_RandomID (data);
		}
	}

	//获取微信注册URL
	public static void PackageIn_WeiXinRegister (Package package)
	{
		// Reply to Send_RequestWeiXinRegister: the status and a URL string. The URL is also
		// written to the Unity log before the event fires.
		if (package.CommandID != SC_Command.WeiXinRegisterUrl_Response)
			return;
		if (SC_WeiXinRegisterUrl != null) {
			DataClass.WeiXinRegisterURL data = new DataClass.WeiXinRegisterURL ();
			data.status = package.buffer.GetInt ();
			
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			data.url = string1;
			Debug.Log("url = "+string1);
			SC_WeiXinRegisterUrl (data);
		}
	}

	//微信注册推送返回
	public static void PackageIn_WeiXinRegisterPush (Package package)
	{
		// Registration push. If the status is negative, no further bytes are read. If it is zero
		// or more, one JSON string follows.
		if (package.CommandID != SC_Command.WeiXinRegisterUrl_Push)
			return;
		if (SC_WeiXinRegister != null) {
			DataClass.WeiXinRegisterInfo data = new DataClass.WeiXinRegisterInfo ();		
			data.status = package.buffer.GetInt ();					
			// Error path: TipCanvas shows the status code and SC_WeiXinRegister is not raised.
			if (data.status<0) {		
				TipCanvas.instance.Show(data.status);
				// For -2019, the login controller also switches from the register panel to the
				// login panel and hides the QR code. Any other negative code only shows the tip.
				if(data.status==-2019){
					LoginController.instance.ChangeUI(LoginController.instance.m_uiRegisterPanel,LoginController.instance.m_uiLoginPanel);
					LoginController.instance.HideWeiXinQRCode();
				}			
			}else{
				int stringLength1 = package.buffer.GetInt ();
				string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
				// The JSON is parsed, serialized again and mapped to RegisterInfo. The event
				// receives registerInfo rather than the wrapper, which matches its
				// Action<RegisterInfo> type.
				JsonData js=JsonMapper.ToObject(string1);
				data.registerInfo=JsonMapper.ToObject<DataClass.RegisterInfo>(JsonMapper.ToJson(js));
				SC_WeiXinRegister(data.registerInfo);
			}
		}
	}

	//微信登陆推送返回
	public static void PackageIn_WeiXinLoginPush (Package package)
	{
		// Login push. Here only status -3001 takes the error path; every other value, including
		// other negative ones, goes on to read the user JSON.
		if (package.CommandID != SC_Command.WeiXinLogin_Push)
			return;
		if (SC_WeiXinLogin != null) {
			DataClass.Login data = new DataClass.Login ();
			data.status = package.buffer.GetInt ();					
			// For -3001, the guest buttons are shown, the login tips are hidden, the QR code is
			// hidden, and no event fires.
			if (data.status<0 && data.status==-3001) {							
				TipCanvas.instance.Show(data.status);
				LoginController.instance.m_gusterBtns.SetActive(true);
				LoginController.instance.m_loginTips.SetActive(false);
				LoginController.instance.HideWeiXinQRCode();
			}else{
				int stringLength1 = package.buffer.GetInt ();
				string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
				JsonData js=JsonMapper.ToObject(string1);
				data.userInfo=JsonMapper.ToObject<DataClass.UserInfo>(JsonMapper.ToJson(js));
				// The object is stored before the event is raised, so listeners can already read
				// it. PackageIn_UserStartGame_Response later raises this same object on SC_Login.
				CommonData.LoginUserInfo=data;
				SC_WeiXinLogin(data);
			}
		}
	}

	//微信注册用户激活返回
	public static void PackageIn_WeiXinRegisterUserInfo_Response (Package package)
	{
		// This handler and the four after it decode the package whether or not a listener is
		// attached. A negative status shows a tip; otherwise a UserInfo JSON string follows and is
		// raised on SC_WeiXinRegisterActiveResult.
		if (package.CommandID != SC_Command.WeiXinRegisterUserInfo_Response)
			return;
	
		DataClass.UserActiveResult data = new DataClass.UserActiveResult ();		
		data.status = package.buffer.GetInt ();					
		if (data.status<0) {							
			TipCanvas.instance.Show(data.status);
		}
		else{
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			JsonData js = JsonMapper.ToObject (string1);
			data.userInfo = JsonMapper.ToObject<DataClass.UserInfo> (JsonMapper.ToJson (js));
			SC_WeiXinRegisterActiveResult (data);
		}
	}

	//微信登录URL返回
	public static void PackageIn_WeiXinLoginUrl_Response (Package package)
	{
		// A negative status shows a tip. Otherwise a URL string follows; it is logged and then
		// raised on SC_WeiXinLoginUrl.
		if (package.CommandID != SC_Command.WeiXinLoginUrl_Response)
			return;
		
		DataClass.WeiXinLoginURL data = new DataClass.WeiXinLoginURL ();		
		data.status = package.buffer.GetInt ();					
		if (data.status<0) {		
			TipCanvas.instance.Show(data.status);						
		}else{
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));				
			data.url=string1;
			Debug.Log("loginurl = "+data.url);
			SC_WeiXinLoginUrl(data);
		}
	}

	//微信用户修改歌曲返回
	public static void PackageIn_ChangeModeOrSong_Response (Package package)
	{
		// Reply to Send_ChangeModeOrSong. On success the mode int comes before the song id string,
		// the same order the request writes them.
		if (package.CommandID != SC_Command.ChangeModeOrSong_Response)
			return;
		
		DataClass.ChangeModeOrSong data = new DataClass.ChangeModeOrSong ();		
		data.status = package.buffer.GetInt ();					
		if (data.status<0) {		
			TipCanvas.instance.Show(data.status);						
		}else{
			data.songMode = package.buffer.GetInt ();			
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
				Debug.Log("s = "+string1);
			data.songId=string1;

			SC_ChangeModeOrSong(data);
		}
	}

	//微信用户开始游戏返回
	public static void PackageIn_UserStartGame_Response (Package package)
	{
		// Reads nothing from the buffer. It raises SC_Login with the object that
		// PackageIn_WeiXinLoginPush stored in CommonData.LoginUserInfo, so that push must arrive
		// first for user data to be present.
		if (package.CommandID != SC_Command.UserStartGame_Response)
			return;		
		SC_Login(CommonData.LoginUserInfo);

	}

	//获取BUY渠道返回
	public static void PackageIn_Channel_Response (Package package)
	{
		// Reply to Send_GetBuyChannel. On success two strings follow: the URL first, then the
		// notice text.
		if (package.CommandID != SC_Command.GetBuyChannel_Response)
			return;
		DataClass.GetByuChannel data = new DataClass.GetByuChannel ();		
		data.status = package.buffer.GetInt ();					
		if (data.status<0) {		
			TipCanvas.instance.Show(data.status);						
		}else{
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));				
			data.url=string1;

			int stringLength2 = package.buffer.GetInt ();
			string string2 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength2));
			data.notice=string2;

			SC_Channel(data);
		}
	}

	//openID登陆返回
	public static void PackageIn_Openid_Response (Package package)
	{
		// Reply to Send_OpenId. On success the user JSON is decoded into a Login object and raised
		// on SC_AutoLogin rather than SC_Login.
		if (package.CommandID != SC_Command.OpenId_Response)
			return;
		DataClass.Login data = new DataClass.Login ();		
		data.status = package.buffer.GetInt ();					
		if (data.status<0) {		
			TipCanvas.instance.Show(data.status);						
		}else{
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			JsonData js=JsonMapper.ToObject(string1);
			data.userInfo=JsonMapper.ToObject<DataClass.UserInfo>(JsonMapper.ToJson(js));
			SC_AutoLogin(data);
		}
	}

	//获取游客歌曲
	public static void PackageIn_GusterSong (Package package)
	{
		// Reply to Send_GusterSong. Uses the same layout and decoding as PackageIn_SongConfig, but
		// raises SC_GusterSongConfig instead.
		if (package.CommandID != SC_Command.GusterGetSong_Response)
			return;
		if (SC_GusterSongConfig != null) {
			DataClass.SongConfig data = new DataClass.SongConfig ();
			data.info = new List<DataClass.SongConfigInfo> ();
			
			data.status = package.buffer.GetInt ();
			data.totalPage = package.buffer.GetInt ();
			
			
			int stringLength1 = package.buffer.GetInt ();
			string string1 = Encoding.UTF8.GetString (package.buffer.GetBytes (stringLength1));
			JsonData items = JsonMapper.ToObject (string1);
			for (int i = 0; i < items.Count; i++) {
				DataClass.SongConfigInfo temp = JsonMapper.ToObject<DataClass.SongConfigInfo> (JsonMapper.ToJson (items [i]));
				data.info.Add (temp);
			}
			SC_GusterSongConfig (data);
		}
	}
	#endregion







	#region 发送数据的方法，具体协议参考微端前后端协议
	// 7001心跳	
	public static void Send_HeartTick ()
	{
		// Requests without a payload send an empty Buffer, so the package still carries its
		// command ID.
		DataServer.PackageOut (new Package (CS_Command.HeartTick, new Buffer ()));
	}
	
	// 9007发送平台选择
	public static void Send_Platform (int index)
	{
		// The one int argument is encoded through Parse.
		Buffer buffer = Parse (index);
		DataServer.PackageOut (new Package (CS_Command.Platform, buffer));
	}
	

	//获取token
	public static void Send_Token ()
	{
		DataServer.PackageOut (new Package (CS_Command.Token, new Buffer ()));
	}
	
	public static void Send_Logout ()
	{
		DataServer.PackageOut (new Package (CS_Command.Logout, new Buffer ()));
	}
	
	//登入
	public static void Send_Login (string phoneNumber, string password)
	{
		// Written as two length-prefixed strings, phone number first.
		Buffer buffer = Parse (phoneNumber, password);
		DataServer.PackageOut (new Package (CS_Command.Login, buffer));
	}
	
	// 获取验证码	
	public static void Send_SNCode (string phoneNumber)
	{
		// The same phone number fills both string slots of the request.
		Buffer buffer = Parse (phoneNumber, phoneNumber);
		DataServer.PackageOut (new Package (CS_Command.SNCode, buffer));
	}
	
	// 效验验证码	
	public static void Send_CodeCheck (string phoneNumber, string SNCode, string Identifying)
	{
		// The wire order is phone, Identifying, SNCode, which differs from the parameter order;
		// any edit has to keep this wire order.
		Buffer buffer = Parse (phoneNumber, Identifying, SNCode);
		DataServer.PackageOut (new Package (CS_Command.CodeCheck, buffer));
	}
	
	// 注册账号	
	public static void Send_RegistAccount (string nickName, int sex, string password,int platNum)
	{
		// Mixed types in order (string, int, string, int), each encoded by its runtime type in
		// Parse.
		Buffer buffer = Parse (nickName, sex, password,platNum);
		DataServer.PackageOut (new Package (CS_Command.RegistAccount, buffer));
	}	
	
	// 获取配置文件	
	public static void Send_Config (string version, int platform)
	{
		Debug.Log("9001");
		// Version string first, then the platform int.
		Buffer buffer = Parse (version, platform);
		DataServer.PackageOut (new Package (CS_Command.Config, buffer));
	}
	
	/// <summary>
	/// 获取歌曲配置文件
	/// </summary>
	
	public static void Send_SongConfig (int pageIndex)
	{
		// One int page index; the reply carries totalPage, from which further page requests can be
		// chosen.
		Buffer buffer = Parse (pageIndex);
		DataServer.PackageOut (new Package (CS_Command.SongConfig, buffer));
	}
	
	/// <summary>
	///获取道具配置文件
	/// </summary>
	public static void Send_ItemConfig (int pageIndex)
	{
		Buffer buffer = Parse (pageIndex);
		DataServer.PackageOut (new Package (CS_Command.ItemConfig, buffer));
	}
	
	/// <summary>
	/// 获取房间列表
	/// </summary>
	public static void Send_RoomList (int stageLevel, int stageScreen, int pageIndex, bool isFreeRoom)
	{
		// Three ints then a bool. The reply reads back stageScreen, pageIndex and isFreeRoom, and
		// names the first value hallLevel.
		Buffer buffer = Parse (stageLevel, stageScreen, pageIndex, isFreeRoom);
		DataServer.PackageOut (new Package (CS_Command.RoomList, buffer));
	}
	
	/// <summary>
	/// 创建房间
	/// </summary> 
	public static void Send_CreateRoom (int level, string passWord)
	{
		// The level int, then the password as a length-prefixed string.
		Buffer buffer = Parse (level, passWord);
		DataServer.PackageOut (new Package (CS_Command.CreateRoom, buffer));
	}	
	
	/// <summary>
	/// 进入房间
	/// </summary> 
	public static void Send_JoinRoom (string roomID)
	{
		// The room id goes out as a length-prefixed string.
		Buffer buffer = Parse (roomID);
		DataServer.PackageOut (new Package (CS_Command.JoinRoom, buffer));
	}
	
	/// <summary>
	/// 离开房间
	/// </summary> 
	public static void Send_LeaveRoom ()
	{
		DataServer.PackageOut (new Package (CS_Command.LeaveRoom, new Buffer ()));
	}
	
	/// <summary>
	/// 继续下首歌
	/// </summary> 
	public static void Send_SongComplete ()
	{
		DataServer.PackageOut (new Package (CS_Command.SongComplete, new Buffer ()));
	}
	
	/// <summary>
	/// 选歌
	/// </summary> 
	public static void Send_ChangeSong (string songID)
	{
		// The song id goes out as a length-prefixed string.
		Buffer buffer = Parse (songID);
		DataServer.PackageOut (new Package (CS_Command.ChangeSong, buffer));
	}
	
	public static void Send_RandomSong (string type1, string type2)
	{
		// Two strings, in parameter order.
		Buffer buffer = Parse (type1, type2);
		DataServer.PackageOut (new Package (CS_Command.RandomSong, buffer));
	}
	//2019
	public static void Send_ChangeStage (int index)
	{
		// The stage index goes out as an int; the reply returns it in m_stage.
		Buffer buffer = Parse (index);
		DataServer.PackageOut (new Package (CS_Command.ChangeStage, buffer));
	}	
	
	public static void Send_GetReady (bool isGetReady)
	{
		// The bool is written through PushBool in Parse.
		Buffer buffer = Parse (isGetReady);
		DataServer.PackageOut (new Package (CS_Command.GetReady, buffer));
	}
	//收藏歌曲
	public static void Send_CollectSong (string id, bool isCollect)
	{
		// The id string, then the bool, matching the order in which PackageIn_CollectSong reads
		// them back.
		Buffer buffer = Parse (id, isCollect);
		DataServer.PackageOut (new Package (CS_Command.CollectSong, buffer));
	}
	
	//百人斩 创建游戏
	public static void Send_CreateGame ()
	{
		DataServer.PackageOut (new Package (CS_Command.CreateGame, new Buffer ()));
	}
	
	//c 5005 发送出分数，如果最后一个人，服务器会直接返回 5011等
	public static void Send_SendScore (int score, int niceNum, int coolNum, int greatNum, int perfectNum, int missNum)
	{
		// Six ints in parameter order: score, then the nice, cool, great, perfect and miss counts.
		Buffer buffer = Parse (score, niceNum, coolNum, greatNum, perfectNum, missNum);
		DataServer.PackageOut (new Package (CS_Command.SendScore, buffer));
	}
	
	//背包信息
	public static void Send_BagInfo (int type, int group, int pageIndex)
	{
		// Three ints: type, group and page index.
		Buffer buffer = Parse (type, group, pageIndex);
		DataServer.PackageOut (new Package (CS_Command.BagInfo, buffer));
	}	

	// 市场数据  c 2025	
	public static void Send_MarketInfo (int type, int pageIndex)
	{
		// Two ints; unlike the bag request, there is no group.
		Buffer buffer = Parse (type, pageIndex);
		DataServer.PackageOut (new Package (CS_Command.MarketInfo, buffer));
	}
	

	//c 5008 玩家失误
	public static void Send_RoleMissAction ()
	{
		DataServer.PackageOut (new Package (CS_Command.RoleMissAction, new Buffer ()));
	}
	
	/// <summary>
	/// 重置密码 10
	/// </summary>
	public static void Send_ResetPassword (string phoneNumber)
	{
		Buffer buffer = Parse (phoneNumber);
		DataServer.PackageOut (new Package (CS_Command.ResetPassword, buffer));
	}
	
	/// <summary>
	/// 点击刷新验证码发送
	/// </summary>
	public static void Send_RequestRandomID ()
	{
		// Uses the command as spelled, CS_Command.RnandomID; the reply is handled by
		// PackageIn_RandomID.
		DataServer.PackageOut (new Package (CS_Command.RnandomID, new Buffer ()));
	}

	//发送微信登录
	public static void Send_RequestWeiXinLogin (string randomID)	
	{
		// The randomID string is the only field.
		Buffer buffer = Parse (randomID);
		DataServer.PackageOut (new Package (CS_Command.WeiXinLogin, buffer));
	}

	//创建游客
	public static void Send_PlayerInfo (int sex,string openId)
	{
		// The sex int, then the openId string.
		Buffer buffer = Parse (sex,openId);
		DataServer.PackageOut (new Package (CS_Command.PlayerSexInfo, buffer));
	}
	
	//发送微信注册
	public static void Send_RequestWeiXinRegister ()
	{
		DataServer.PackageOut (new Package (CS_Command.WeiXinRegisterUrl, new Buffer ()));
	}	

	//发送微信注册捆绑资料
	public static void Send_WeiXinRegisterInfo (DataClass.ActiveRegisterInfo data)
	{
		// Eight fields written in this fixed order, each encoded by its runtime type. A null field
		// makes Parse throw at GetType, so nothing is sent.
		Buffer buffer = Parse (data.sex,data.avtiveCode,data.nickname,data.province,data.city,data.openid,data.icon,data.channel);
		DataServer.PackageOut (new Package (CS_Command.WeiXinRegisterUserInfo, buffer));
		Debug.Log("7301");
	}

	//用户开始游戏
	public static void Send_UserStartGame ()
	{
		DataServer.PackageOut (new Package (CS_Command.UserStartGame, new Buffer ()));
	}

	//微信用户创建房间
	public static void Send_CreateNewRoom ()
	{
		// Uses the same command as Send_CreateRoom, but with an empty body.
		DataServer.PackageOut (new Package (CS_Command.CreateRoom, new Buffer ()));
	}
	
//微信用户选择歌曲
	public static void Send_ChangeModeOrSong (string songId,int songMode)
	{
		// The mode int is written before the song id, even though the parameters list the id
		// first.
		Buffer buffer = Parse (songMode,songId);
		DataServer.PackageOut (new Package (CS_Command.ChangeModeOrSong, buffer));
	}

	//获取BUY渠道
	public static void Send_GetBuyChannel (int _channel)
	{
		// A single int channel value.
		Buffer buffer = Parse (_channel);
		DataServer.PackageOut (new Package (CS_Command.GetBuyChannel, buffer));
	}

	//openID登陆信息发送
	public static void Send_OpenId(string _openid){
		// The openid goes out as a length-prefixed string; the reply arrives in
		// PackageIn_Openid_Response.
		Buffer buffer = Parse (_openid);
		DataServer.PackageOut (new Package (CS_Command.OpenId, buffer));
	}

	//获取游客歌曲
	public static void Send_GusterSong (int _index)
	{
		Buffer buffer = Parse (_index);
		// A single int; the reply is decoded by PackageIn_GusterSong.
		DataServer.PackageOut (new Package (CS_Command.GusterGetSong, buffer));
	}
	
	#endregion
	/// <summary>
	/// 参数转换Buffer包
	/// </summary>    
	private static Buffer Parse (params object[] obj)
	{
		// Encodes the arguments in order by their runtime type name. Int16, Int32 and Int64 go to
		// PushShort, PushInt and PushLong; a bool goes to PushBool; a single byte goes to
		// PushByte. A string becomes its UTF-8 byte count followed by the bytes. An argument of
		// any other type adds nothing. With no arguments, an empty buffer is returned.
		Buffer newBuffer = new Buffer ();
		foreach (object o in obj) {
			// The boxed runtime type decides the width, not the receiving parameter. For example,
			// an int literal is written through PushInt even where a long might be expected.
			if (o.GetType ().FullName == "System.Int16") {
				newBuffer.PushShort ((System.Int16)o);
			} else if (o.GetType ().FullName == "System.Int32") {
				newBuffer.PushInt ((System.Int32)o);
			} else if (o.GetType ().FullName == "System.Int64") {
				newBuffer.PushLong ((System.Int64)o);
			} else if (o.GetType ().FullName == "System.String") {
				// The prefix is the UTF-8 byte count, not the character count. "ab" writes 2 and
				// then two bytes, while the single character 中 writes 3 and then three bytes. The
				// PackageIn_ methods read this same prefix with GetInt before calling GetBytes.
				newBuffer.PushInt (System.Text.Encoding.UTF8.GetBytes ((System.String)o).Length);
				newBuffer.PushBytes (System.Text.Encoding.UTF8.GetBytes ((System.String)o));
			} else if (o.GetType ().FullName == "System.Boolean") {
				newBuffer.PushBool ((System.Boolean)o);
			} else if (o.GetType ().FullName == "System.Byte") {
				newBuffer.PushByte ((System.Byte)o);
			} else if (o.GetType ().FullName == "System.Bytes") {
				newBuffer.PushLong (((System.Byte[])o).LongLength);
				newBuffer.PushBytes ((System.Byte[])o);
			}
		}
		return newBuffer;
	}
}
