/*
 * Runs the partner and exit buttons of the in-game menu on top of DanceButtonPanel. Click and
 * board-key handlers are attached only while the panel is enabled. The partner button only shows
 * its hover state. The exit button clears the selection and raises ExitBtnClick for whoever owns
 * the panel.
 */
using UnityEngine;
using DataClass;

public class GameBtnsPanel : DanceButtonPanel {

    public System.Action ExitBtnClick;

    public DanceButton myPartnerBtn;
    public DanceButton myExitBtn;

    void Start() {
        Reset();
    }

    /// <summary>
    /// Handlers are added here and removed in OnDisable, so they are never attached twice when the
    /// panel is re-enabled.
    /// </summary>
    void OnEnable() {
        myPartnerBtn.onClick += DanceBtnClickHandler;
        myExitBtn.onClick += DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable() {
        myPartnerBtn.onClick -= DanceBtnClickHandler;
        myExitBtn.onClick -= DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    protected override void DanceBtnClickHandler(GameObject button) {
        if (button == myPartnerBtn.gameObject) {
            myPartnerBtn.Hover(true);
        } else if (button == myExitBtn.gameObject) {
            currentButton = null;
            if (ExitBtnClick != null) {
                ExitBtnClick();
            }
        }
    }

    private void Reset() {
        if (currentButton != null) {
            currentButton = null;
        }
        // Start calls this, so the partner button is the first selection.
        currentButton = myPartnerBtn;
    }
}
