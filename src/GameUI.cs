/*
 * Routes in-game calls to the score, state and end panels. It also links the buttons panel with
 * the exit dialog: the exit button opens the dialog, and cancelling it puts focus back on that
 * exit button.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {

    public GameScorePanel myScorePanel;

    public GameStatePanel myStatePanel;

    public GameEndPanel myGameEndPanel;

    public GameBtnsPanel myBtnsPanel;

    public GameExitPanel myExitPanel;

    void OnEnable() {
        myBtnsPanel.ExitBtnClick += BtnsPanelExitClick;
        myExitPanel.CancelBtnClick += ExitPanelCancelClick;
    }

    void OnDisable() {
        myBtnsPanel.ExitBtnClick -= BtnsPanelExitClick;
        myExitPanel.CancelBtnClick -= ExitPanelCancelClick;
    }

    void BtnsPanelExitClick() {
        myExitPanel.Show();
    }

    void ExitPanelCancelClick() {
        myBtnsPanel.SetButton(myBtnsPanel.myExitBtn);
    }

    public void SetScore(int score, KeyIconData.ResultType resultType) {

        myScorePanel.SetScore(score, resultType);

    }

    public void TimeCountBegin() {

        myStatePanel.TimeCountBegin();

    }

    public void GameEnd(DataClass.GameEnd data) {

        myGameEndPanel.Show(data);

    }



}
