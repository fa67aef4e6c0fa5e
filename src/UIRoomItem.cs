/*
 * Fills one room row from a RoomInfo: the index, a name built from the creator, the occupied count
 * out of 5 and a playing marker. HideRoom blanks all four labels.
 */
using UnityEngine;
using DataClass;

public class UIRoomItem : MonoBehaviour
{
    public	UILabel m_index;

	public	UILabel	m_name;

	public UILabel	m_count;

	public UILabel	m_isPlaying;

    public  string  m_roomId;
    //数据1
    [SerializeField]
    private Transform m_labs;
    //数据2
    [SerializeField]
    private Transform m_container;

	public void SetData(RoomInfo data){

		m_index.text = data.index.ToString();

		m_name.text = data.createrName + "的房间";

		m_count.text = PlayerNum(data.playerState) + "/5";


		if (data.isPlaying){
			m_isPlaying.text = "playing";
		}else
		{
			m_isPlaying.text = string.Empty;
		}

	}
    
	public void SetDataPush(RoomInfo data){
		
		// The push variant shows the index one higher, so index 0 reads "1".
		m_index.text = (data.index + 1).ToString();
		
		m_name.text = data.createrName + "的房间";
		
		m_count.text = PlayerNum(data.playerState) + "/5";
		
		
		if (data.isPlaying){
			m_isPlaying.text = "playing";
		}else
		{
			m_isPlaying.text = string.Empty;
		}
		
	}

	public void HideRoom()
	{
		m_index.text = string.Empty;
		
		m_name.text = string.Empty;
		
		m_count.text = string.Empty;
		
		m_isPlaying.text = string.Empty;

	}

	/// <summary>
	/// Counts every character that is not '0'; for example, "10100" gives 2, shown as "2/5".
	/// </summary>
	private int PlayerNum(string s){

		int _number = 0;

		char[] c = s.ToCharArray();
		for(int i=0;i<c.Length;i++)
		{
			if(c[i]!='0')
			{
				_number++;
			}
		}

		return _number;
	}
}
