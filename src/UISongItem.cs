/*
 * Fills one song row's labels and its new/hot badges, and hides or shows all its direct children
 * together.
 */
using UnityEngine;

public class UISongItem : MonoBehaviour {

	[SerializeField]
	private UILabel m_songName;
	[SerializeField]
	private UILabel m_num;
	[SerializeField]
	private UILabel m_artist;
	[SerializeField]
	private UISprite m_new;
	[SerializeField]
	private UISprite m_hot;

	public void SetData(DataClass.SongConfigInfo _data,int _idx)
	{
		m_songName.text = _data.name;
		m_num.text = _idx.ToString();
		m_artist.text = _data.artist;

		// A false flag leaves the badge as it was; only a true flag enables it.
		if (_data.newSong) {
			m_new.enabled = true;
		}

		if (_data.hotSong) {
			m_hot.enabled = true;
		}
	}

	public void HideItemChild()
	{
		// Acts on direct children only; deeper objects follow their parent's active state.
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public void ShowItemChild()
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild(i).gameObject.SetActive(true);
		}
	}
}
