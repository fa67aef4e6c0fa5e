/*
 * Runs a confirm/cancel exit dialog on top of DanceTipPanel. In debug mode, confirm clears the
 * GameVO counters and goes straight to login. Otherwise it sends a logout or leave-room request,
 * chosen by isExit, and the DataCenter reply handlers clear state and change scene on success.
 * Show runs ShowAnim and Hide runs HideAnim; both coroutines are started by name so they can also
 * be stopped by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataClass;

public class GameExitPanel : DanceTipPanel {

    public System.Action CancelBtnClick;

    public TweenAlpha myMaskTween;
    public DanceButton myEnsureBtn;
    public DanceButton myCancelBtn;

    public bool isExit = false;

    /// <summary>
    /// Reset runs before base.Awake, which leaves the dialog inactive until Show is called.
    /// </summary>
    void Awake() {
        Reset();
        base.Awake();
    }

    void OnEnable() {
        myEnsureBtn.onClick += DanceBtnClickHandler;
        myCancelBtn.onClick += DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown += BoardKeyDown;

        DataCenter.SC_Logout += LogoutHandler;
        DataCenter.SC_LeaveRoom += LeaveRoomHandler;
    }

    void OnDisable() {
        myEnsureBtn.onClick -= DanceBtnClickHandler;
        myCancelBtn.onClick -= DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;

        DataCenter.SC_Logout -= LogoutHandler;
        DataCenter.SC_LeaveRoom -= LeaveRoomHandler;
    }

    /// <summary>
    /// A negative status only shows the tip and leaves the dialog and scene as they are.
    /// </summary>
    private void LogoutHandler(Logout data) {
        TipCanvas.instance.Show(data.status);

        if (data.status < 0) {
            return;
        }

        AndroidNativeTool.ClearData();

        Reset();
        SceneController.Change(SceneController.Type.login);
    }

    private void LeaveRoomHandler(LeaveRoom data) {
        TipCanvas.instance.Show(data.status);

        if (data.status < 0) {
            return;
        }

        Sound.instance.Stop();

        // Menu music restarts only when leaving from the DanceStage scene.
        if (SceneController.sceneName == "DanceStage") {
            MusicPlayer.instance.PlayRandom();
        }

        GameVO.roomDetail = null;

        GameVO.score = 0;
        GameVO.coolNum = 0;
        GameVO.greatNum = 0;
        GameVO.perfectNum = 0;
        GameVO.niceNum = 0;
        GameVO.missNum = 0;

        Reset();
        SceneController.Change(SceneController.Type.hall);
    }

    protected override void DanceBtnClickHandler(GameObject button) {
        if (button == myEnsureBtn.gameObject) {
            // 确认
            if (GameVO.isDebug) {
                Sound.instance.Stop();
                GameVO.score = 0;
                GameVO.coolNum = 0;
                GameVO.greatNum = 0;
                GameVO.perfectNum = 0;
                GameVO.niceNum = 0;
                GameVO.missNum = 0;
                Reset();
                SceneController.Change(SceneController.Type.login);
            } else {
                    // The dialog stays open after sending; on success the reply handler's Reset
                    // closes it.
                    if (isExit) {
                        DataCenter.Send_Logout();
                    } else {
                        DataCenter.Send_LeaveRoom();
                    }
            }
        } else if (button == myCancelBtn.gameObject) {
            // 取消
            Hide();
        }
    }

    public void Show() {
        // A hide still pending from the last cancel would close the dialog again.
        StopCoroutine("HideAnim");
        gameObject.SetActive(true);
        StopCoroutine("ShowAnim");
        StartCoroutine("ShowAnim");
    }

    private IEnumerator ShowAnim() {
        myMaskTween.gameObject.SetActive(true);
        myMaskTween.PlayForward();
        // The panel appears only after the mask tween's full duration. Cancel becomes the selected
        // button only at that point.
        yield return new WaitForSeconds(myMaskTween.duration);
        base.Show();
        currentButton = myCancelBtn;
    }

    protected override void Hide() {
        base.Hide();
        currentButton = null;
        StopCoroutine("HideAnim");
        StartCoroutine("HideAnim");
    }

    private IEnumerator HideAnim() {
        // The mask starts reversing 0.3 s after Hide, and CancelBtnClick fires at the same moment.
        // The objects are deactivated once the reverse tween's duration has passed.
        yield return new WaitForSeconds(0.3f);

        myMaskTween.PlayReverse();
        if (CancelBtnClick != null) {
            CancelBtnClick();
        }

        yield return new WaitForSeconds(myMaskTween.duration);
        myMaskTween.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Reset() {
        // These are the panel's begin and end values: y -138 with width 1 at the start, and y -248
        // with width 235 at the end. They are assigned before base.Reset runs.
        myPanelBeginY = -138;
        myPanelBeginW = 1;
        myPanelEndY = -248f;
        myPanelEndW = 235;

        base.Reset();

        // A confirm that takes the player away closes the dialog here, without CancelBtnClick.
        currentButton = null;
        myMaskTween.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
