/*
 * Fills a selectable room entry's index, name and occupied count from a RoomInfo and clears them
 * in ResetData; the m_labs object is shown or hidden separately.
 */
using UnityEngine;
using DataClass;

public class UISelectItemRoom : MonoBehaviour
{
	//房间编号
	[SerializeField]
	private UILabel m_index;
	//数据1
	[SerializeField]
	private UILabel m_roomName;
	//数据2
	[SerializeField]
	private UILabel m_count;
	
	[SerializeField]
	private Transform m_labs;
	
	public void SetData(RoomInfo _data){
		
		m_index.text = _data.index.ToString();
		
		m_roomName.text = _data.createrName + "的房间";

		
		m_count.text = GetNum(_data.playerState) + "/5";


	
	}
	/// <summary>
	/// 清空房间信息
	/// </summary>
	public void ResetData(){
		
		m_index.text = string.Empty;
		
		m_roomName.text = string.Empty;
		
		
		m_count.text = string.Empty;
		
		
		
	}


	/// <summary>
	/// Counts characters that are not '0', e.g. "0110" gives 2, shown as "2/5".
	/// </summary>
	private int GetNum(string s){
		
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

	
	
	/// <summary>
	/// ResetData leaves m_labs untouched, so its visibility changes only here and in ShowLabs.
	/// </summary>
	public void HideLabs() {
		
		this.m_labs.gameObject.SetActive(false);
	}
	
	
	public void ShowLabs() {
		
		this.m_labs.gameObject.SetActive(true);
		
	}
	
}
