/*
 * Shows the rooms sent back by DataCenter and lets the player pick one to join. OnEnable sends a
 * room-list request, or in debug mode only clears the slots, and attaches the reply handlers,
 * which OnDisable detaches again. Each successful reply replaces allRoomData and m_roomList, then
 * SetRoomListPanel redraws the seven fixed m_roomItems slots with the selected room in the middle
 * slot and copies it into m_selectRoomItem. ClickDown_roomBtn and ClickUp_roomBtn step the shared,
 * 1-based GameVO.m_roomIndex with wraparound; the select button joins m_curRoomInfo, and JoinRoom
 * stores the reply in GameVO and changes scene. A second, grid-based path builds two grids that
 * scroll one row per step, guarded by m_clickLock.
 */
using UnityEngine;
using DataClass;
using System.Collections.Generic;
using System;
using System.Collections;
using LitJson;

/// <summary>
/// Singleton room-list panel that overrides BoardKeyDown and DanceBtnClickHandler from
/// DanceButtonPanel.
/// </summary>
public class StagePanel : DanceButtonPanel
{
    // 单次显示房间数据数量
    private const int m_showNum = 7;
    /// <summary>
    /// Set in Awake, so Instance is null until an instance has awakened, and it holds whichever
    /// instance awoke last.
    /// </summary>
    static StagePanel m_instance;
    public static StagePanel Instance
    {
        get
        {
            return m_instance;
        }
    }

    public TweenScale myTweenS;
    public TweenAlpha myTweenA;
    public DanceButton myJuniorHallBtn;
    public DanceButton myNormalHallBtn;
    public DanceButton mySeniorHallBtn;
    [SerializeField]
    Transform m_roomPfab;

    public UILabel myStageShowTxt;
    public DanceButton myStageShowBtn;

    public RoomList myRoomList;
    public DanceButton myPreviousBtn;
    public DanceButton myNextBtn;
    public UILabel myTurnIndexTxt;

    public DanceButton myCreateBtn;
    public DanceButton mySearchBtn;
    public DanceButton myFreeBtn;
    public DanceButton myQuickJoinBtn;

    public CreateCanvas myCreateCanvas;
    public JoinCanvas myJoinCanvas;

    [SerializeField]
    UILabel m_roomName;
    /// <summary>
    /// Hall button currently marked selected; Refresh unmarks it before choosing a new one from
    /// roomLevel.
    /// </summary>
    DanceButton selectedLevelBtn;
    DanceButton m_cancelBtn;
    DanceButton m_createRoomBtn;
    int totalPage;
    bool isFreeRoom;

    /// <summary>
    /// These three values are sent as-is with each room-list request in OnEnable; roomLevel also
    /// decides the highlighted hall button in Refresh.
    /// </summary>
    private int roomLevel = 1;
    private int stageScreen = 1;
    private int pageIndex = 1;

    /// <summary>
    /// Room the select button would join; null means the current row is blank and nothing is sent.
    /// </summary>
    private RoomInfo m_curRoomInfo;

    /// <summary>
    /// Rooms from the last successful reply, read with the 1-based GameVO.m_roomIndex minus one.
    /// </summary>
    List<RoomInfo> allRoomData = new List<RoomInfo>();

    DataClass.RoomList m_roomList = new DataClass.RoomList();

    [SerializeField]
    UIRoomItem[] m_roomItems = new UIRoomItem[m_showNum];

    [SerializeField]
    UIGrid m_grid;
    [SerializeField]
    UIGridContorl m_currentGrid;
    [SerializeField]
    UIGridContorl m_noselectGrid;
    UIRoomItem m_curRoomItem;
    [SerializeField]
    UISelectItemRoom m_selectRoomItem;
    [SerializeField]
    Transform m_gridTansform;
    [SerializeField]
    Transform m_container;
    /// <summary>
    /// Set while MoveUp or MoveDown runs and cleared when it finishes, so ChangePosUp and
    /// ChangePosDown skip their move while a scroll is in progress.
    /// </summary>
    bool m_clickLock;
    /// <summary>
    /// Selection position within m_currentGrid: positive values count rows from the top starting at
    /// 1, negative values count from the end, so -1 is the last row; 0 is replaced before it is
    /// used.
    /// </summary>
    int m_idx;
    /// <summary>
    /// Row whose cover (child 0) is hidden to mark the selection; it is reactivated before the
    /// selection moves.
    /// </summary>
    Transform m_currentSelectRoom;
    [SerializeField]
    DanceButton m_selectBtn;
    [SerializeField]
    UIMajorPanel m_uiMajorPanel;

    Vector3 m_gridOriPos;
    Vector3 m_grid1OriPos;

    private void Awake()
    {
        m_instance = this;
    }

    // 按键输入

    public void BandKeyDown()
    {
        // Only acts when some handler is already attached: it drops all of them and leaves only
        // this panel's handler. With no handlers attached, nothing is added.
        if (Interactive.instance.BoardKeyDown != null)
        {
            Interactive.instance.BoardKeyDown = null;
            Interactive.instance.BoardKeyDown += BoardKeyDown;
        }
    }

