/*
 * Shows the highlighted song's number, artist and name; the list panel hides these labels while it
 * scrolls, and SetData shows them again.
 */
using UnityEngine;

public class UISelectSongItem : MonoBehaviour {

	public UILabel m_num;
	public UILabel m_artist;
	public UILabel m_songName;

	public void SetData(DataClass.SongConfigInfo _data,int _idx)
	{
		m_num.text = _idx.ToString();
		m_artist.text = _data.artist;
		m_songName.text = _data.name;

		ShowLable ();
	}

	public void HideLable()
	{
		m_num.enabled = false;
		m_artist.enabled = false;
		m_songName.enabled = false;
	}

	public void ShowLable()
	{
		m_num.enabled = true;
		m_artist.enabled = true;
		m_songName.enabled = true;
	}
}
