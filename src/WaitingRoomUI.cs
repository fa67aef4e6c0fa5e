/*
 * Runs a waiting-room screen that hands keyboard focus between neighbouring widgets and opens an
 * exit panel. Show activates the object and resets the select panel. While it is active, handlers
 * listen to the music player, the function buttons, the select panel and the exit panel. A
 * direction press past one widget's edge moves focus to a fixed button on the next widget. For
 * example, Right past the music player lands on the rank button.
 */
using UnityEngine;
using System;

/// <summary>
/// 准备界面脚本
/// </summary>
public class WaitingRoomUI : MonoBehaviour {

    public FunctionBtns_WaitingRoom myFunctionBtns;
    public SelectPanel mySelectPanel;
    public GameExitPanel myExitPanel;

    public void Show()
    {
        gameObject.SetActive(true);
        Reset();
    }


    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // MusicPlayer is reached through its static instance, so that instance must exist before
        // this object is enabled.
        MusicPlayer.instance.DirectionBeyond += MusicPlayerKeyBeyond;
        myFunctionBtns.BtnClick += FunctionBtnsBtnClick;
        myFunctionBtns.DirectionBeyond += FunctionBtnsKeyBeyond;
        mySelectPanel.DirectionBeyond += SelectPanelKeyBeyond;
        myExitPanel.CancelBtnClick += ExitPanelCancelClick;
    }

    private void OnDisable()
    {
        // Each removal mirrors an OnEnable subscription, so no handler runs while the screen is
        // inactive.
        MusicPlayer.instance.DirectionBeyond -= MusicPlayerKeyBeyond;
        myFunctionBtns.BtnClick -= FunctionBtnsBtnClick;
        myFunctionBtns.DirectionBeyond -= FunctionBtnsKeyBeyond;
        mySelectPanel.DirectionBeyond -= SelectPanelKeyBeyond;
        myExitPanel.CancelBtnClick -= ExitPanelCancelClick;
    }

    private void MusicPlayerKeyBeyond(Interactive.KeyType type, DanceButton fromButton)
    {
        if (type == Interactive.KeyType.Right)
        {
            myFunctionBtns.SetButton(myFunctionBtns.myRankBtn);
        }
    }

    /// <summary>
    /// Only Left leaves the function buttons; focus then goes to the music player's mute button.
    /// </summary>
    private void FunctionBtnsKeyBeyond(Interactive.KeyType type, DanceButton fromButton)
    {
        if (type == Interactive.KeyType.Left)
        {
            MusicPlayer.instance.SetButton(MusicPlayer.instance.myMuteBtn);
        }
    }

    private void SelectPanelKeyBeyond(Interactive.KeyType type, DanceButton fromButton)
    {
        if (type == Interactive.KeyType.Up)
        {
            myFunctionBtns.SetButton(myFunctionBtns.myShopBtn);
        }
    }

    private void FunctionBtnsBtnClick(FunctionBtns_WaitingRoom.Type type)

    {
        switch (type)
        {
            case FunctionBtns_WaitingRoom.Type.bag:
                break;
            case FunctionBtns_WaitingRoom.Type.home:
                myExitPanel.Show();
                break;
            case FunctionBtns_WaitingRoom.Type.rank:
                break;
            case FunctionBtns_WaitingRoom.Type.shop:


                break;
        }
    }

    private void ExitPanelCancelClick()
    {
        // Cancelling the exit panel puts focus back on the home button that opened it.
        myFunctionBtns.SetButton(myFunctionBtns.myHomeBtn);
    }

    /// <summary>
    /// Show calls this on every appearance.
    /// </summary>
    private void Reset()
    {
        mySelectPanel.Reset();
    }

}