    public void Show()
    {
        // Clears the list and both canvases first. The tweens play in reverse only when the panel
        // object is inactive. Focus then goes to the room list if rooms exist, or else to the
        // junior hall button.
        Reset();
        if (!myTweenS.gameObject.activeSelf)
        {
            myTweenS.gameObject.SetActive(true);
            myTweenA.PlayReverse();
            myTweenS.PlayReverse();
        }

        if (allRoomData.Count > 0)
        {
            myRoomList.FocusIn(true);
            if (currentButton != null)
            {
                currentButton = null;
            }
        }
        else
        {
            currentButton = myJuniorHallBtn;
            currentButton.Hover(true);
        }
    }

    /// <summary>
    /// Moves the selected mark from the previous hall button to the one matching roomLevel.
    /// </summary>
    private void Refresh()
    {
        
        if (selectedLevelBtn!=null)
        {
            selectedLevelBtn.isSelect = false;
        }
        
        // Any roomLevel other than 1, 2 or 3 keeps the previous button.
        if (roomLevel==1)
        {
            selectedLevelBtn = myJuniorHallBtn;
        }else if(roomLevel==2)
        {
            selectedLevelBtn = myNormalHallBtn;
        }else if(roomLevel==3)
        {
            selectedLevelBtn = mySeniorHallBtn;
        }
        // Refers to the button kept from earlier calls when roomLevel is not 1, 2 or 3.
        selectedLevelBtn.isSelect = true;
    }

    public void Hide()
    {
        // Stopping by name before starting means repeated Hide calls restart one animation instead
        // of running several at once.
        StopCoroutine("HideAnim");
        StartCoroutine("HideAnim");

    }

    IEnumerator HideAnim()
    {
        myTweenA.PlayForward();
        myTweenS.PlayForward();
        // Deactivation waits for the scale tween's full duration so the closing animation is seen.
        yield return new WaitForSeconds(myTweenS.duration);
        myTweenS.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Init clears the grid rows before any reply can fill them.
        Init();

        if (GameVO.isDebug)
        { 
            m_selectRoomItem.gameObject.SetActive(false);
            InitRoomListPanel();
            ResetRoomListPanel();
        }
        else
        {
            // The reply arrives through the DataCenter events attached below, not as a return
            // value.
            DataCenter.Send_RoomList(roomLevel, stageScreen, pageIndex, isFreeRoom);
        }
        // Each subscription here has a matching removal in OnDisable; both must change together,
        // or handlers accumulate across enable cycles.
        Interactive.instance.BoardKeyDown += BoardKeyDown;
        m_selectBtn.onClick += DanceBtnClickHandler;
        DataCenter.SC_RoomList += RoomListHandler;
        DataCenter.SC_RoomList_ItemRecieve += RoomList_ItemRecieveHandler;
        DataCenter.SC_RoomList_TotalPageRecieve += RoomList_TotalPageRecieveHandler;
        DataCenter.SC_JoinRoom += JoinRoom;
    }

    /// <summary>
    /// Hides the selection overlay, puts the grid selection back at the first row and blanks every
    /// grid row.
    /// </summary>
    void Init()
    {
        m_selectRoomItem.gameObject.SetActive(false);
        m_idx = 1;
        ResetRoomListPanel(m_grid.transform);
    }

    void OnDisable()
    {
        Interactive.instance.BoardKeyDown -= BoardKeyDown;
        m_selectBtn.onClick -= DanceBtnClickHandler;
        DataCenter.SC_RoomList -= RoomListHandler;
        DataCenter.SC_RoomList_ItemRecieve -= RoomList_ItemRecieveHandler;
        DataCenter.SC_RoomList_TotalPageRecieve -= RoomList_TotalPageRecieveHandler;
        DataCenter.SC_JoinRoom -= JoinRoom;
    }

    /// <summary>
    /// For each child, shows its cover (child 0) and clears its room, so every child needs a
    /// UIRoomItem and at least one child of its own.
    /// </summary>
    void ResetRoomListPanel(Transform _targetPanel)
    {
        for (int i = 0; i < _targetPanel.childCount; i++)
        {
            _targetPanel.GetChild(i).GetChild(0).gameObject.SetActive(true);
            _targetPanel.GetChild(i).GetComponent<UIRoomItem>().HideRoom();
        }
    }


