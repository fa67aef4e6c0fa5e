/*
 * Tracks one of two copies of a song grid and moves it by whole grid heights, so the pair can
 * scroll without end. m_pos is 1 on the copy last moved up and 0 on the one last moved down.
 */
using UnityEngine;

public class UIGridContorl : MonoBehaviour {

	[HideInInspector]
	public int m_pos;
	[HideInInspector]
	public int m_childCount;
	[HideInInspector]
	public int m_roomChildCount;

	public UIGrid m_myUiGrid;

	void Awake () {
	
	}

	void OnEnable()
	{
		// Both counts are read on each enable: the song count sets the size of the full hop, and a
		// fixed 7 sets the size of the _Room hop.
		m_childCount = GameVO.songConfigInfo.Count;
		m_roomChildCount = 7;
	}
	// Use this for initialization
	void Start () {
		
	}

	public void HideGameObj(int index)
	{
		// Hide touches only the first grandchild, while Show also reactivates the item itself.
		transform.GetChild(index).GetChild(0).gameObject.SetActive(false);
	}

	public void ShowGameObj(int index)
	{
		transform.GetChild(index).gameObject.SetActive(true);
		transform.GetChild(index).GetChild(0).gameObject.SetActive(true);
	}

	public void ChangeUpToDown(UIGridContorl _other)
	{
		// Jumps down two grid heights; with 10 songs and a cellHeight of 80 that is 1600 units.
		// This copy then gets m_pos 0 and the other copy 1.
		Vector3 _newPos = new Vector3(transform.localPosition.x,transform.localPosition.y-2*m_childCount*m_myUiGrid.cellHeight,transform.localPosition.z);

		transform.localPosition = _newPos;
		m_pos = 0;
		_other.m_pos = 1;
	}

	public void ChangeDownToUp(UIGridContorl _other)
	{
		Vector3 _newPos = new Vector3(transform.localPosition.x,transform.localPosition.y+2*m_childCount*m_myUiGrid.cellHeight,transform.localPosition.z);
		
		transform.localPosition = _newPos;
		m_pos = 1;
		_other.m_pos = 0;
	}

	public void ChangeUpToDown_Room(UIGridContorl _other)
	{
		Vector3 _newPos = new Vector3(transform.localPosition.x,transform.localPosition.y-2*m_roomChildCount*m_myUiGrid.cellHeight,transform.localPosition.z);
		
		transform.localPosition = _newPos;
		m_pos = 0;
		_other.m_pos = 1;
	}
	
	public void ChangeDownToUp_Room(UIGridContorl _other)
	{
		Vector3 _newPos = new Vector3(transform.localPosition.x,transform.localPosition.y+2*m_roomChildCount*m_myUiGrid.cellHeight,transform.localPosition.z);
		
		transform.localPosition = _newPos;
		m_pos = 1;
		_other.m_pos = 0;
	}
}
