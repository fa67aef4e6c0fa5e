/// <summary>
/// 游客试玩：填充试玩时读取的玩家数据
/// </summary>
public class TryDebug
{
    public static void DebugDataInit()
    {
        GameVO.playerInfo = new DataClass.UserInfo();
        GameVO.playerInfo.id = string.Empty;
        GameVO.playerInfo.nickName = "游客";
        GameVO.playerInfo.gender = 1;//试玩只显示女性角色
        GameVO.playerInfo.level = 1;
        GameVO.playerMates.Clear();
    }
}
