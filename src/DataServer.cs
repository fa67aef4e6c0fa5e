using System;
using System.Collections.Generic;

public class DataServer
{
    private static Dictionary<int, Package> dic = new Dictionary<int, Package>();
    private static bool isComplete = true;

    public static event Action<Buffer> MessageOut;

    #region 接收
    /// <summary>
    /// 接收包处理函数
    /// </summary>
    /// <param name="package"></param>
    public static void PackageIn(Package package)
    {
        switch (package.CommandID)
        {
            case 7002:
                DataCenter.PackageIn_HeartTick(package);
                break;
            case 9008:
                DataCenter.PackageIn_Platform(package);
                break;
            case 7003:
                DataCenter.PackageIn_KickOut(package);
                break;
            case 2028:
                DataCenter.PackageIn_Logout(package);
                break;
            case 8002:
                DataCenter.PackageIn_Token(package);
                break;
            case 8003:
                DataCenter.PackageIn_CreateBoxRecieve(package);
                break;
            case 1002:
                DataCenter.PackageIn_Login(package);
                break;
            case 1008:
                DataCenter.PackageIn_SNCode(package);
                break;
            case 1004:
                DataCenter.PackageIn_CodeCheck(package);
                break;
            case 1006:
                DataCenter.PackageIn_RegistAccount(package);
                break;
            case 9002:
                DataCenter.PackageIn_Config(package);
                break;
            case 9004:
                DataCenter.PackageIn_SongConfig(package);
                break;
            case 9006:
                DataCenter.PackageIn_ItemConfig(package);
                break;
            case 2002:
                DataCenter.PackageIn_RoomList(package);
                break;
            case 2002001:
                DataCenter.PackageIn_RoomList_ItemRecieve(package);
                break;
            case 2002002:
                DataCenter.PackageIn_RoomList_TotalPageRecieve(package);
                break;
            case 2004:
                DataCenter.PackageIn_CreateRoom(package);
                break;
            case 2006:
                DataCenter.PackageIn_JoinRoom(package);
                break;
            case 2007:
                DataCenter.PackageIn_PlayerInRoom(package);
                break;
            case 2009:
                DataCenter.PackageIn_LeaveRoom(package);
                break;
            case 2010:
                DataCenter.PackageIn_PlayerOutRoom(package);
                break;
            case 2012:
                DataCenter.PackageIn_SongComplete(package);
                break;
            case 2013:
                DataCenter.PackageIn_PlayerMateSongLoaded(package);
                break;
            case 2015:
                DataCenter.PackageIn_ChangeSong(package);
                break;
            case 2017:
                DataCenter.PackageIn_RandomSong(package);
                break;
            case 2018:
                DataCenter.PackageIn_RoomDetailChanged(package);
                break;
            case 2020:
                DataCenter.PackageIn_ChangeStage(package);
                break;
            case 2022:
                DataCenter.PackageIn_GetReady(package);
                break;
            case 2024:
                DataCenter.PackageIn_BagInfo(package);
                break;
            case 2026:
                DataCenter.PackageIn_MarketInfo(package);
                break;
            case 6002:
                DataCenter.PackageIn_CollectSong(package);
                break;
            case 2029:
                DataCenter.PackageIn_PlayerInfoChanged(package);
                break;
            case 2030:
                DataCenter.PackageIn_PlayerMatesInfoChanged(package);
                break;
            case 5002:
                DataCenter.PackageIn_CreateGame(package);
                break;
            case 5003:
                DataCenter.PackageIn_EnterStage(package);
                break;
            case 5004:
                DataCenter.PackageIn_GameBegin(package);
                break;
            case 5006:
                DataCenter.PackageIn_SendScore(package);
                break;
            case 5007:
                DataCenter.PackageIn_PlayerMateScore(package);
                break;
            case 5009:
                DataCenter.PackageIn_RoleMissAction(package);
                break;
            case 5010:
                DataCenter.PackageIn_PlayerMateMissAction(package);
                break;
            case 5011:
                DataCenter.PackageIn_GameEnd(package);
                break;
            case 9009:
                DataCenter.PackageIn_SystemMessage(package);
                break;
            case 1010:
                DataCenter.PackageIn_ResetPassword(package);
                break;
            case 7070:
                DataCenter.PackageIn_RandomID(package);
                break;
            case 7091:
                DataCenter.PackageIn_WeiXinRegister(package);
                break;
            case 7100:
                DataCenter.PackageIn_WeiXinLoginPush(package);
                break;
            case 7021:
                DataCenter.PackageIn_WeiXinRegisterPush(package);
                break;
            case 7302:
                DataCenter.PackageIn_WeiXinRegisterUserInfo_Response(package);
                break;
            case 7089:
                DataCenter.PackageIn_WeiXinLoginUrl_Response(package);
                break;
            case 7094:
                DataCenter.PackageIn_UserStartGame_Response(package);
                break;
            case 7096:
                DataCenter.PackageIn_ChangeModeOrSong_Response(package);
                break;
            case 6566:
                DataCenter.PackageIn_Channel_Response(package);
                break;
            case 5556:
                DataCenter.PackageIn_Openid_Response(package);
                break;
            case 6888:
                DataCenter.PackageIn_GusterSong(package);
                break;
        }
    }
    #endregion

    #region 发送
    /// <summary>
    /// 发送包处理函数
    /// </summary>
    /// <param name="package"></param>
    public static void PackageOut(Package package)
    {
        if (dic.ContainsKey(package.CommandID))
        {
            dic[package.CommandID] = package;
        }
        else
        {
            dic.Add(package.CommandID, package);
        }

        if (isComplete)
        {
            SendMessage();
        }
    }

    public static void MessageToServerComplete()
    {
        SendMessage();
    }

    private static void SendMessage()
    {
        if (MessageOut != null)
        {
            if (dic.Count > 0)
            {
                isComplete = false;
                foreach (var item in dic)
                {
                    dic.Remove(item.Key);
                    byte[] b = item.Value.buffer.ToBytes();

                    Buffer buffer = new Buffer();
                    buffer.PushInt(b.Length + 4);
                    buffer.PushInt(item.Key);
                    if (b.Length > 0)
                    {
                        buffer.PushBytes(b);
                    }

                    MessageOut(buffer);
                    item.Value.Reset();
                    break;
                }
            }
            else
            {
                isComplete = true;
            }
        }
    }
    #endregion
}
