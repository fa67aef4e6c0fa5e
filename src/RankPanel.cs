/*
 * Runs the ranking window. Show resets the info popup, fades a mask in, scales the window up with
 * focus on exit, and marks the all-time tab as selected. Exit plays these steps in reverse, raises
 * ExitBtnClick as the mask fades, and deactivates the window. The all-time and week tabs form one
 * selection. The six item buttons open the RankInfoCanvas, and every press after the first since
 * the last Show closes and reopens it.
 */
using UnityEngine;
using System.Collections;

public class RankPanel : DanceButtonPanel
{
	public System.Action ExitBtnClick;
	public TweenScale myTweenS;
	public TweenAlpha myMaskTween;
	public DanceButton myExitBtn;
	public DanceButton myAllRankBtn;
	public DanceButton myWeekRankBtn;
	public UILabel myRankTxt;
	public RankItem[] myAllItems;
	public DanceButton[] myItemBtns;
	public DanceButton myPreviousBtn;
	public DanceButton myNextBtn;
	public UILabel myTurnIndexTxt;
	public RankInfoCanvas myRankInfoCanvas;
	
	/// <summary>
	/// True from Show until the first item press; while it is true, RankInfoAnim shows the info
	/// canvas without hiding it first.
	/// </summary>
	bool isInfoFirst;
	
	DanceButton selectedBtn;
	
	public void Show()
	{
		// Each Show starts with no info popup open, so the next item press shows it directly.
		isInfoFirst = true;
		myRankInfoCanvas.Reset();
		
		gameObject.SetActive(true);
		
		StopCoroutine("ShowAnim");
		StartCoroutine("ShowAnim");
		// The tab picked last time is unmarked, so only the all-time tab is selected on open.
		if (selectedBtn != null)
		{
			selectedBtn.isSelect = false;
		}
		selectedBtn = myAllRankBtn;
		selectedBtn.isSelect = true;
	}
	
	IEnumerator ShowAnim()
	{
		myMaskTween.gameObject.SetActive(true);
		myMaskTween.PlayForward();
		yield return new WaitForSeconds(myMaskTween.duration);
		
		myTweenS.PlayForward();
		
		// Focus is set only once the mask has finished fading and the scale-up has started.
		currentButton = myExitBtn;
	}
	
	void Hide()
	{
		StopCoroutine("HideAnim");
		StartCoroutine("HideAnim");
	}
	
