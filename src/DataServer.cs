/*
 * Routes packages in both directions between the network layer and DataCenter. Incoming packages
 * are dispatched by command ID to the matching DataCenter.PackageIn_ method. Outgoing packages
 * wait in a map with one slot per command ID and go out one at a time, as length-and-ID framed
 * buffers, through the MessageOut event. After each frame, MessageToServerComplete must be called
 * to release the next one. Once the map is empty the sender goes idle, and the next PackageOut
 * sends at once.
 */
using System;
using System.Collections.Generic;

public class DataServer
{
    /// <summary>
    /// Pending outgoing packages, at most one per command ID. A second PackageOut for an ID not yet
    /// sent overwrites the first, so only the newest survives.
    /// </summary>
    private static Dictionary<int, Package> dic = new Dictionary<int, Package>();
    /// <summary>
    /// True while no frame is in flight. SendMessage clears it when it emits a frame and sets it
    /// again only when it finds the map empty.
    /// </summary>
    private static bool isComplete = true;

    /// <summary>
    /// Receives each framed buffer. With no subscriber SendMessage does nothing at all: packages
    /// stay queued and isComplete keeps its value.
    /// </summary>
    public static event Action<Buffer> MessageOut;

    #region 接收
    /// <summary>
    /// 接收包处理函数
    /// </summary>
    /// <param name="package"></param>
    public static void PackageIn(Package package)
    {
        // There is no default case, so a command ID not listed here is dropped without any call or
        // error.
        switch (package.CommandID)
        {
            case SC_Command.HeartTick_Response:
                DataCenter.PackageIn_HeartTick(package);
                break;
            case SC_Command.Platform_Response:
                DataCenter.PackageIn_Platform(package);
                break;
            case SC_Command.KickOut_Recieve:
                DataCenter.PackageIn_KickOut(package);
                break;
            case SC_Command.Logout_Response:
                DataCenter.PackageIn_Logout(package);
                break;
            case SC_Command.Token_Response:
                DataCenter.PackageIn_Token(package);
                break;
            case SC_Command.CreateBox_Recieve:
                DataCenter.PackageIn_CreateBoxRecieve(package);
                break;
            case SC_Command.Login_Response:
                DataCenter.PackageIn_Login(package);
                break;
            case SC_Command.SNCode_Response:
                DataCenter.PackageIn_SNCode(package);
                break;
            case SC_Command.CodeCheck:
                DataCenter.PackageIn_CodeCheck(package);
                break;
            case SC_Command.RegistAccount_Response:
                DataCenter.PackageIn_RegistAccount(package);
                break;
            case SC_Command.Config_Response:
                DataCenter.PackageIn_Config(package);
                break;
            case SC_Command.SongConfig_Response:
                DataCenter.PackageIn_SongConfig(package);
                break;
            case SC_Command.ItemConfig_Response:
                DataCenter.PackageIn_ItemConfig(package);
                break;
            case SC_Command.RoomList_Response:
                DataCenter.PackageIn_RoomList(package);
                break;
            case SC_Command.RoomList_AllRoomItem_Recieve:
                DataCenter.PackageIn_RoomList_ItemRecieve(package);
                break;
            case SC_Command.RoomList_TotalPage_Recieve:
                DataCenter.PackageIn_RoomList_TotalPageRecieve(package);
                break;
            case SC_Command.CreateRoom_Response:
                DataCenter.PackageIn_CreateRoom(package);
                break;
            case SC_Command.JoinRoom_Response:
                DataCenter.PackageIn_JoinRoom(package);
                break;
            case SC_Command.PlayerInRoom_Recieve:
                DataCenter.PackageIn_PlayerInRoom(package);
                break;
            case SC_Command.LeaveRoom_Response:
                DataCenter.PackageIn_LeaveRoom(package);
                break;
            case SC_Command.PlayerOutRoom_Recieve:
                DataCenter.PackageIn_PlayerOutRoom(package);
                break;
            case SC_Command.SongComplete_Response:
                DataCenter.PackageIn_SongComplete(package);
                break;
            case SC_Command.PlayerMateSongLoaded_Recieve:
                DataCenter.PackageIn_PlayerMateSongLoaded(package);
                break;
            case SC_Command.ChangeSong_Response:
                DataCenter.PackageIn_ChangeSong(package);
                break;
            case SC_Command.RandomSong_Response:
                DataCenter.PackageIn_RandomSong(package);
                break;
            case SC_Command.RoomDetailChanged_Recieve:
                DataCenter.PackageIn_RoomDetailChanged(package);
                break;
            case SC_Command.ChangeStage_Response:
                DataCenter.PackageIn_ChangeStage(package);
                break;
            case SC_Command.GetReady_Response:
                DataCenter.PackageIn_GetReady(package);
                break;
            case SC_Command.BagInfo_Response:
                DataCenter.PackageIn_BagInfo(package);
                break;
            case SC_Command.MarketInfo_Response:
                DataCenter.PackageIn_MarketInfo(package);
                break;
            case SC_Command.CollectSong_Response:
                DataCenter.PackageIn_CollectSong(package);
                break;
            case SC_Command.PlayerInfo_Recieve:
                DataCenter.PackageIn_PlayerInfoChanged(package);
                break;
            case SC_Command.PlayerMatesInfo_Recieve:
                DataCenter.PackageIn_PlayerMatesInfoChanged(package);
                break;
            case SC_Command.CreateGame_Response:
                DataCenter.PackageIn_CreateGame(package);
                break;
            case SC_Command.EnterStage_Recieve:
                DataCenter.PackageIn_EnterStage(package);
                break;
            case SC_Command.GameBegin_Recieve:
                DataCenter.PackageIn_GameBegin(package);
                break;
            case SC_Command.SendScore_Response:
                DataCenter.PackageIn_SendScore(package);
                break;
            case SC_Command.PlayerMateScore_Recieve:
                DataCenter.PackageIn_PlayerMateScore(package);
                break;
            case SC_Command.RoleMissAction_Response:
                DataCenter.PackageIn_RoleMissAction(package);
                break;
            case SC_Command.PlayerMateMissAction_Recieve:
                DataCenter.PackageIn_PlayerMateMissAction(package);
                break;
            case SC_Command.GameEnd_Recieve:
                DataCenter.PackageIn_GameEnd(package);
                break;
            case SC_Command.SystemMessage_Recieve:
                DataCenter.PackageIn_SystemMessage(package);
                break;
            case SC_Command.ResetPassword:
                DataCenter.PackageIn_ResetPassword(package);
                break;
            case SC_Command.RandomID_Response:
                DataCenter.PackageIn_RandomID(package);
                break;
            case SC_Command.WeiXinRegisterUrl_Response:
                DataCenter.PackageIn_WeiXinRegister(package);
                break;
            case SC_Command.WeiXinLogin_Push:
                DataCenter.PackageIn_WeiXinLoginPush(package);
                break;
            case SC_Command.WeiXinRegisterUrl_Push:
                DataCenter.PackageIn_WeiXinRegisterPush(package);
                break;
            case SC_Command.WeiXinRegisterUserInfo_Response:
                DataCenter.PackageIn_WeiXinRegisterUserInfo_Response(package);
                break;
            case SC_Command.WeiXinLoginUrl_Response:
                DataCenter.PackageIn_WeiXinLoginUrl_Response(package);
                break;
            case SC_Command.UserStartGame_Response:
                DataCenter.PackageIn_UserStartGame_Response(package);
                break;
            case SC_Command.ChangeModeOrSong_Response:
                DataCenter.PackageIn_ChangeModeOrSong_Response(package);
                break;
            case SC_Command.GetBuyChannel_Response:
                DataCenter.PackageIn_Channel_Response(package);
                break;
            case SC_Command.OpenId_Response:
                DataCenter.PackageIn_Openid_Response(package);
                break;
            case SC_Command.GusterGetSong_Response:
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
        // Sending command A twice before A goes out leaves only the second package in the map. The
        // first is never framed.
        if (dic.ContainsKey(package.CommandID))
        {
            dic[package.CommandID] = package;
        }
        else
        {
            dic.Add(package.CommandID, package);
        }

        // While a frame is in flight the package only waits in the map until
        // MessageToServerComplete picks it up.
        if (isComplete)
        {
            SendMessage();
        }
    }

    /// <summary>
    /// Each call emits one more queued package, or marks the sender idle if none remain. If it is
    /// never called after a send, isComplete stays false and every later PackageOut only queues.
    /// </summary>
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
                // The loop breaks after its first item, so each call sends exactly one package:
                // the first one the dictionary enumeration yields.
                foreach (var item in dic)
                {
                    // The entry is removed before framing, and the loop breaks right after. The
                    // enumerator is therefore never advanced over the changed dictionary.
                    dic.Remove(item.Key);
                    byte[] b = item.Value.buffer.ToBytes();

                    Buffer buffer = new Buffer();
                    // The first int is the body length plus four, counting the command ID int that
                    // follows. A 10-byte body is announced as 14 and an empty body as 4.
                    buffer.PushInt(b.Length + 4);
                    buffer.PushInt(item.Key);
                    // An empty body is not pushed, so that frame holds only the length and the
                    // command ID.
                    if (b.Length > 0)
                    {
                        buffer.PushBytes(b);
                    }

                    MessageOut(buffer);
                    // Reset runs only after the body bytes have been taken out with ToBytes and
                    // pushed into the frame.
                    item.Value.Reset();
                    break;
                }
            }
            else
            {
                // Reached only on a call that finds nothing to send, such as the
                // MessageToServerComplete after the last frame. Only then can PackageOut send
                // immediately again.
                isComplete = true;
            }
        }
    }
    #endregion
}
