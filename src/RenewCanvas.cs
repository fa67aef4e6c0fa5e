/*
 * Runs the renew dialog with time, renew and cancel buttons. Show clears the not-enough-coin icon
 * and focuses renew. Cancel closes the dialog, calls the Init callback at once and deactivates it
 * after 0.3 s.
 */
using UnityEngine;
using System.Collections;

public class RenewCanvas : DanceTipPanel
{
	System.Action Close;
	
	public UILabel myNameTxt;
	public UILabel myTimeTxt;
	public DanceButton myTimeBtn;
	public UILabel myCoinTxt;
	public GameObject myNotEnoughCoinIcon;
	public DanceButton myRenewBtn;
	public DanceButton myCancelBtn;
	
	void Awake()
	{
		myPanelBeginY = 0;
		myPanelBeginW = 1;
		myPanelEndY = 0;
		myPanelEndW = 430;
	}
	
	/// <summary>
	/// Stores the callback that Hide invokes; with none set, Hide just closes.
	/// </summary>
	public void Init(System.Action Close)
	{
		this.Close = Close;
	}
	
    void OnEnable()
    {
        myTimeBtn.onClick += DanceBtnClickHandler;
		myRenewBtn.onClick += DanceBtnClickHandler;
		myCancelBtn.onClick += DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myTimeBtn.onClick -= DanceBtnClickHandler;
		myRenewBtn.onClick -= DanceBtnClickHandler;
		myCancelBtn.onClick -= DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (button == myTimeBtn.gameObject)
        {
			myTimeBtn.Hover(true);
        }
		else if (button == myRenewBtn.gameObject)
		{
			myRenewBtn.Hover(true);
		}
		else if (button == myCancelBtn.gameObject)
		{
			Hide();
		}
    }

    public void Show()
	{
		// The coin warning is switched off on every open, so each opening starts without it.
		myNotEnoughCoinIcon.SetActive(false);
		
		// Activated before base.Show so that OnEnable attaches the button and key handlers first.
		gameObject.SetActive(true);
		base.Show();
		SetButton(myRenewBtn);
	}
	
	protected override void Hide()
	{
		base.Hide();
		currentButton = null;
		
		// Called before the 0.3 s wait, so ExpireCanvas's handler reactivates that panel while
		// this dialog is still closing.
		if (Close != null)
		{
			Close();
		}
		
		StopCoroutine("HideAnim");
		StartCoroutine("HideAnim");
	}
	
	IEnumerator HideAnim()
	{
		yield return new WaitForSeconds(0.3f);
		
		gameObject.SetActive(false);
	}
}
