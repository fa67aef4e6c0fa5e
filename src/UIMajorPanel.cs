/*
 * Runs the home panel for creating a room. Enabling it resets GameVO's room-creation flags, wires
 * the create, cancel and confirm buttons, listens for the create-room reply and takes all board
 * key input for itself. Create opens the naming subpanel; confirm sends one create request, or in
 * debug mode goes straight to the waiting room. The reply handler either allows another request or
 * stores the room and changes scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DataClass;


//首页  Major = 主要的意思
public class UIMajorPanel : DanceButtonPanel {
	
	//单例
    private static UIMajorPanel m_instance;
    public static UIMajorPanel Instance {
        get { return UIMajorPanel.m_instance; }
    }
	
	//创建按钮
	[SerializeField] private DanceButton m_createBtn;
	//进入搜索按钮
	[SerializeField] private DanceButton m_selectRoomItemBtn;
	
	//取消按钮
	[SerializeField] private DanceButton m_cancelBtn;
	//创建房间按钮
	[SerializeField] private DanceButton m_createRoomBtn;
	
	//创建房间界面
	[SerializeField] private GameObject m_createRoomPanel;

	[SerializeField] private UIGrid m_grid;
	
	//房间预制
	[SerializeField] private Transform m_roomPfab;

	[SerializeField] private UILabel m_roomName;
	

	//单例
	private void Awake () {
        m_instance = this;
	}
	
	// Use this for initialization
	private void Start() {
		
	}
	

    private void OnEnable() {
		//初始化
		Init();
		//按钮事件
		m_createBtn.onClick += DanceBtnClickHandler;
		m_cancelBtn.onClick += DanceBtnClickHandler;
		m_createRoomBtn.onClick += DanceBtnClickHandler;
		//创建房间事件
		DataCenter.SC_CreateRoom += CreateRoomHandler;

		// Every existing BoardKeyDown handler is dropped so only this panel gets keys; OnDisable
		// does not remove this one, so it stays until other code clears or removes it.
		if(Interactive.instance.BoardKeyDown!=null)
		{
			Interactive.instance.BoardKeyDown = null;
		}
		Interactive.instance.BoardKeyDown += BoardKeyDown;
    }
    private void OnDisable() {
		//按钮事件
		m_createBtn.onClick -= DanceBtnClickHandler;
		m_cancelBtn.onClick -= DanceBtnClickHandler;
		m_createRoomBtn.onClick -= DanceBtnClickHandler;
		//创建房间事件
		DataCenter.SC_CreateRoom -= CreateRoomHandler;
    }

   private void Init()
   {
		// Init resets the song index to 1 and all create flags, focuses the create button and
		// hides the naming subpanel.
		GameVO.m_songIndex=1;
		GameVO.m_creatRoom = false;
		GameVO.m_createRoomClick = false;
		GameVO.m_createRoomBtnIsClicked = false; //确认创建房间按钮是否已经点击，判断动画是否结束， false为没点击，true为点击
        currentButton = m_createBtn;
		m_createRoomPanel.gameObject.SetActive(false);
   }

	protected override void BoardKeyDown( Interactive.KeyType keyType )
	{
		base.BoardKeyDown( keyType );
	}

	protected override void DanceBtnClickHandler(GameObject button)
	{
		//创建房间
		if(button==m_createBtn.gameObject)
		{
			// SetRoomName moves focus to the confirm button; the name is the player's nickname, or
			// a fixed name in debug mode.
			GameVO.m_createRoomClick = true;
			StartCoroutine(CreatRoomBtnDown(0.1f,m_createBtn));
			m_createRoomPanel.SetActive(true);
			if(!GameVO.isDebug)
				SetRoomName(GameVO.playerInfo.nickName );
			else
				SetRoomName("游客");
		}
		else if(button==m_cancelBtn.gameObject)
		{
			Debug.Log("m_cancelBtn");
			StartCoroutine(OnClickPanelBtn(0.1f,m_cancelBtn));
			m_createRoomPanel.gameObject.SetActive(false);
			currentButton = m_createBtn;
			GameVO.m_createRoomClick = false;
		}else if(button==m_createRoomBtn.gameObject)
		{
			StartCoroutine(OnClickPanelBtn(0.1f,m_createRoomBtn));
			if(!GameVO.isDebug)
			{
				// Guards against sending the create request twice while waiting for the server
				// reply; CreateRoomHandler clears the flag only when the server refuses.
				if(!GameVO.m_createRoomBtnIsClicked)
				{
					GameVO.m_createRoomBtnIsClicked = true;
					// The reply arrives in CreateRoomHandler, and only while this panel is
					// enabled.
					DataCenter.Send_CreateRoom(1,string.Empty);
					GameVO.m_creatRoom = true;
				}
			}else{
				SceneController.Change(SceneController.Type.waittingRoom);
			}
		}
	}

	/// <summary>
	/// Shows the button's select icon for _time seconds, then hides it; OnClickPanelBtn does the
	/// same.
	/// </summary>
	private IEnumerator CreatRoomBtnDown(float _time,DanceButton _clickedBtn)
	{
		_clickedBtn.ShowSelectIcon();
		yield return new WaitForSeconds(_time);
		_clickedBtn.HideSelectIcon();
	}

	/// <summary>
	/// Builds the larger of _num and _showNum room rows under the grid, tags two of them, then
	/// clones the whole grid. Row _halfShowNum gets "changeDownRoom" and row count minus
	/// _halfShowNum minus 1 gets "changeUpRoom"; the second tag wins when the two coincide.
	/// Example: _num 8 and _showNum 5 give 8 rows, half 2, tags on rows 2 and 5. _num 3 and
	/// _showNum 5 give 5 rows with both indices at 2, so row 2 ends as "changeUpRoom".
	/// </summary>
	private void CreateRoomItem(int _num,int _showNum)
	{
		int _halfShowNum = _showNum / 2;

		if(_num<_showNum)
		{
			for(int i=0;i<_showNum;i++)
			{
				Transform _tmptf = Instantiate(this.m_roomPfab) as Transform;
				_tmptf.SetParent(this.m_grid.transform);
				_tmptf.localPosition = Vector3.zero;
				_tmptf.localScale = Vector3.one;
				
				if(i==_halfShowNum)
					_tmptf.gameObject.tag = "changeDownRoom";

				if(i==_showNum-_halfShowNum-1)
					_tmptf.gameObject.tag = "changeUpRoom";
			}
		}else{
			for(int i=0;i<_num;i++)
			{
				Transform _tmptf = Instantiate(this.m_roomPfab) as Transform;
				_tmptf.SetParent(this.m_grid.transform);
				_tmptf.localPosition = Vector3.zero;
				_tmptf.localScale = Vector3.one;
				
				if(i==_halfShowNum)
					_tmptf.gameObject.tag = "changeDownRoom";
				
				if(i==_num-_halfShowNum-1)
					_tmptf.gameObject.tag = "changeUpRoom";
			}
		}
		
		//copy grid child
		Transform _gridTmp = Instantiate(this.m_grid.transform) as Transform;
		_gridTmp.SetParent(this.m_grid.transform.parent);
		// The copy sits above the original by childCount times cellHeight, counting any children
		// the grid already had; for example, 8 rows at cellHeight 100 offset it by 800.
		_gridTmp.localPosition = new Vector3(this.m_grid.transform.localPosition.x,this.m_grid.transform.localPosition.y+this.m_grid.transform.childCount*this.m_grid.cellHeight,this.m_grid.transform.localPosition.z);
		_gridTmp.localScale = Vector3.one;
	}

	private IEnumerator OnClickPanelBtn(float _time,DanceButton button)
	{
		button.ShowSelectIcon();
		yield return new WaitForSeconds(_time);
		button.HideSelectIcon();
	}

	/// <summary>
	/// Claims board input the same way OnEnable does and refocuses the create button, without
	/// running Init.
	/// </summary>
	public void SetCreateBtn()
	{
		if(Interactive.instance.BoardKeyDown!=null)
		{
			Interactive.instance.BoardKeyDown = null;
		}
		Interactive.instance.BoardKeyDown += BoardKeyDown;
		currentButton = m_createBtn;
	}

	private void SetRoomName(string _name)
	{
		currentButton = m_createRoomBtn;
		this.m_roomName.text ="名称:" + _name+ "的房间";
	}

	private void CreateRoomHandler(CreateRoom data)
	{
		// The tip is shown for every status, including failures; a negative status stops here,
		// lets the create button send again and the room list take pushed rooms again.
		TipCanvas.instance.Show(data.status);
		
		if(data.status<0){
			GameVO.m_createRoomBtnIsClicked = false;
			GameVO.m_creatRoom = false;
			return ;
		};
		
		// On success, the previous room detail is replaced and the player mates are cleared before
		// the scene change.
		if(GameVO.roomDetail!=null)
			GameVO.roomDetail = null;
		
		GameVO.roomDetail = data.roomDetail;
		GameVO.playerMates.Clear();

		// The flag is cleared before Change and set again after it, so after a successful create
		// it ends true, and confirm sends nothing more until Init clears it on the next enable.
		GameVO.m_createRoomBtnIsClicked = false;
		
		SceneController.Change(SceneController.Type.waittingRoom);

		GameVO.m_createRoomBtnIsClicked = true;
	}

}
