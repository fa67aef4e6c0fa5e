/// <summary>
/// 人物舞蹈动作，type为动画机的danceType
/// </summary>
public class FigureActionData
{
    public int type;
}
