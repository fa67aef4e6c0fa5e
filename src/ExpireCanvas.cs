/*
 * Runs the dialog opened from a bag item, which offers renew, delete or exit. Show fades a mask in
 * and then opens the panel with focus on renew. Renew or delete closes this panel but keeps the
 * mask up, then opens RenewCanvas or DeleteCanvas. The close callbacks wired in Start bring this
 * panel back with focus on the button that was used. Exit runs Hide, which fades the mask out,
 * raises CancelBtnClick and deactivates everything.
 */
using UnityEngine;
using System.Collections;

public class ExpireCanvas : DanceTipPanel
{
	public System.Action CancelBtnClick;
	public TweenAlpha myMaskTween;
	public DanceButton myRenewBtn;
	public DanceButton myDeleteBtn;
	public DanceButton myExitBtn;
	public RenewCanvas myRenewCanvas;
	public DeleteCanvas myDeleteCanvas;
	
	void Awake()
	{
		myPanelBeginY = 0;
		myPanelBeginW = 1;
		myPanelEndY = 0;
		myPanelEndW = 520;
	}

    void Start()
	{
		// Each sub-dialog gets the handler that reopens this panel when the sub-dialog closes.
		myRenewCanvas.Init(RenewCloseHandler);
		myDeleteCanvas.Init(DeleteCloseHandler);
	}
	
    void OnEnable()
    {
		myRenewBtn.onClick += DanceBtnClickHandler;
		myDeleteBtn.onClick += DanceBtnClickHandler;
		myExitBtn.onClick += DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myRenewBtn.onClick -= DanceBtnClickHandler;
		myDeleteBtn.onClick -= DanceBtnClickHandler;
		myExitBtn.onClick -= DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (button == myRenewBtn.gameObject)
        {
			// Calls base.Hide rather than Hide, so the mask stays up and CancelBtnClick does not
			// fire while the sub-dialog is in front; HideGO then turns this object off after 0.3
			// s.
			base.Hide();
			StopCoroutine("HideGO");
			StartCoroutine("HideGO");
			
			myRenewCanvas.Show();
			
			currentButton = null;
			myRenewBtn.Hover(true);
        }
		else if (button == myDeleteBtn.gameObject)
		{
			base.Hide();
			StopCoroutine("HideGO");
			StartCoroutine("HideGO");
			
			myDeleteCanvas.Show();
			
			currentButton = null;
			myDeleteBtn.Hover(true);
		}
		else if (button == myExitBtn.gameObject)
		{
			Hide();
		}
    }
	
	IEnumerator HideGO()
	{
		yield return new WaitForSeconds(0.3f);
		gameObject.SetActive(false);
	}
	
	void RenewCloseHandler()
	{
		gameObject.SetActive(true);
		base.Show();
		SetButton(myRenewBtn);
	}
	
	void DeleteCloseHandler()
	{
		gameObject.SetActive(true);
		base.Show();
		SetButton(myDeleteBtn);
	}
	
	public void Show()
	{
		// The object must be active before StartCoroutine, because Unity does not start coroutines
		// on an inactive object.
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
		
		// Focus lands on renew only after the mask fade and base.Show have begun.
		currentButton = myRenewBtn;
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
		
		// Raised after the 0.3 s wait, as the mask starts fading, so a listener such as the bag
		// panel can restore its own focus.
		if (CancelBtnClick != null)
		{
			CancelBtnClick();
		}
		
		yield return new WaitForSeconds(myMaskTween.duration);
		
		myMaskTween.gameObject.SetActive(false);
		gameObject.SetActive(false);
	}
}
