/*
 * Runs a small confirm dialog that opens with focus on the delete button. On cancel it closes,
 * calls the callback given to Init and deactivates itself 0.3 s later.
 */
using UnityEngine;
using System.Collections;

public class DeleteCanvas : DanceTipPanel
{
	System.Action Close;
	
	public DanceButton myDeleteBtn;
	public DanceButton myCancelBtn;
	
	void Awake()
	{
		myPanelBeginY = 0;
		myPanelBeginW = 1;
		myPanelEndY = 0;
		myPanelEndW = 430;
	}
	
	public void Init(System.Action Close)
	{
		this.Close = Close;
	}

    void OnEnable()
    {
        myDeleteBtn.onClick += DanceBtnClickHandler;
		myCancelBtn.onClick += DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myDeleteBtn.onClick -= DanceBtnClickHandler;
		myCancelBtn.onClick -= DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (button == myDeleteBtn.gameObject)
        {
			myDeleteBtn.Hover(true);
        }
		else if (button == myCancelBtn.gameObject)
		{
			Hide();
		}
    }
	
	public void Show()
	{
		// The object is activated before base.Show so that OnEnable hooks up the buttons and keys,
		// and so that the hide coroutine can later run on it.
		gameObject.SetActive(true);
		base.Show();
		SetButton(myDeleteBtn);
	}
	
	protected override void Hide()
	{
		base.Hide();
		currentButton = null;
		
		// Close runs at once, before the 0.3 s wait, so the owner can reopen while this dialog is
		// still closing.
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