	IEnumerator HideAnim()
	{
		// Cleared here as well as in the exit click, so the panel closes with no focus whatever
		// path calls Hide.
		currentButton = null;
		
		myTweenS.PlayReverse();

		yield return new WaitForSeconds(myTweenS.duration);
		
		myMaskTween.PlayReverse();
		
		// Listeners are told when the mask starts to fade, one scale-tween length after Hide, not
		// after the object is off.
		if (ExitBtnClick != null)
		{
			ExitBtnClick();
		}
		
		yield return new WaitForSeconds(myMaskTween.duration);
		
		myMaskTween.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
	
	public void Reset()
	{
		// Only the scale tween is rewound here; the mask keeps whatever state ShowAnim or HideAnim
		// left it in.
		myTweenS.transform.localScale = Vector3.zero;
		myTweenS.ResetToBeginning();
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Each subscription has a matching removal in OnDisable, so enabling again does not attach a
    /// handler twice.
    /// </summary>
    void OnEnable()
    {
		myExitBtn.onClick += DanceBtnClickHandler;
		myAllRankBtn.onClick += DanceBtnClickHandler;
		myWeekRankBtn.onClick += DanceBtnClickHandler;
		myItemBtns[0].onClick += DanceBtnClickHandler;
		myItemBtns[1].onClick += DanceBtnClickHandler;
		myItemBtns[2].onClick += DanceBtnClickHandler;
		myItemBtns[3].onClick += DanceBtnClickHandler;
        myItemBtns[4].onClick += DanceBtnClickHandler;
        myItemBtns[5].onClick += DanceBtnClickHandler;
		myPreviousBtn.onClick += DanceBtnClickHandler;
		myNextBtn.onClick += DanceBtnClickHandler;
		
		Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
		myExitBtn.onClick -= DanceBtnClickHandler;
		myAllRankBtn.onClick -= DanceBtnClickHandler;
		myWeekRankBtn.onClick -= DanceBtnClickHandler;
		myItemBtns[0].onClick -= DanceBtnClickHandler;
		myItemBtns[1].onClick -= DanceBtnClickHandler;
		myItemBtns[2].onClick -= DanceBtnClickHandler;
		myItemBtns[3].onClick -= DanceBtnClickHandler;
		myItemBtns[4].onClick -= DanceBtnClickHandler;
		myItemBtns[5].onClick -= DanceBtnClickHandler;
        myPreviousBtn.onClick -= DanceBtnClickHandler;
        myNextBtn.onClick -= DanceBtnClickHandler;
		
		Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (button == myExitBtn.gameObject)
        {
			currentButton = null;
			Hide();
        }
		else if (button == myAllRankBtn.gameObject)
		{
			if (selectedBtn != null)
			{
				selectedBtn.isSelect = false;
			}
			selectedBtn = myAllRankBtn;
			selectedBtn.isSelect = true;
			myAllRankBtn.Hover(true);
		}
		else if (button == myWeekRankBtn.gameObject)
		{
			if (selectedBtn != null)
			{
				selectedBtn.isSelect = false;
			}
			selectedBtn = myWeekRankBtn;
			selectedBtn.isSelect = true;
			myWeekRankBtn.Hover(true);
		}
		else if (button == myItemBtns[0].gameObject)
		{
			// Stopping first drops a pending reopen from an earlier press. isInfoFirst is cleared
			// only after the start, because StartCoroutine runs the coroutine up to its first
			// yield at once, so the first press still sees true and shows the popup directly.
			StopCoroutine("RankInfoAnim");
			StartCoroutine("RankInfoAnim");
			myItemBtns[0].Hover(true);
			isInfoFirst = false;
		}
		else if (button == myItemBtns[1].gameObject)
		{
			StopCoroutine("RankInfoAnim");
			StartCoroutine("RankInfoAnim");
			myItemBtns[1].Hover(true);
			isInfoFirst = false;
		}
		else if (button == myItemBtns[2].gameObject)
		{
			StopCoroutine("RankInfoAnim");
			StartCoroutine("RankInfoAnim");
			myItemBtns[2].Hover(true);
			isInfoFirst = false;
		}
		else if (button == myItemBtns[3].gameObject)
		{
			StopCoroutine("RankInfoAnim");
			StartCoroutine("RankInfoAnim");
			myItemBtns[3].Hover(true);
			isInfoFirst = false;
		}
		else if (button == myItemBtns[4].gameObject)
		{
			StopCoroutine("RankInfoAnim");
			StartCoroutine("RankInfoAnim");
			myItemBtns[4].Hover(true);
			isInfoFirst = false;
		}
		else if (button == myItemBtns[5].gameObject)
		{
			StopCoroutine("RankInfoAnim");
			StartCoroutine("RankInfoAnim");
			myItemBtns[5].Hover(true);
			isInfoFirst = false;
		}
		else if (button == myPreviousBtn.gameObject)
		{
			myPreviousBtn.Hover(true);
		}
		else if (button == myNextBtn.gameObject)
		{
			myNextBtn.Hover(true);
		}
    }
	
	IEnumerator RankInfoAnim()
	{
		// On later presses the canvas is hidden and shown again 0.1 s later; for example, moving
		// from item 1 to item 3 closes and reopens it.
		if (isInfoFirst == false)
		{
			myRankInfoCanvas.Hide();
			yield return new WaitForSeconds(0.1f);
		}
		myRankInfoCanvas.Show();
	}
}
