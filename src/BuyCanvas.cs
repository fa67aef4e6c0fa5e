/*
 * Runs a purchase dialog with a dimming mask. Show resets the coin warning, fades the mask in,
 * waits for the fade to finish, then opens the base panel with focus on the buy button. Hide
 * closes the base panel and drops focus at once. After a short pause it fades the mask out, raises
 * CancelBtnClick, and deactivates the object when the fade ends. Buttons and board keys are hooked
 * only while the object is enabled. Clicking time, count or buy only hovers that button; only
 * cancel changes state.
 */
using UnityEngine;
using System.Collections;

public class BuyCanvas : DanceTipPanel {

    public System.Action CancelBtnClick;
    
    public TweenAlpha myMaskTween;

    public UILabel myNameTxt;
    public UILabel myTimeTxt;
    public DanceButton myTimeBtn;
    public UILabel myNumTxt;
    public DanceButton myNumBtn;
    public UILabel myCoinTxt;
    public DanceButton myBuyBtn;
    public DanceButton myCancelBtn;
    public GameObject myCoinWarning;


    // Use this for initialization
    void Awake () {
        myPanelBeginY = 0f;
        myPanelBeginW = 1f;
        myPanelEndY = 0f;
        // Only the end width differs from the join dialog, which uses 370.
        myPanelEndW = 520f;
	}

    void OnEnable()
    {
        myTimeBtn.onClick += DanceBtnClickHandler;
        myNumBtn.onClick += DanceBtnClickHandler;
        myBuyBtn.onClick += DanceBtnClickHandler;
        myCancelBtn.onClick += DanceBtnClickHandler;

        // The subscription is removed in OnDisable, so once HideAnim deactivates the dialog, board
        // keys no longer reach it.
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myTimeBtn.onClick -= DanceBtnClickHandler;
        myNumBtn.onClick -= DanceBtnClickHandler;
        myBuyBtn.onClick -= DanceBtnClickHandler;
        myCancelBtn.onClick -= DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (button == myTimeBtn.gameObject)
        {
            myTimeBtn.Hover(true);
        }
        else if (button == myNumBtn.gameObject)
        {
            myNumBtn.Hover(true);
        }
        else if (button == myBuyBtn.gameObject)
        {
            myBuyBtn.Hover(true);
        }
        else if (button == myCancelBtn.gameObject)
        {
            Hide();
        }
    }

    public void Show()
    {
        // The warning is hidden again on every open, whatever the last purchase left showing.
        myCoinWarning.SetActive(false);

        gameObject.SetActive(true);
        // Stopping by name first keeps a second Show from running two copies of the animation,
        // or a close still under way from deactivating the dialog.
        StopCoroutine("HideAnim");
        StopCoroutine("ShowAnim");
        StartCoroutine("ShowAnim");
    }

    IEnumerator ShowAnim()
    {
        myMaskTween.gameObject.SetActive(true);
        myMaskTween.PlayForward();
        yield return new WaitForSeconds(myMaskTween.duration);
        // The base panel opens only after the mask has fully faded in; focus goes to myBuyBtn
        // after that.
        base.Show();
        currentButton = myBuyBtn;
    }

    protected override void Hide()
    {
        base.Hide();
        // Focus is dropped as soon as Hide runs, before the 0.3 s pause that comes ahead of the
        // fade-out.
        currentButton = null;
        StopCoroutine("HideAnim");
        StartCoroutine("HideAnim");
    }

    IEnumerator HideAnim()
    {
        yield return new WaitForSeconds(0.3f);
        myMaskTween.PlayReverse();

        // MarketPanel listens here to put focus back on the goods slot that opened the dialog;
        // listeners run while the mask is still fading out.
        if (CancelBtnClick != null)
        {
            CancelBtnClick();
        }
     
        yield return new WaitForSeconds(myMaskTween.duration);
        myMaskTween.gameObject.SetActive(false);
        // Deactivating also triggers OnDisable, which unhooks the buttons and the board keys.
        gameObject.SetActive(false);
    }
}
