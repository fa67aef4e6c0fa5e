/*
 * Static helpers: Parse maps JSON text to SongData with LitJson, and SecondToTxt formats whole
 * seconds as minutes:seconds, e.g. 125 gives 2 and 5, printed "2:05"; minutes are not wrapped into
 * hours.
 */
using UnityEngine;
using System.Text;

public class DataParse {

    public static SongData Parse(string s) {
        return LitJson.JsonMapper.ToObject<SongData>(s);
    }
    /// <summary>
    /// 秒数转计时字符
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string SecondToTxt(int time) {
        StringBuilder _builder = new StringBuilder();
        int _minute = time / 60;
        int _second = time % 60;
        _builder.Append(_minute);
        _builder.Append(":");
        if (_second < 10) {
            _builder.Append("0");
        }
        _builder.Append(_second);
        return _builder.ToString();
    }
}
