using System.Collections.Generic;

/// <summary>
/// 舞谱（歌词）数据，由DataParse从JSON解析
/// </summary>
public class SongData
{
    public int length;//歌曲长度 毫秒
    public int bpm;
    public int keyIconShowTime;//图标出现到判定的时间 毫秒
    public List<KeyIconData> allKeyIcons;
    public List<FigureActionData> allFigureAction;
    public List<ClimaxData> allClimax;
}
