/*
 * Drives a song-select menu. Song rows are built once into a grid, the grid is cloned, and the two
 * copies hop past each other so the list wraps. ChangePosUp and ChangePosDown move the container
 * 80 units per step and swap the active grid at either end, with m_clickLock dropping steps while
 * a move runs. A fixed highlight item mirrors the chosen row. Selecting a song plays it, stores it
 * in GameVO and links the option buttons for up/down navigation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataClass;

public class UISongListPanel : DanceButtonPanel {

	private static UISongListPanel m_instance;

	[SerializeField]
	private UILabel m_selectSongName;
	[SerializeField]
	private DanceButton m_selectBtn;
	[SerializeField]
	private DanceButton m_fourKeyBtn;
	[SerializeField]
	private DanceButton m_fiveKeyBtn;
	[SerializeField]
	private DanceButton m_hardKeyBtn;
	[SerializeField]
	private DanceButton m_bigStageBtn;
	[SerializeField]
	private DanceButton m_smallStageBtn;
	[SerializeField]
	private DanceButton m_startBtn;
	[SerializeField]
	private DanceButton m_randomBtn;

	[SerializeField]
	private Transform m_songItem;
	[SerializeField]
	private UIGrid m_grid;
	[SerializeField]
	private Transform m_container;

	/// <summary>
	/// Set at the start of a step and cleared only when MoveUp or MoveDown ends; while it is set,
	/// further steps and the select button do nothing.
	/// </summary>
	private bool m_clickLock;
	/// <summary>
	/// The 1-based row of the selection in the current grid. Positive values count from the top,
	/// negative values from the bottom (-1 is the last row), and 0 is never kept.
	/// </summary>
	private int m_idx;
	/// <summary>
	/// The grid that holds the selected row. m_noselectGrid is its clone, and ChangSelectGrid swaps
	/// the two.
	/// </summary>
	private UIGridContorl m_currentGrid;
	private UIGridContorl m_noselectGrid;

	[SerializeField]
	private UISelectSongItem m_selectItem;
	/// <summary>
	/// The row under the highlight; its first child is hidden while it is selected and shown again
	/// when the selection leaves it.
	/// </summary>
	private Transform m_currentSelectItem;
	[HideInInspector]
	public SongConfigInfo m_currentSongInfo;

	public static UISongListPanel Instance{
		get{
			return m_instance;
		}
	}

	void Awake () {
		m_instance = this;
	}

	void OnEnable()
	{
		Init ();

		m_selectBtn.onClick += DanceBtnClickHandler;
		m_startBtn.onClick += DanceBtnClickHandler;
		m_randomBtn.onClick += DanceBtnClickHandler;
		m_fiveKeyBtn.onClick += DanceBtnClickHandler;
		m_fourKeyBtn.onClick += DanceBtnClickHandler;
		m_bigStageBtn.onClick += DanceBtnClickHandler;
		m_smallStageBtn.onClick += DanceBtnClickHandler;

		// Dropping every existing handler first leaves this panel as the only BoardKeyDown
		// listener while it is enabled.
		if (Interactive.instance.BoardKeyDown != null) {
			Interactive.instance.BoardKeyDown = null;
		}
		Interactive.instance.BoardKeyDown += BoardKeyDown;
	}

	void OnDisable()
	{
		m_selectBtn.onClick -= DanceBtnClickHandler;
		m_startBtn.onClick -= DanceBtnClickHandler;
		m_randomBtn.onClick -= DanceBtnClickHandler;
		m_fiveKeyBtn.onClick -= DanceBtnClickHandler;
		m_fourKeyBtn.onClick -= DanceBtnClickHandler;
		m_bigStageBtn.onClick -= DanceBtnClickHandler;
		m_smallStageBtn.onClick -= DanceBtnClickHandler;
		Interactive.instance.BoardKeyDown -= BoardKeyDown;
	}

	/// <summary>
	/// The items and the grid copy are made on the first enable only; a re-enable keeps the list
	/// and its selection.
	/// </summary>
	void Init()
	{
		currentButton = m_selectBtn;

		if (m_currentGrid != null) {
			return;
		}
		CreateSongItems (7);
		m_currentGrid.m_pos = 0;
		m_noselectGrid.m_pos = 1;

		m_currentSelectItem = m_currentGrid.transform.GetChild (0);
		m_selectItem.SetData (GameVO.songConfigInfo [0], 1);
		m_currentSelectItem.GetChild (0).gameObject.SetActive (false);
		m_currentSongInfo = GameVO.songConfigInfo [0];

		m_idx = 1;
	}

	void SetSelectSongName(string _songName)
	{
		m_selectSongName.text = _songName;
	}

	void CreateSongItems(int _showNum)
	{
		// The number of rows from each end that trigger a grid hop: 7 / 2 = 3.
		int _num = _showNum / 2;

		for (int i = 0; i < GameVO.songConfigInfo.Count; i++) {
			Transform _item = Instantiate(m_songItem) as Transform;
			_item.SetParent(m_grid.transform);
			_item.localPosition = Vector3.zero;
			_item.localScale = Vector3.one;
			_item.GetComponent<UISongItem>().SetData(GameVO.songConfigInfo[i],i+1);

			// With 10 songs, index 3 gets "changeDown" and index 6 gets "changeUp". With 7 songs
			// both tags land on index 3, and "changeUp" wins because it is set last.
			if(i == _num){
				_item.gameObject.tag = "changeDown";
			}

			if(i == GameVO.songConfigInfo.Count - _num - 1){
				_item.gameObject.tag = "changeUp";
			}
		}

		// The clone copies every row just built, so it must come after the loop. It is placed at
		// cellHeight × song count up, for example 10 × 80 = 800.
		GameObject _gridGo = Instantiate(m_grid.gameObject) as GameObject;
		_gridGo.transform.SetParent (m_grid.transform.parent);
		_gridGo.transform.localScale = Vector3.one;
		_gridGo.transform.localPosition = Vector3.up * m_grid.cellHeight * GameVO.songConfigInfo.Count;

		m_currentGrid = m_grid.GetComponent<UIGridContorl>();
		m_noselectGrid = _gridGo.GetComponent<UIGridContorl>();
	}

	protected override void BoardKeyDown (Interactive.KeyType keyType)
	{
		base.BoardKeyDown (keyType);
	}

	protected override void DanceBtnClickHandler (GameObject button)
	{
		// Select copies the highlighted name, rebuilds the option buttons for the song, plays it
		// by id and stores it in GameVO; it is ignored mid-scroll.
		if (button == m_selectBtn.gameObject) {
			if(!m_clickLock){
				Debug.Log("m_selectBtn");

				SetSelectSongName(m_selectItem.m_songName.text);
				SetExtenPanelBtn (m_currentSongInfo);

				MusicPlayer.instance.Play (m_currentSongInfo.id);

				GameVO.m_currentSongInfo = m_currentSongInfo;

			}
		}else if(button == m_fourKeyBtn.gameObject){
			Debug.Log("m_fourKeyBtn");
		}else if(button == m_fiveKeyBtn.gameObject){
			Debug.Log("m_fiveKeyBtn");
		}else if(button == m_hardKeyBtn.gameObject){
			Debug.Log("m_hardKeyBtn");
		}else if(button == m_bigStageBtn.gameObject){
			Debug.Log("m_bigStageBtn");
		}else if(button == m_smallStageBtn.gameObject){
			Debug.Log("m_smallStageBtn");
		}else if(button == m_startBtn.gameObject){
			Debug.Log("m_startBtn");

			DataCenter.Send_CreateGame();
		}
	}

	/// <summary>
	/// Moves the container up by _distance over _time at constant speed (80 / 0.2 = 400 units/s).
	/// It then snaps to exactly origin + _distance, which removes any overshoot from frame steps,
	/// and frees the lock.
	/// </summary>
	IEnumerator MoveUp(float _time,float _distance)
	{
		Vector3 _originPos = m_container.localPosition;
		float _speed = _distance / _time;
		float _passedTime = 0;

		while (true) {
			if(_passedTime < _time)
			{
				_passedTime += Time.deltaTime;
				m_container.transform.localPosition += Vector3.up * _speed * Time.deltaTime;
			}
			else
			{
				m_container.localPosition = new Vector3(_originPos.x,_originPos.y + _distance,_originPos.z);
				m_clickLock = false;
				break;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Mirror of MoveUp, moving down.
	/// </summary>
	IEnumerator MoveDown(float _time,float _distance)
	{
		Vector3 _originPos = m_container.localPosition;
		float _speed = _distance / _time;
		float _passedTime = 0;
		while (true) {
			if(_passedTime < _time)
			{
				_passedTime += Time.deltaTime;
				m_container.transform.localPosition += Vector3.down * _speed * Time.deltaTime;
			}
			else
			{
				m_container.localPosition = new Vector3(_originPos.x,_originPos.y - _distance,_originPos.z);
				m_clickLock = false;
				break;
			}
			
			yield return null;
		}
	}


	public IEnumerator ChangePosUp()
	{
		// A step requested during a move is dropped, not queued.
		if (!m_clickLock) {
			m_clickLock = true;

			m_idx ++;

			// Past the last row, or up from -1 (the last row counted from the bottom), the
			// selection continues at row 1 of the other grid.
			if ( m_idx > m_currentGrid.m_childCount || m_idx == 0) {

				ChangSelectGrid ();
				m_idx = 1;
			}

			// If the current grid has m_pos 0 and the new row is tagged "changeUp", the other grid
			// hops down by 2 × m_roomChildCount cell heights, and the current grid gets m_pos 1.
			if(m_currentGrid.m_pos == 0 && m_idx > 0 && m_currentGrid.transform.GetChild(m_idx - 1).CompareTag("changeUp"))
			{
				m_noselectGrid.ChangeUpToDown_Room(m_currentGrid);
			}

			m_selectItem.HideLable();
			m_currentSelectItem.GetChild (0).gameObject.SetActive (true);
			// Because it waits on the move, the new row is picked only after the move finishes.
			yield return StartCoroutine (MoveUp (0.2f, 80f));
				
			if (m_idx > 0) {
				m_currentSelectItem = m_currentGrid.transform.GetChild (m_idx - 1);
				m_currentSelectItem.transform.GetChild(0).gameObject.SetActive(false);
				m_selectItem.SetData(GameVO.songConfigInfo[m_idx-1],m_idx);
				m_currentSongInfo = GameVO.songConfigInfo[m_idx-1];
			} 
			else
			{
				if(m_idx == 0)
				{
					m_idx = 1;
				}

				// A negative index counts from the end: with 10 songs, -2 gives child 8, shown as
				// number 9.
				m_currentSelectItem = m_currentGrid.transform.GetChild (GameVO.songConfigInfo.Count + m_idx);
				m_currentSelectItem.transform.GetChild(0).gameObject.SetActive(false);
				m_selectItem.SetData(GameVO.songConfigInfo[GameVO.songConfigInfo.Count + m_idx],GameVO.songConfigInfo.Count+m_idx+1);
				m_currentSongInfo = GameVO.songConfigInfo[GameVO.songConfigInfo.Count + m_idx];
			}

		}
	}

	public IEnumerator ChangePosDown()
	{
		if (!m_clickLock) {
			m_clickLock = true;

			m_idx --;

			// Down from row 1, or past the first row counted from the bottom, the selection
			// continues at the last row (-1) of the other grid.
			if ( m_idx < - m_currentGrid.m_childCount || m_idx == 0) {

				ChangSelectGrid ();
				m_idx = -1;
			}

			// A "changeDown" row on a grid with m_pos 1 makes the other grid hop up by 2 ×
			// song-count cell heights and gives the current grid m_pos 0. Counted from the bottom,
			// the row is found at childCount + m_idx.
			if(m_idx < 0)
			{
				if (m_currentGrid.m_pos == 1 && m_currentGrid.transform.GetChild(m_currentGrid.transform.childCount + m_idx).CompareTag("changeDown")) {
					m_noselectGrid.ChangeDownToUp (m_currentGrid);
				}
			}
			else
			{
				if (m_currentGrid.m_pos == 1 && m_currentGrid.transform.GetChild(m_idx - 1).CompareTag("changeDown")) {
					m_noselectGrid.ChangeDownToUp (m_currentGrid);
				}
			}

			m_selectItem.HideLable();
			m_currentSelectItem.GetChild (0).gameObject.SetActive (true);
			yield return StartCoroutine (MoveDown (0.2f, 80f));
				
			if (m_idx < 0) {
				m_currentSelectItem = m_currentGrid.transform.GetChild (m_currentGrid.m_childCount + m_idx);
				m_currentSelectItem.transform.GetChild(0).gameObject.SetActive(false);
				m_selectItem.SetData(GameVO.songConfigInfo[m_currentGrid.m_childCount + m_idx],m_currentGrid.m_childCount + m_idx + 1);
				m_currentSongInfo = GameVO.songConfigInfo[m_currentGrid.m_childCount + m_idx];
			} 
			else
			{
				if(m_idx == 0)
				{
					m_idx = -1;
				}
				
				m_currentSelectItem = m_currentGrid.transform.GetChild (m_idx-1);
				m_currentSelectItem.transform.GetChild(0).gameObject.SetActive(false);
				m_selectItem.SetData(GameVO.songConfigInfo[m_idx-1],m_idx);
				m_currentSongInfo = GameVO.songConfigInfo[m_idx-1];
			}

		}
	}

	/// <summary>
	/// Swaps only the references; neither grid moves.
	/// </summary>
	public void ChangSelectGrid()
	{
		UIGridContorl _tempGrid = m_currentGrid;
		m_currentGrid = m_noselectGrid;
		m_noselectGrid = _tempGrid;
	}

	/// <summary>
	/// Builds the vertical chain random → four-key → five-key → hard → big stage, showing and
	/// linking only the options the song has.
	/// </summary>
	void SetExtenPanelBtn(SongConfigInfo _data )
	{
		// All three optional buttons start hidden, and random leads down to the big stage, so a
		// previous song's buttons and links do not linger.
		HideExtenPanelBtns ();
		m_randomBtn.myDownButton = m_bigStageBtn;

		if (_data.key4) {
			m_fourKeyBtn.gameObject.SetActive(true);
			m_randomBtn.myDownButton = m_fourKeyBtn;
		}

		if(_data.key5){
			m_fiveKeyBtn.gameObject.SetActive(true);

			if(_data.key4){
				m_fiveKeyBtn.myUpButton = m_fourKeyBtn;
			}else{
				m_fiveKeyBtn.myUpButton = m_randomBtn;
				m_randomBtn.myDownButton = m_fiveKeyBtn;
			}

			if(_data.difficult){
				m_fiveKeyBtn.myDownButton = m_hardKeyBtn;
			}else{
				m_fiveKeyBtn.myDownButton = m_bigStageBtn;
			}
		}

		if(_data.difficult){
			m_hardKeyBtn.gameObject.SetActive(true);

			if(_data.key5){
				m_hardKeyBtn.myUpButton = m_fiveKeyBtn;
			}else if(_data.key4){
				m_hardKeyBtn.myUpButton = m_fourKeyBtn;
			}else{
				m_hardKeyBtn.myUpButton = m_randomBtn;
				m_randomBtn.myDownButton = m_hardKeyBtn;
			}

			m_hardKeyBtn.myDownButton = m_bigStageBtn;
		}

		// Big stage links up to the nearest shown option; with only key5, for example, the chain
		// is random ↔ five-key ↔ big stage.
		if (_data.difficult) {
			m_bigStageBtn.myUpButton = m_hardKeyBtn;
		} else if (_data.key5) {
			m_bigStageBtn.myUpButton = m_fiveKeyBtn;
		} else if (_data.key4) {
			m_bigStageBtn.myUpButton = m_fourKeyBtn;
		} else {
			m_bigStageBtn.myUpButton = m_randomBtn;
		}
	}

	void HideExtenPanelBtns()
	{
		m_fourKeyBtn.gameObject.SetActive (false);
		m_fiveKeyBtn.gameObject.SetActive (false);
		m_hardKeyBtn.gameObject.SetActive (false);
	}
}