    /// <summary>
    /// The status is shown for every reply; a negative status returns before any stored data
    /// changes.
    /// </summary>
    private void RoomListHandler(DataClass.RoomList data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }
        m_roomList = data;
        Refresh();
        // A non-empty list starts the selection at the first room, and an empty list hides every
        // slot and drops the rooms shown before.
        if (m_roomList.AllRoomData.Count!=0)
        {
            GameVO.m_roomIndex = 1;
            allRoomData = data.AllRoomData;
            SetRoomListPanel(1, m_showNum);
        }else
        {
            allRoomData = data.AllRoomData;
            m_curRoomInfo = null;
            InitRoomListPanel();
        }
    }

    /// <summary>
    /// Writes room i into child i, so the container needs at least as many children as there are
    /// rooms, then shows every child's cover.
    /// </summary>
    void SetRoomList(Transform _container)
    {
        m_selectRoomItem.gameObject.SetActive(false);
        for (int i = 0; i < m_roomList.AllRoomData.Count; i++)
        {
            _container.GetChild(i).GetComponent<UIRoomItem>().SetData(m_roomList.AllRoomData[i]);
        }
        for (int i = 0; i < _container.childCount; i++)
        {
            _container.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Replaces the stored rooms on success. While GameVO.m_isEnterRoom is set, the display is not
    /// redrawn, so a join in progress keeps its view. A non-empty list selects room 1, and an empty
    /// list goes through SetRoomListPanel(0, ...), which blanks every slot.
    /// </summary>
    void RoomList_ItemRecieveHandler(RoomList_ItemRecieve data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }
        allRoomData = data.allRoomInfo;
        m_roomList.AllRoomData = allRoomData;
        if (!GameVO.m_isEnterRoom)
        {
            if (data.allRoomInfo.Count>0)
            {
                GameVO.m_roomIndex = 1;
                ResetRoomListPanel();
                SetRoomListPanel(1, m_showNum);
            }
            else
            {
                SetRoomListPanel(0, m_showNum);
            }
            m_selectRoomItem.gameObject.SetActive(false);
            m_uiMajorPanel.SetCreateBtn();
        }
    }


    /// <summary>
    /// Blanks each row of the grid and shows its cover.
    /// </summary>
    void InitAllRoom(UIGrid _grid)
    {
        for (int i = 0; i < _grid.transform.childCount; i++)
        {
            _grid.transform.GetChild(i).GetComponent<UIRoomItem>().HideRoom();
            _grid.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Refills a grid from _roomList. For up to seven rooms it blanks rows and writes room i into
    /// row i: with 5 rooms the first loop hides rows 1 and 0, and the second then fills rows 0 to
    /// 4. For more rooms it adds or removes rows to match the count, shifts the grid by one cell
    /// height in a direction chosen by m_pos and repositions it.
    /// </summary>
    void UpdataRoomList(List<RoomInfo> _roomList, UIGrid _grid)
    {
        InitAllRoom(_grid);
        m_idx = 1;
        if (_roomList.Count <= m_showNum)
        {
            if (_roomList.Count == 0)
            {
                m_selectRoomItem.gameObject.SetActive(false);
                m_uiMajorPanel.SetCreateBtn();
            }
            for (int i = m_showNum - _roomList.Count; i > 0; i--)
            {
                Transform _go = _grid.transform.GetChild(i - 1);
                UIRoomItem _room = _go.GetComponent<UIRoomItem>();
                _room.HideRoom();
            }
            
            for (int i = 0; i < _roomList.Count; i++)
            {
                _grid.transform.GetChild(i).GetComponent<UIRoomItem>().SetData(_roomList[i]);
            }
        }
        else
        {
            if (_roomList.Count > _grid.transform.childCount)
            {
                for (int i = 0; i < _roomList.Count - _grid.transform.childCount; i++)
                {
                    // New rows are parented to m_gridTansform, and each one takes the room after
                    // the current child count of _grid.
                    var item = Instantiate(m_roomPfab) as Transform;
                    item.SetParent(m_gridTansform);
                    item.localPosition = Vector3.zero;
                    item.localScale = Vector3.one;
                    item.GetComponent<UIRoomItem>().SetData(_roomList[_grid.transform.childCount + i]);

                }
                UIGridContorl _uiGridControl = _grid.GetComponent<UIGridContorl>();
                // m_pos 1 moves the grid up one cell when rows are added, and the fewer-rows
                // branch below moves it the opposite way.
                if (_uiGridControl.m_pos == 1)
                {
                    _grid.transform.localPosition = new Vector3(_grid.transform.localPosition.x, _grid.transform.localPosition.y + _grid.cellHeight, _grid.transform.localPosition.z);
                }else
                {
                    _grid.transform.localPosition = new Vector3(_grid.transform.localPosition.x, _grid.transform.localPosition.y - _grid.cellHeight, _grid.transform.localPosition.z);
                }
            }
            else
            {
                for (int i = 0; i < _roomList.Count; i++)
                {
                    _grid.transform.GetChild(i).GetComponent<UIRoomItem>().SetData(_roomList[i]);
                }

                for (int i = _roomList.Count; i < _grid.transform.childCount; i++)
                {
                    // Destroy takes effect after the current frame, so childCount stays fixed
                    // while this loop runs.
                    Destroy(_grid.transform.GetChild(i).gameObject);
                }
                UIGridContorl _uiGridControl = _grid.GetComponent<UIGridContorl>();
                if (_uiGridControl.m_pos == 1)
                {
                    _grid.transform.localPosition = new Vector3(_grid.transform.localPosition.x, _grid.transform.localPosition.y - _grid.cellHeight, _grid.transform.localPosition.z);
                }
                else
                {
                    _grid.transform.localPosition = new Vector3(_grid.transform.localPosition.x, _grid.transform.localPosition.y + _grid.cellHeight, _grid.transform.localPosition.z);
                }
            }
            _grid.Reposition();
        }
    }

    /// <summary>
    /// Keeps the page count from a successful reply; a negative status leaves the previous value.
    /// </summary>
    void RoomList_TotalPageRecieveHandler(RoomList_TotalPageRecieve data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }
        totalPage = data.totalPage;
    }

    /// <summary>
    /// Returns keyboard focus to the create button and highlights it.
    /// </summary>
    void CreateCanvasCancel()
    {
        currentButton = myCreateBtn;
        currentButton.Hover(true);
    }

    void JoinCanvasCancel()
    {
        // Hands input back to the room list.
        myRoomList.AddEvent();
    }

    void RoomListEnterHandler(string name, string id)
    {
        myJoinCanvas.Show(name, id);
    }

    /// <summary>
    /// outType 1 (up) focuses the normal hall button, 2 (down) focuses the next button, and 0
    /// passes a Right move out through DirectionBeyond when it has a listener. Other values do
    /// nothing.
    /// </summary>
    void RoomListFocusOut(int outType)
    {
        if (outType == 1)
        {//up
            currentButton = myNormalHallBtn;
            currentButton.Hover(true);
        }
        else if (outType == 2)
        {//down
            currentButton = myNextBtn;
            currentButton.Hover(true);
        }
        else if (outType == 0 && DirectionBeyond != null)
        {
            DirectionBeyond(Interactive.KeyType.Right, myStageShowBtn);
        }
    }

    /// <summary>
    /// Empty, so key events routed here through Interactive.instance.BoardKeyDown cause no action
    /// from this panel.
    /// </summary>
    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
    }

    /// <summary>
    /// Reacts only to the select button, and never sends a join in debug mode.
    /// </summary>
    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (button == m_selectBtn.gameObject)
        {
            if (!GameVO.isDebug)
            {
                // m_curRoomInfo is null on blank rows, so the join request is skipped and list
                // updates go on.
                if (m_curRoomInfo!=null)
                {
                    // Set before sending so RoomList_ItemRecieveHandler stops redrawing the list;
                    // JoinRoom clears it again if the join fails.
                    GameVO.m_isEnterRoom = true;
                    DataCenter.Send_JoinRoom(m_curRoomInfo.id);
                }
            }
        }
    }

    /// <summary>
    /// Shows the button's select icon for _time seconds, then hides it.
    /// </summary>
    private IEnumerator OnClickPanelBtn(float _time, DanceButton button)
    {
        button.ShowSelectIcon();
        yield return new WaitForSeconds(_time);
        button.HideSelectIcon();
    }

    /// <summary>
    /// Clears the room list and both canvases.
    /// </summary>
    public void Reset()
    {
        myRoomList.Clear();
        myCreateCanvas.Reset();
        myJoinCanvas.Reset();
    }


    /// <summary>
    /// Builds the rows of m_grid from prefabs, then clones the grid and places the clone directly
    /// above it, so the two grids can swap roles while scrolling. An empty list returns before any
    /// row is created.
    /// </summary>
    void CreateRoomItem(DataClass.RoomList _data)
    {
        int roomCenterIndex = 3;
        int roomListCount = _data.AllRoomData.Count;
        m_selectRoomItem.gameObject.SetActive(false);
        if (roomListCount <= 0)
        {
            return;
        }
        m_idx = 1;
        // With fewer than seven rooms, exactly seven rows are made under m_gridTansform. Row 3
        // gets "changeDownRoom" and then row 7 - 3 - 1 = 3 gets "changeUpRoom", so row 3 ends up
        // tagged "changeUpRoom". Only the first roomListCount rows get data.
        if (roomListCount < m_showNum)
        {
            for (int i = 0; i < m_showNum; i++)
            {
                var item = Instantiate(m_roomPfab) as Transform;
                item.SetParent(m_gridTansform);
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;
                if (i == roomCenterIndex)
                {
                    item.gameObject.tag = "changeDownRoom";
                }
                if (i == (m_showNum - roomCenterIndex - 1))
                {
                    item.gameObject.tag = "changeUpRoom";
                }
                if (i < roomListCount)
                {
                    item.GetComponent<UIRoomItem>().SetData(_data.AllRoomData[i]);
                    item.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                }
                if (i == 0)
                {
                    m_curRoomItem = item.GetComponent<UIRoomItem>();
                }
            }
            UIGridContorl _UIGridContorl = m_gridTansform.GetComponent<UIGridContorl>();
            _UIGridContorl.m_myUiGrid = m_grid;
            // In this branch the count is below seven, so m_roomChildCount receives m_showNum.
            if (_data.AllRoomData.Count > m_showNum)
            {
                _UIGridContorl.m_roomChildCount = _data.AllRoomData.Count;
            }
            else
            {
                _UIGridContorl.m_roomChildCount = m_showNum;
            }
        }
        else
        {
            // With seven or more rooms, one empty row is made per room. Row 3 is tagged
            // "changeDownRoom" and row count - 4 "changeUpRoom": with 10 rooms that is row 6.
            for (int i = 0; i < roomListCount; i++)
            {
                var item = Instantiate(m_roomPfab) as Transform;
                item.SetParent(m_grid.transform);
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;
                if (i == roomCenterIndex)
                {
                    item.gameObject.tag = "changeDownRoom";
                }
                if (i == (roomListCount - roomCenterIndex - 1))
                {
                    item.gameObject.tag = "changeUpRoom";
                }
            }
        }
        m_grid.Reposition();

        var copyGrid = Instantiate(m_grid.transform) as Transform;
        copyGrid.SetParent(m_grid.transform.parent);
        // The clone sits one full grid height above the original: with 7 rows and a cell height of
        // 80 that is 560 units higher.
        copyGrid.localPosition = new Vector3(m_grid.transform.localPosition.x, m_grid.transform.localPosition.y + m_grid.transform.childCount * m_grid.cellHeight, m_grid.transform.localPosition.z);
        copyGrid.localScale = Vector3.one;
        m_currentGrid = m_grid.GetComponent<UIGridContorl>();
        m_currentGrid.m_pos = 0;
        // Index 1 is the clone only when the original grid was its parent's only child before the
        // clone was appended.
        m_noselectGrid = m_grid.transform.parent.GetChild(1).GetComponent<UIGridContorl>();
        m_noselectGrid.m_pos = 1;
        m_currentSelectRoom = m_currentGrid.transform.GetChild(0);
    }

    /// <summary>
    /// Marks grid row 3 (the middle) as the selection, shows room 0 in the overlay, hides that
    /// row's cover and puts m_idx back at 1. Nothing happens when the list is empty.
    /// </summary>
    public void ShowSelectItem()
    {
        if (m_roomList.AllRoomData.Count>0)
        {
            m_currentSelectRoom = m_grid.transform.GetChild(3);
            m_curRoomInfo = m_roomList.AllRoomData[0];
            m_selectRoomItem.SetData(m_curRoomInfo);
            m_selectRoomItem.gameObject.SetActive(true);
            m_selectRoomItem.ShowLabs();
            m_currentSelectRoom = m_grid.transform.GetChild(3);
            m_currentSelectRoom.GetChild(0).gameObject.SetActive(false);
            m_idx = 1;
        }
    }
    /// <summary>
    /// Returns false when there are no rooms and true when at least one exists.
    /// </summary>
    public bool IsEmpty()
    {
        if (m_roomList.AllRoomData.Count==0)
        {
            return false;
        }else
        {
            return true;
        }
    }
    /// <summary>
    /// Needs m_currentSelectRoom to be set, for example by CreateRoomItem or ShowSelectItem.
    /// </summary>
    public void HideSelectItem()
    {
        m_selectRoomItem.gameObject.SetActive(false);
        m_currentSelectRoom.GetChild(0).gameObject.SetActive(true);
    }
    /// <summary>
    /// Moves m_container up at a constant speed, distance / time per second (0.2 s and 80 units
    /// gives 400 units per second). It then snaps to the exact target, because frame steps
    /// overshoot, and releases m_clickLock.
    /// </summary>
    IEnumerator MoveUp(float _time, float _distance)
    {
        Vector3 _originPos = m_container.localPosition;
        float _speed = _distance / _time;
        float _passedTime = 0;

        while (true)
        {
            if (_passedTime < _time)
            {
                _passedTime = _passedTime + Time.deltaTime;
                m_container.transform.localPosition = m_container.transform.localPosition + Vector3.up * _speed * Time.deltaTime;
            }
            else
            {
                m_container.localPosition = new Vector3(_originPos.x, _originPos.y + _distance, _originPos.z);
                m_clickLock = false;
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Mirror of MoveUp going down; it also ends by snapping to the exact target and releasing
    /// m_clickLock.
    /// </summary>
    IEnumerator MoveDown(float _time, float _distance)
    {
        Vector3 _originPos = m_container.localPosition;
        float _speed = _distance / _time;
        float _passedTime = 0;

        while (true)
        {
            if (_passedTime < _time)
            {
                _passedTime = _passedTime + Time.deltaTime;
                m_container.transform.localPosition = m_container.transform.localPosition + Vector3.down * _speed * Time.deltaTime;
            }
            else
            {
                m_container.localPosition = new Vector3(_originPos.x, _originPos.y - _distance, _originPos.z);
                m_clickLock = false;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Moves the selection one row on, scrolling the container up 80 units. Before the step, when
    /// the current grid is at m_pos 0 and the row being left is tagged "changeUpRoom", the other
    /// grid runs ChangeUpToDown_Room against the current one. The cover of the old row is restored
    /// even when the lock blocks the move.
    /// </summary>
    public IEnumerator ChangePosUp()
    {
        int count = m_currentGrid.transform.childCount;
        m_currentSelectRoom.transform.GetChild(0).gameObject.SetActive(true);


        if (!m_clickLock)
        {
            if ((m_currentGrid.m_pos == 0) && (m_idx > 0) && m_currentGrid.transform.GetChild(m_idx - 1).CompareTag("changeUpRoom"))
            {
                string mycurrentSelectRoomDage = m_currentGrid.transform.GetChild(m_idx + 1).tag;
                m_noselectGrid.ChangeUpToDown_Room(m_currentGrid);
            }
            if ((m_currentGrid.m_pos == 0) && (m_idx < 0) && m_currentGrid.transform.GetChild(count + m_idx).CompareTag("changeUpRoom"))
            {
                m_noselectGrid.ChangeUpToDown_Room(m_currentGrid);
            }

            m_clickLock = true;
            m_idx = m_idx + 1;
            // Passing the last row (count 7, m_idx 7 becomes 8), or stepping from -1 to 0, swaps
            // the two grids and restarts at the first row of the new current grid.
            if (m_idx > count || m_idx == 0)
            {
                ChangSelectGrid();
                m_idx = 1;
            }
            m_selectRoomItem.HideLabs();
            m_currentSelectRoom.GetChild(0).gameObject.SetActive(true);
            m_currentSelectRoom.GetChild(0).GetChild(1).gameObject.SetActive(true);
            yield return StartCoroutine(MoveUp(0.2f, 80));
            // Positive m_idx selects row m_idx - 1 and room m_idx - 1. Rows beyond the room count
            // leave m_curRoomInfo null, so the select button sends nothing.
            if (m_idx > 0)
            {
                m_currentSelectRoom = m_currentGrid.transform.GetChild(m_idx - 1);
                m_currentSelectRoom.GetChild(0).gameObject.SetActive(false);
                if (m_idx <= m_roomList.AllRoomData.Count)
                {
                    m_selectRoomItem.SetData(m_roomList.AllRoomData[m_idx - 1]);
                    m_curRoomInfo = m_roomList.AllRoomData[m_idx - 1];
                    m_selectRoomItem.ShowLabs();
                }
                else
                {
                    m_curRoomInfo = null;
                }
            }
            else
            {
                if (m_idx == 0)
                {
                    m_idx = 1;
                }
                // Negative m_idx counts from the end: with 7 rows and m_idx -2 this is row 5,
                // which shows room 5.
                m_currentSelectRoom = m_currentGrid.transform.GetChild(count + m_idx);


                m_currentSelectRoom.GetChild(0).gameObject.SetActive(false);

                if ((count + m_idx) < m_roomList.AllRoomData.Count)
                {
                    m_selectRoomItem.SetData(m_roomList.AllRoomData[count + m_idx]);
                    m_curRoomInfo = m_roomList.AllRoomData[count + m_idx];
                    m_selectRoomItem.ShowLabs();
                }
                else
                {
                    m_curRoomInfo = null;
                }

            }

        }
    }

    /// <summary>
    /// Moves the selection one row back, scrolling the container down 80 units. When the current
    /// grid is at m_pos 1 and the row being left is tagged "changeUpRoom", the other grid runs
    /// ChangeDownToUp_Room first. The lock is taken before these checks.
    /// </summary>
    public IEnumerator ChangePosDown()
    {
        int count = m_currentGrid.transform.childCount;
        m_currentSelectRoom.transform.GetChild(0).gameObject.SetActive(true);
        m_currentSelectRoom.GetChild(0).GetChild(1).gameObject.SetActive(true);
        if (!m_clickLock)
        {
            m_clickLock = true;
            if (m_idx < 0)
            {
                if ((m_currentGrid.m_pos == 1) && (m_currentGrid.transform.GetChild(m_currentGrid.transform.childCount + m_idx).CompareTag("changeUpRoom")))
                {
                    string mycurrentSelectRoomDage = m_currentGrid.transform.GetChild(m_currentGrid.transform.childCount + m_idx + 1).tag;
                    m_noselectGrid.ChangeDownToUp_Room(m_currentGrid);
                }
            }
            else
            {
                if ((m_currentGrid.m_pos == 1) && (m_currentGrid.transform.GetChild(m_idx - 1).CompareTag("changeUpRoom")))
                {
                    string mycurrentSelectRoomDage = m_currentGrid.transform.GetChild(m_idx - 1).tag;
                    m_noselectGrid.ChangeDownToUp_Room(m_currentGrid);
                }
            }
            m_idx = m_idx - 1;
            // With 7 rows, going from 1 to 0 or from -7 to -8 swaps the grids and continues from
            // the last row (m_idx -1).
            if (m_idx < -count || m_idx == 0)
            {
                ChangSelectGrid();
                m_idx = -1;
            }
            m_selectRoomItem.HideLabs();
            m_currentSelectRoom.GetChild(0).gameObject.SetActive(true);
            yield return StartCoroutine(MoveDown(0.2f, 80));
            // m_idx -1 selects row 6 and room 6 when that room exists; otherwise m_curRoomInfo
            // becomes null.
            if (m_idx < 0)
            {
                m_currentSelectRoom = m_currentGrid.transform.GetChild(count + m_idx);
                m_currentSelectRoom.transform.GetChild(0).gameObject.SetActive(false);
                if ((m_idx + count) < m_roomList.AllRoomData.Count)
                {
                    m_selectRoomItem.SetData(m_roomList.AllRoomData[count + m_idx]);
                    m_curRoomInfo = m_roomList.AllRoomData[count + m_idx];
                    m_selectRoomItem.ShowLabs();
                }
                else
                {
                    m_curRoomInfo = null;
                }
            }
            else
            {
                m_currentSelectRoom = m_currentGrid.transform.GetChild(m_idx - 1);
                m_currentSelectRoom.transform.GetChild(0).gameObject.SetActive(false);
                if (m_idx <= m_roomList.AllRoomData.Count)
                {
                    m_selectRoomItem.SetData(m_roomList.AllRoomData[m_idx - 1]);
                    m_curRoomInfo = m_roomList.AllRoomData[m_idx - 1];
                    m_selectRoomItem.ShowLabs();
                }
                else
                {
                    m_curRoomInfo = null;
                }
            }
        }
    }

    /// <summary>
    /// Swaps which grid holds the selection and which one is moved around it.
    /// </summary>
    public void ChangSelectGrid()
    {
        UIGridContorl _temp = m_currentGrid;
        m_currentGrid = m_noselectGrid;
        m_noselectGrid = _temp;
    }

    /// <summary>
    /// A failed join clears GameVO.m_isEnterRoom so list updates resume. On success the room detail
    /// is stored and the song is looked up by songID; List.Find leaves GameVO.m_currentSongInfo
    /// null when no song matches. The room mates are then stored before the scene changes.
    /// </summary>
    void JoinRoom(JoinRoom data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            GameVO.m_isEnterRoom = false;
            return;
        }
        if (GameVO.roomDetail != null)
        {
            GameVO.roomDetail = null;
        }
        GameVO.roomDetail = data.roomDetail;
        GameVO.m_currentSongInfo = GameVO.songConfigInfo.Find(a => a.id == GameVO.roomDetail.songID);

        Debug.Log("difficult = " + GameVO.roomDetail.difficulty);
        GameVO.playerMates = data.allPlayerInfos;
        SceneController.Change(SceneController.Type.waittingRoom);
    }

    /// <summary>
    /// Destroys the cloned grid (the parent's child 1) and every row of m_grid, and moves the
    /// container back to the origin. Destroy is applied after the frame.
    /// </summary>
    void ResetRoomPanel()
    {
        if (m_grid != null)
        {
            if (m_grid.transform.parent.childCount > 1)
            {
                Destroy(m_grid.transform.parent.GetChild(1).gameObject);
            }
            for (int i = 0; i < m_grid.transform.childCount; i++)
            {
                Destroy(m_grid.transform.GetChild(i).gameObject);
            }
        }
        m_container.localPosition = Vector3.zero;
    }

    void SetRoomName(string _name)
    {
        m_roomName.text = "名称:" + _name + "的房间";
    }

    /// <summary>
    /// _idx is the 1-based selected room and _length the slot count; m_midIdx is 3 for seven slots.
    /// Every slot is blanked first, so slots that get no data stay blank. _idx 0 only blanks the
    /// slots and shows their covers. The selected room always lands in the middle slot, and its
    /// data is copied into m_selectRoomItem at the end.
    /// </summary>
    public void SetRoomListPanel(int _idx, int _length)
    {
        InitRoomListPanel();

        if (_idx==0)
        {
            ResetRoomListPanel();
            return;
        }
        int m_midIdx = _length / 2;
        if (allRoomData.Count < _length)
        {
            // Selecting the first room: with 6 rooms, rooms 0 to 3 go to slots 3 to 6 and rooms 4
            // and 5 wrap to slots 0 and 1, leaving slot 2 blank. With 3 rooms, they fill slots 3
            // to 5.
            if (_idx == 1)
            {
                if (allRoomData.Count > 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_roomItems[m_midIdx + i].SetData(allRoomData[i]);
                    }
                    for (int i = 0; i < allRoomData.Count - 4; i++)
                    {
                        m_roomItems[i].SetData(allRoomData[4 + i]);
                    }
                }
                else
                {
                    for (int i = 0; i < allRoomData.Count; i++)
                    {
                        m_roomItems[m_midIdx + i].SetData(allRoomData[i]);
                    }
                }
                m_curRoomInfo = allRoomData[_idx - 1];
            }
            else if (_idx == allRoomData.Count)
            {
                if (allRoomData.Count > 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_roomItems[i].SetData(allRoomData[allRoomData.Count - 4 + i]);
                    }
                    for (int i = 0; i < allRoomData.Count - 4; i++)
                    {
                        m_roomItems[m_roomItems.Length - i - 1].SetData(allRoomData[allRoomData.Count - 4 - i - 1]);
                    }
                }
                else
                {
                    for (int i = 0; i < allRoomData.Count; i++)
                    {
                        m_roomItems[4 - allRoomData.Count + i].SetData(allRoomData[i]);
                    }
                }
                m_curRoomInfo = allRoomData[_idx - 1];
            }
            else
            {
                // 6 rooms, index 2: slots 3 to 6 get rooms 1 to 4, slot 2 gets room 0, and room 5
                // wraps to slot 0.
                if ((allRoomData.Count == 6) && (_idx == 2))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_roomItems[m_midIdx + i].SetData(allRoomData[_idx + i - 1]);
                    }
                    for (int i = 1; i <= (_idx - 1); i++)
                    {
                        m_roomItems[m_midIdx - i].SetData(allRoomData[_idx - i - 1]);
                    }
                    for (int i = 1; i <= (allRoomData.Count - _idx - 3); i++)
                    {
                        m_roomItems[i - 1].SetData(allRoomData[allRoomData.Count - _idx + i]);
                    }
                    m_curRoomInfo = allRoomData[_idx - 1];
                }
                else if ((allRoomData.Count == 6) && (_idx == 5))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_roomItems[i].SetData(allRoomData[_idx - 4 + i]);
                    }
                    for (int i = 0; i < allRoomData.Count - _idx; i++)
                    {
                        m_roomItems[_idx + i - 1].SetData(allRoomData[_idx + i]);
                    }
                    for (int i = 0; i < (_idx - 4); i++)
                    {
                        m_roomItems[allRoomData.Count - i].SetData(allRoomData[_idx - 4 + i - 1]);
                    }
                    m_curRoomInfo = allRoomData[_idx - 1];
                }
                else
                {
                    // Other middle cases fill outward from slot 3: with 5 rooms and index 3, slots
                    // 3 to 5 get rooms 2 to 4 and slots 2 and 1 get rooms 1 and 0.
                    for (int i = 0; i <= allRoomData.Count - _idx; i++)
                    {
                        m_roomItems[m_midIdx + i].SetData(allRoomData[_idx + i - 1]);
                    }
                    for (int i = 1; i <= (_idx - 1); i++)
                    {
                        m_roomItems[m_midIdx - i].SetData(allRoomData[_idx - i - 1]);
                    }
                    m_curRoomInfo = allRoomData[_idx - 1];
                }
            }
        }
        else
        {

            // Seven or more rooms: slots 3 to 6 get the selected room and the next three, wrapping
            // past the end. With 10 rooms and index 9 they get rooms 8, 9, 0 and 1.
            for (int i = 0; i < 4; i++)
            {
                int idx = _idx + i;
                if (idx > allRoomData.Count)
                {
                    m_roomItems[m_midIdx + i].SetData(allRoomData[idx - allRoomData.Count - 1]);
                }else
                {
                    m_roomItems[m_midIdx + i].SetData(allRoomData[idx - 1]);
                }
                
                m_curRoomInfo = allRoomData[_idx - 1];
            }

            // Slots 2, 1 and 0 get the three rooms before the selection, wrapping to the end: with
            // 10 rooms and index 1 they get rooms 9, 8 and 7.
            for (int i = 1; i < 4; i++)
            {
                int idx = _idx - i;
                if (idx >= 0)
                {
                    if (idx == 0)
                    {
                        m_roomItems[m_midIdx - i].SetData(allRoomData[allRoomData.Count - 1]);
                    }else
                    {
                        m_roomItems[m_midIdx - i].SetData(allRoomData[idx - 1]);
                    }
                }else
                {
                    m_roomItems[m_midIdx - i].SetData(allRoomData[allRoomData.Count + idx - 1]);
                }
                m_curRoomInfo = allRoomData[_idx - 1];
            }
        }
        m_selectRoomItem.SetData(m_curRoomInfo);
    }

    /// <summary>
    /// Blanks all seven slots.
    /// </summary>
    void InitRoomListPanel()
    {
        for (int i = 0; i < m_roomItems.Length; i++)
        {
            m_roomItems[i].HideRoom();
        }
    }

    /// <summary>
    /// Shows the cover (child 0) of every slot without touching its data.
    /// </summary>
    void ResetRoomListPanel()
    {
        for (int i = 0; i < m_roomItems.Length; i++)
        {
            m_roomItems[i].transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Moves to the next room and wraps from the last to the first: with 5 rooms, index 5 becomes
    /// 1.
    /// </summary>
    public void ClickDown_roomBtn()
    {
        if (GameVO.m_roomIndex < allRoomData.Count)
        {
            GameVO.m_roomIndex++;
            SetRoomListPanel(GameVO.m_roomIndex, m_showNum);
        }
        else
        {
            GameVO.m_roomIndex = 1;
            SetRoomListPanel(GameVO.m_roomIndex, m_showNum);
        }
    }
    /// <summary>
    /// Moves to the previous room and wraps from the first to the last: index 1 becomes
    /// allRoomData.Count.
    /// </summary>
    public void ClickUp_roomBtn()
    {
        if (GameVO.m_roomIndex > 1)
        {
            GameVO.m_roomIndex--;
            SetRoomListPanel(GameVO.m_roomIndex, m_showNum);
        }
        else
        {
            GameVO.m_roomIndex = allRoomData.Count;
            SetRoomListPanel(GameVO.m_roomIndex, m_showNum);
        }
    }
}
