using UnityEngine;

/// <summary>
/// 歌曲加载信息
/// </summary>
public class LoadSongInfo
{
    /// <summary>
    /// Holds the request that fetches the song named by songId.
    /// </summary>
    public WWW _www;
    public string songId;
}
