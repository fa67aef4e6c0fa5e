/*
 * Asks the player to confirm joining another player's room. Show stores the room id and owner
 * name, fades the mask in, then opens the base panel with focus on the confirm button. Confirm
 * sends a join request for the stored id. The reply comes back through DataCenter.SC_JoinRoom,
 * which is subscribed only while the object is enabled. On success it fills GameVO's room, song
 * and mate data and switches to the waiting-room scene. Cancel runs the same delayed fade-out and
 * deactivation as the buy dialog.
 */
using UnityEngine;
using System.Collections;
using DataClass;

public class JoinCanvas : DanceTipPanel {

    public System.Action CancelBtnClick;

    public TweenAlpha myMaskTween;

    public DanceButton myEnsureBtn;
    public DanceButton myCancelBtn;

    public UILabel myNameTxt;

    /// <summary>
    /// Set on each Show; confirm sends whatever id was stored last.
    /// </summary>
    private string roomID;

    // Use this for initialization
    void Awake()
    {
        myPanelBeginY = 0f;
        myPanelBeginW = 1f;
        myPanelEndY = 0f;
        myPanelEndW = 370f;
    }

    void OnEnable()
    {
        myEnsureBtn.onClick += DanceBtnClickHandler;
        myCancelBtn.onClick += DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown += BoardKeyDown;

        DataCenter.SC_JoinRoom += JoinRoom;
    }

    void OnDisable()
    {
        myEnsureBtn.onClick -= DanceBtnClickHandler;
        myCancelBtn.onClick -= DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;

        DataCenter.SC_JoinRoom -= JoinRoom;
    }

    private void JoinRoom(DataClass.JoinRoom data)
    {
        // The tip is shown for every status, so failures get one too; a negative status stops here
        // and leaves GameVO untouched.
        TipCanvas.instance.Show(data.status);
        if (data.status < 0) return;      

        if (GameVO.roomDetail != null)
        {
            GameVO.roomDetail = null;
        }

        GameVO.roomDetail = data.roomDetail;
        // The current song becomes the config entry whose id equals the new room's songID.
        GameVO.m_currentSongInfo = GameVO.songConfigInfo.Find(a => a.id == GameVO.roomDetail.songID);
        GameVO.playerMates = data.allPlayerInfos;

        // The scene changes last, once GameVO already holds the room, song and player list.
        SceneController.Change(SceneController.Type.waittingRoom);
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (button == myEnsureBtn.gameObject)
        {
            DataCenter.Send_JoinRoom(roomID);
        }
        else if (button == myCancelBtn.gameObject)
        {
            Hide();
        }
    }

    public void Show(string str, string id)
    {
        roomID = id;
        // The owner name is wrapped in NGUI color markup, followed by a fixed suffix.
        myNameTxt.text = "[20b3e1]" + str + "[-]的舞台";

        gameObject.SetActive(true);
        StopCoroutine("ShowAnim");
        StartCoroutine("ShowAnim");
    }

    IEnumerator ShowAnim()
    {
        myMaskTween.gameObject.SetActive(true);
        myMaskTween.PlayForward();
        yield return new WaitForSeconds(myMaskTween.duration);
        base.Show();
        currentButton = myEnsureBtn;
    }

    protected override void Hide()
    {
        base.Hide();
        currentButton = null;
        StopCoroutine("HideAnim");
        StartCoroutine("HideAnim");
    }

    IEnumerator HideAnim()
    {
        yield return new WaitForSeconds(0.3f);
        myMaskTween.PlayReverse();

        if (CancelBtnClick != null)
        {
            CancelBtnClick();
        }
        
        yield return new WaitForSeconds(myMaskTween.duration);
        myMaskTween.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Reset()
    {
        base.Reset();
        // Deactivating runs OnDisable, which also drops the SC_JoinRoom subscription.
        gameObject.SetActive(false);
    }
}
