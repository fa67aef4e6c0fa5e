/*
 * Runs the bag window: Show opens it with a scale and alpha tween, fills the page, coin and
 * capacity labels, and hands each item record to a slot, while Hide plays the tweens backwards and
 * then deactivates the window. Clicking one of the six item buttons opens an ExpireCanvas and
 * remembers the chosen slot. When that canvas reports cancel, focus returns to the same slot. The
 * three category buttons act as a single selection that the level property reports, and Right on
 * the right-edge buttons passes control out through DirectionBeyond. Reset returns the tweens to
 * their hidden start.
 */
using UnityEngine;
using System.Collections;

public class BagPanel : DanceButtonPanel
{
	public TweenScale myTweenS;
	public TweenAlpha myTweenA;
	public DanceButton myTottalBtn;
	public DanceButton myDressBtn;
	public DanceButton myOrnamentBtn;
	public UILabel myBagShowTxt;
	public DanceButton myBagShowBtn;
	public BagItem[] myAllItems;
	public DanceButton[] myItemBtn;
	public DanceButton myPreviousBtn;
	public DanceButton myNextBtn;
	public UILabel myTurnIndexTxt;
	public UILabel myCoinTxt;
	public UILabel myDilatationTxt;
	public DanceButton myDilatationBtn;
	public ExpireCanvas myExpireCanvas;
	
	/// <summary>
	/// Page number reported by pageIndex; it starts at 1 and Reset sets it back to 1.
	/// </summary>
	int _pageIndex = 1;
	
	/// <summary>
	/// Category button currently marked selected; Start sets it to myTottalBtn, and level reads it.
	/// </summary>
	DanceButton selectedLevelBtn;
	
	/// <summary>
	/// Slot (0 to 5) of the last item button clicked, used to put focus back when the ExpireCanvas
	/// cancels.
	/// </summary>
	int selectItemIndex;
	
	void Start()
	{
		selectedLevelBtn = myTottalBtn;
		selectedLevelBtn.isSelect = true;
	}
	
	public void Show(DataClass.BagInfo data)
	{
		if (myTweenS.gameObject.activeSelf == false)
		{
			myTweenS.gameObject.SetActive(true);
			myTweenA.PlayForward();
			myTweenS.PlayForward();
		}
		else
		{
			// A close still under way is stopped and the bag opens again from where it got to.
			StopCoroutine("HideAnim");
			myTweenA.PlayForward();
			myTweenS.PlayForward();
		}
		// Focus starts on the first item slot each time the bag opens.
		SetButton(myItemBtn[0]);
		// Labels read as fractions: pageIndex 2 with pageTotal 5 gives "2/5", and volume 30 with a
		// MaxBagVolume of 60 gives "30/60".
		myTurnIndexTxt.text = data.pageIndex + "/" + data.pageTotal;
		myCoinTxt.text = GameVO.playerInfo.coin + "";
		myDilatationTxt.text = data.volume + "/" + GameVO.configInfo.MaxBagVolume;
		
		// data.allItems must have no more entries than myAllItems has slots, because each entry
		// goes into the slot with its own index.
		for (int i = 0, n = data.allItems.Count; i < n; i++)
		{
			myAllItems[i].SetData(data.allItems[i]);
		}
		
		// Slots past the last item are hidden: with 4 items and 6 slots, slots 0 to 3 get data and
		// slots 4 and 5 are hidden.
		for (int i = data.allItems.Count, n = myAllItems.Length; i < n; i++)
		{
			myAllItems[i].Hide();
		}
	}
	
	public void Hide()
	{
		// Stopping first keeps a single close running, so a second Hide restarts the wait instead
		// of stacking two deactivations.
		StopCoroutine("HideAnim");
		StartCoroutine("HideAnim");
	}
	
	IEnumerator HideAnim()
	{
		myTweenA.PlayReverse();
		myTweenS.PlayReverse();
		
		// Waits the length of the scale tween so the object turns off only after the shrink has
		// played.
		yield return new WaitForSeconds(myTweenS.duration);
		
		myTweenS.gameObject.SetActive(false);
	}

    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so enabling again does not
    /// attach a handler twice; a new button needs a line in both methods.
    /// </summary>
    void OnEnable()
    {
        myTottalBtn.onClick += DanceBtnClickHandler;
        myDressBtn.onClick += DanceBtnClickHandler;
        myOrnamentBtn.onClick += DanceBtnClickHandler;
        myBagShowBtn.onClick += DanceBtnClickHandler;
        myItemBtn[0].onClick += DanceBtnClickHandler;
        myItemBtn[1].onClick += DanceBtnClickHandler;
        myItemBtn[2].onClick += DanceBtnClickHandler;
        myItemBtn[3].onClick += DanceBtnClickHandler;
        myItemBtn[4].onClick += DanceBtnClickHandler;
        myItemBtn[5].onClick += DanceBtnClickHandler;
        myPreviousBtn.onClick += DanceBtnClickHandler;
        myNextBtn.onClick += DanceBtnClickHandler;
        myDilatationBtn.onClick += DanceBtnClickHandler;
		myExpireCanvas.CancelBtnClick += ExpireCanvasCancel;
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myTottalBtn.onClick -= DanceBtnClickHandler;
        myDressBtn.onClick -= DanceBtnClickHandler;
        myOrnamentBtn.onClick -= DanceBtnClickHandler;
        myBagShowBtn.onClick -= DanceBtnClickHandler;
        myItemBtn[0].onClick -= DanceBtnClickHandler;
        myItemBtn[1].onClick -= DanceBtnClickHandler;
        myItemBtn[2].onClick -= DanceBtnClickHandler;
        myItemBtn[3].onClick -= DanceBtnClickHandler;
        myItemBtn[4].onClick -= DanceBtnClickHandler;
        myItemBtn[5].onClick -= DanceBtnClickHandler;
        myPreviousBtn.onClick -= DanceBtnClickHandler;
        myNextBtn.onClick -= DanceBtnClickHandler;
        myDilatationBtn.onClick -= DanceBtnClickHandler;
		myExpireCanvas.CancelBtnClick -= ExpireCanvasCancel;
        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }
	
