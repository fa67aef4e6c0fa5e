/// <summary>
/// 舞谱中的一个图标：出现时间（毫秒）和按键类型
/// </summary>
public class KeyIconData
{
    //判定结果
    public enum ResultType
    {
        Nice,
        Cool,
        Great,
        Perfect,
        Miss
    }

    //图标类型，数值与舞谱中的type一致
    public enum BasicType
    {
        Up,
        Down,
        Left,
        Right,
        UpDown,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight,
        LeftRight,
        UpperLeft,
        UpperRight,
        LowerLeft,
        LowerRight,
        UpperLeftUpperRight,
        UpperLeftLowerLeft,
        UpperLeftLowerRight,
        UpperLeftMiddle,
        UpperRightLowerLeft,
        UpperRightLowerRight,
        UpperRightMiddle,
        LowerLeftLowerRight,
        LowerLeftMiddle,
        LowerRightMiddle,
        LeftMiddle,
        RightMiddle,
        UpperLeftRight,
        UpperRightLeft,
        LowerLeftRight,
        LowerRightLeft,
        Middle
    }

    public BasicType type;
    public int beginTime;//毫秒
}
