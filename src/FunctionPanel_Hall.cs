/*
 * Drives the hall's row of rank, info and switch buttons under key-driven focus, and gives focus
 * back to the right button when a child panel closes. A click on rank or info shows a notice tip
 * and keeps focus on that button. The switch button clears focus and opens the exit panel.
 * Subscriptions exist only between OnEnable and OnDisable, so an inactive row ignores board keys
 * and child-panel events.
 */
using UnityEngine;

public class FunctionPanel_Hall : DanceButtonPanel {

    public DanceButton myRankBtn;

    public DanceButton myInfoBtn;

    public DanceButton mySwitchBtn;

    public InfoPanel myInfoPanel;

    public RankPanel myRankPanel;

    public GameExitPanel myExitPanel;

    public void Hide() {

        // Clears focus and resets the info, rank and exit panels before the row itself goes
        // inactive.
        Reset();

        gameObject.SetActive(false);
    }

    void OnEnable() {

        myRankBtn.onClick += DanceBtnClickHandler;

        myInfoBtn.onClick += DanceBtnClickHandler;

        mySwitchBtn.onClick += DanceBtnClickHandler;

        myInfoPanel.ExitBtnClick += InfoExitHandler;

        myRankPanel.ExitBtnClick += RankExitHandler;

        myExitPanel.CancelBtnClick += ExitPanelCancelClick;

        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable() {

        myRankBtn.onClick -= DanceBtnClickHandler;

        myInfoBtn.onClick -= DanceBtnClickHandler;

        mySwitchBtn.onClick -= DanceBtnClickHandler;

        myInfoPanel.ExitBtnClick -= InfoExitHandler;

        myRankPanel.ExitBtnClick -= RankExitHandler;

        myExitPanel.CancelBtnClick -= ExitPanelCancelClick;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;

    }

    /// <summary>
    /// Each close or cancel handler puts focus back on the button that opened that panel.
    /// </summary>
    void InfoExitHandler() {

        SetButton(myInfoBtn);

    }

    void RankExitHandler() {

        SetButton(myRankBtn);

    }

    void ExitPanelCancelClick() {

        SetButton(mySwitchBtn);

    }

    protected override void BoardKeyDown(Interactive.KeyType keyType) {
        // Left while rank has focus, or Down while any button has focus, hands focus out of this
        // row through DirectionBeyond, passing the key and the button that had focus. Focus is
        // then cleared here. Every other key, and Down with nothing focused, goes to the base
        // panel's own navigation.
        if ((currentButton == myRankBtn && keyType == Interactive.KeyType.Left) || (currentButton != null && keyType == Interactive.KeyType.Down)) {
            if (DirectionBeyond != null) {
                DirectionBeyond(keyType, currentButton);
            }
            currentButton = null;
        }
        else {
            base.BoardKeyDown(keyType);
        }

    }

    protected override void DanceBtnClickHandler(GameObject button) {
        if (button == myRankBtn.gameObject) {

            TipCanvas.instance.Show((int)TipCanvas.TipType.NoticePanel);

            currentButton = myRankBtn;

        } else if(button ==myInfoBtn.gameObject) {

            TipCanvas.instance.Show((int)TipCanvas.TipType.NoticePanel);

            currentButton = myInfoBtn;

        } else if(button == mySwitchBtn.gameObject) {

            currentButton = null;

            myExitPanel.Show();
        }
    }

    public void Reset() {
        currentButton = null;

        myInfoPanel.Reset();

        myRankPanel.Reset();

        myExitPanel.Reset();
    }
}