	void ExpireCanvasCancel()
	{
		SetButton(myItemBtn[selectItemIndex]);
	}
	
	protected override void BoardKeyDown(Interactive.KeyType keyType)
	{
		// myBagShowBtn, item slots 2 and 5, and myDilatationBtn count as the right edge. Right on
		// one of them passes the key and the button to DirectionBeyond when something listens,
		// clears focus and skips the base key handling.
		if (currentButton == myBagShowBtn || currentButton == myItemBtn[2] || 
			currentButton == myItemBtn[5] || currentButton == myDilatationBtn)
		{
			if (keyType == Interactive.KeyType.Right)
			{
				if (DirectionBeyond != null)
				{
				    DirectionBeyond(keyType, currentButton);
				}
				currentButton = null;
				return;
			}
		}
		
		base.BoardKeyDown(keyType);
	}
	
	protected override void DanceBtnClickHandler(GameObject button)
    {
        // The category buttons share one selection: the old button is unmarked before the new one
        // is marked and hovered.
        if (button == myTottalBtn.gameObject)
        {
			if (selectedLevelBtn != null)
			{
				selectedLevelBtn.isSelect = false;
			}
			selectedLevelBtn = myTottalBtn;
			myTottalBtn.isSelect = true;
			myTottalBtn.Hover(true);
        }
		else if (button == myDressBtn.gameObject)
		{
			if (selectedLevelBtn != null)
			{
				selectedLevelBtn.isSelect = false;
			}
			selectedLevelBtn = myDressBtn;
			myDressBtn.isSelect = true;
			myDressBtn.Hover(true);
		}
		else if (button == myOrnamentBtn.gameObject)
		{
			if (selectedLevelBtn != null)
			{
				selectedLevelBtn.isSelect = false;
			}
			selectedLevelBtn = myOrnamentBtn;
			myOrnamentBtn.isSelect = true;
			myOrnamentBtn.Hover(true);
		}
		else if (button == myBagShowBtn.gameObject)
		{
			myBagShowBtn.Hover(true);
		}
		else if (button == myItemBtn[0].gameObject)
		{
			// Focus is cleared while the ExpireCanvas is open, and ExpireCanvasCancel restores it
			// from selectItemIndex.
			selectItemIndex = 0;
			myExpireCanvas.Show();
			currentButton = null;
		}
		else if (button == myItemBtn[1].gameObject)
		{
			selectItemIndex = 1;
			myExpireCanvas.Show();
			currentButton = null;
		}
		else if (button == myItemBtn[2].gameObject)
		{
			selectItemIndex = 2;
			myExpireCanvas.Show();
			currentButton = null;
		}
		else if (button == myItemBtn[3].gameObject)
		{
			selectItemIndex = 3;
			myExpireCanvas.Show();
			currentButton = null;
		}
		else if (button == myItemBtn[4].gameObject)
		{
			selectItemIndex = 4;
			myExpireCanvas.Show();
			currentButton = null;
		}
		else if (button == myItemBtn[5].gameObject)
		{
			selectItemIndex = 5;
			myExpireCanvas.Show();
			currentButton = null;
		}
		else if (button == myPreviousBtn.gameObject)
		{
			myPreviousBtn.Hover(true);
		}
		else if (button == myNextBtn.gameObject)
		{
			myNextBtn.Hover(true);
		}
		else if (button == myDilatationBtn.gameObject)
		{
			myDilatationBtn.Hover(true);
		}
    }
	
	public void Reset()
	{
		_pageIndex = 1;
		
		// Scale and panel alpha are zeroed by hand as well as rewinding the tweens, so the next
		// Show plays forward from a fully hidden start.
		myTweenS.transform.localScale = Vector3.zero;
		myTweenA.GetComponent<UIPanel>().alpha = 0;
		myTweenS.ResetToBeginning();
		myTweenA.ResetToBeginning();
		// Deactivating this object also runs OnDisable, which removes the click and key handlers.
		gameObject.SetActive(false);
	}
	
	public int level
	{
		get
		{
			// Maps the selected category to a number: myDressBtn gives 1, myOrnamentBtn gives 2,
			// and myTottalBtn or no selection gives 0.
			if (selectedLevelBtn == myDressBtn)
			{
				return 1;
			}
			else if (selectedLevelBtn == myOrnamentBtn)
			{
				return 2;
			}
			else
			{
				return 0;
			}
		}
	}
	
	public int group
	{
		get
		{
			// Always 1; no field feeds it.
			return 1;
		}
	}
	
	public int pageIndex
	{
		get
		{
			return _pageIndex;
		}
	}
}
