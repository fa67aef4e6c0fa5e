/*
 * Drives the create-room dialog. While it is enabled, it routes clicks on its two buttons and the
 * board's key presses to handlers, and it listens for the server's create-room reply. Confirm
 * marks the player as entering a room and sends a create request, while cancel hides the panel. A
 * successful reply stores the room detail in GameVO, clears the mate list and switches to the
 * waiting-room scene. OnDisable removes the hooks and calls StagePanel's BandKeyDown.
 */
using System.Collections;
using UnityEngine;
using DataClass;
public class UICreateRoomPanel : DanceButtonPanel
{
    static UICreateRoomPanel m_instance;
    [SerializeField]
    DanceButton m_cancelBtn;
    [SerializeField]
    DanceButton m_createRoomBtn;
    [SerializeField]
    UILabel m_roomName;
    public static UICreateRoomPanel Instance
    {
        get
        {
            return m_instance;
        }
    }
    void Awake()
    {
        m_instance = this;
    }

    void Start()
    {

    }

    void OnEnable()
    {
        Init();
        m_createRoomBtn.onClick += DanceBtnClickHandler;
        m_cancelBtn.onClick += DanceBtnClickHandler;

        DataCenter.SC_CreateRoom += CreateRoomHandler;
        // Clearing the delegate before adding this panel's handler leaves it as the only receiver
        // of board keys, dropping any other panel's subscription.
        if (Interactive.instance.BoardKeyDown != null)
        {
            Interactive.instance.BoardKeyDown = null;
        }
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        m_createRoomBtn.onClick -= DanceBtnClickHandler;
        m_cancelBtn.onClick -= DanceBtnClickHandler;
        DataCenter.SC_CreateRoom -= CreateRoomHandler;
        StagePanel.Instance.BandKeyDown();
        m_cancelBtn.HideSelectIcon();
    }

    void Init()
    {
        // Cancel is the highlighted button every time the panel is shown.
        currentButton = m_cancelBtn;
        SetRoomName(GameVO.playerInfo.nickName);
    }

    void SetRoomName(string _name)
    {
        m_roomName.text = "名称:" + _name+"的房间";
    }
    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
        base.BoardKeyDown(keyType);
    }
    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (button == m_cancelBtn.gameObject)
        {
            Debug.Log("m_cancelBtn");
            StartCoroutine(OnClickPanelBtn(0.1f, m_cancelBtn));
            gameObject.SetActive(false);
        }
        else if (button == m_createRoomBtn.gameObject)
        {
            GameVO.m_isEnterRoom = true;
            StartCoroutine(OnClickPanelBtn(0.1f, m_createRoomBtn));
            DataCenter.Send_CreateRoom(1, string.Empty);
        }
    }

    IEnumerator OnClickPanelBtn(float _time, DanceButton button)
    {
        button.ShowSelectIcon();
        yield return new WaitForSeconds(_time);
        button.HideSelectIcon();
    }

    void CreateRoomHandler(CreateRoom data)
    {
        // A tip is shown for every status, success included. A negative status ends the handler
        // without touching any state.
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
            return;

        if (GameVO.roomDetail != null)
        {
            GameVO.roomDetail = null;
        }
        GameVO.roomDetail = data.roomDetail;
        // The scene change comes last, so the waiting room reads the new roomDetail and an empty
        // mate list when it enables.
        GameVO.playerMates.Clear();
        GameVO.m_createRoomBtnIsClicked = false;
        SceneController.Change(SceneController.Type.waittingRoom);
    }

}
