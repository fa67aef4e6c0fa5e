/*
 * Displays one row of the song list. SetData copies a SongConfigInfo's name, artist, formatted
 * duration and difficulty range into the labels and remembers the id and favourite flag, and
 * isCollected keeps the heart sprite in step when the favourite flag changes later.
 */
using UnityEngine;

/// <summary>
/// 歌曲
/// </summary>
public class SongItem : MonoBehaviour
{
    private const string HeartOnSpriteName = "MuiscStoreMyFavorite_On";
    private const string HeartOffSpriteName = "MuiscStoreMyFavorite_Off";

    #region 暴露接口
    public UILabel myNameTxt;
    public UILabel myArtistTxt;
    public UILabel myTimeTxt;
    public UILabel myDifficultyTxt;
    public UISprite myHeartSP;
    #endregion

    #region 字段
    private string _id;
    private bool _isCollected;
    private bool _isRecommond;
    #endregion

    #region 对外函数
    /// <summary>
    /// 设置数据
    /// </summary>
    public void SetData(DataClass.SongConfigInfo data)
    {
        _id = data.id;
        _isCollected = data.isCollect;

        myNameTxt.text = data.name;
        myArtistTxt.text = data.artist;
        myTimeTxt.text = DataParse.SecondToTxt(data.time);
        // Shows the range from 1 to the song's top level, e.g. maxDifficulty 5 gives "(1-5)".
        myDifficultyTxt.text = "(1-" + data.maxDifficulty + ")";

        myHeartSP.spriteName = data.isCollect ? HeartOnSpriteName : HeartOffSpriteName;
    }
    #endregion

    #region 属性
    /// <summary>
    /// 歌曲id
    /// </summary>
    public string id
    {
        get
        {
            return _id;
        }
    }

    /// <summary>
    /// 是否為收藏歌曲
    /// </summary>
    public bool isCollected
    {
        get
        {
            return _isCollected;
        }
        set
        {
            // Setting the flag also swaps the heart sprite, so the row updates without another
            // SetData call.
            _isCollected = value;
            myHeartSP.spriteName = _isCollected ? HeartOnSpriteName : HeartOffSpriteName;
        }
    }

    /// <summary>
    /// 是否為推荐歌曲
    /// </summary>
    public bool isRecommond
    {
        get
        {
            return _isRecommond;
        }
    }
    #endregion
}
