/// <summary>
/// 高潮镜头：开始时间和持续时间（毫秒），type为1时播放特殊特效
/// </summary>
public class ClimaxData
{
    public int type;
    public int beginTime;
    public int duration;
}
