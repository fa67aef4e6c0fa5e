/*
 * Shop page with a category row, six goods slots, paging buttons, a coin label and a buy dialog.
 * Show takes a server MarketInfo: it plays the open tweens only if the page is not already
 * showing, fills one Goods per item, hides the rest, and focuses the first slot. Clicking a slot
 * records its index, opens the buy dialog and drops focus; the dialog's CancelBtnClick later puts
 * focus back on that slot. MajorPanel reads the chosen category and page through level and
 * pageIndex when it builds a request.
 */
using UnityEngine;
using System.Collections;
using DataClass;
using static Interactive;

public class MarketPanel : DanceButtonPanel {

    public TweenScale myTweenS;
    public TweenAlpha myTweenA;

    public DanceButton myTottalBtn;
    public DanceButton myNewBtn;
    public DanceButton myDressBtn;
    public DanceButton myOrnamentBtn;

    public UILabel myCoinTxt;

    public Goods[] myAllGoods;
    public DanceButton[] myGoodsBtn;

    public DanceButton myPreviousBtn;
    public DanceButton myNextBtn;
    public UILabel myTurnIndexTxt;

    public BuyCanvas myBuyCanvas;

    /// <summary>
    /// The category button marked with isSelect; every switch clears the old mark before setting
    /// the new one.
    /// </summary>
    DanceButton selectedLevelBtn;
    /// <summary>
    /// Index, from 0 to 5, of the goods slot that opened the buy dialog.
    /// </summary>
    int selectItemIndex;
    /// <summary>
    /// Starts at 1, Reset sets it back to 1, and pageIndex exposes it.
    /// </summary>
    int _pageIndex = 1;

    void Start()
    {
        // Start marks the total button, so level reads 0 before any category is clicked.
        selectedLevelBtn = myTottalBtn;
        selectedLevelBtn.isSelect = true;
    }

    public void Show(MarketInfo data)
    {
        // The tweens restart only when their object is inactive, so refreshing an open page does
        // not replay the opening animation.
        if (!myTweenS.gameObject.activeSelf)
        {
            myTweenS.gameObject.SetActive(true);
            myTweenA.PlayForward();
            myTweenS.PlayForward();
        }

        SetButton(myGoodsBtn[0]);
        // For example, page 2 of 5 shows "2/5".
        myTurnIndexTxt.text = data.pageIndex + "/" + data.pageTotal;
        myCoinTxt.text = GameVO.playerInfo.coin.ToString();

        // Item i fills slot i, so the server list must hold no more items than myAllGoods.Length.
        for (int i = 0, imax = data.allItems.Count; i < imax; i++)
        {
            myAllGoods[i].SetData(data.allItems[i]);
        }
        // Slots past the item count are hidden; with six slots and four items, slots 4 and 5 are
        // hidden.
        for (int i = data.allItems.Count, imax = myAllGoods.Length; i < imax; i++)
        {
            myAllGoods[i].Hide();
        }
    }

    public void Hide()
    {
        StopCoroutine("HideAnim");
        StartCoroutine("HideAnim");
    }

    IEnumerator HideAnim()
    {
        myTweenA.PlayReverse();
        myTweenS.PlayReverse();
        // Waiting for the scale tween to finish before deactivating keeps Show's activeSelf check
        // false until the close animation has ended.
        yield return new WaitForSeconds(myTweenS.duration);
        myTweenS.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        myTottalBtn.onClick += DanceBtnClickHandler;
        myNewBtn.onClick += DanceBtnClickHandler;
        myDressBtn.onClick += DanceBtnClickHandler;
        myOrnamentBtn.onClick += DanceBtnClickHandler;
        // The six slots are wired one by one, so myGoodsBtn must hold at least six buttons.
        myGoodsBtn[0].onClick += DanceBtnClickHandler;
        myGoodsBtn[1].onClick += DanceBtnClickHandler;
        myGoodsBtn[2].onClick += DanceBtnClickHandler;
        myGoodsBtn[3].onClick += DanceBtnClickHandler;
        myGoodsBtn[4].onClick += DanceBtnClickHandler;
        myGoodsBtn[5].onClick += DanceBtnClickHandler;
        myPreviousBtn.onClick += DanceBtnClickHandler;
        myNextBtn.onClick += DanceBtnClickHandler;
        myBuyCanvas.CancelBtnClick += BuyCanvasCancel;

        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myTottalBtn.onClick -= DanceBtnClickHandler;
        myNewBtn.onClick -= DanceBtnClickHandler;
        myDressBtn.onClick -= DanceBtnClickHandler;
        myOrnamentBtn.onClick -= DanceBtnClickHandler;
        myGoodsBtn[0].onClick -= DanceBtnClickHandler;
        myGoodsBtn[1].onClick -= DanceBtnClickHandler;
        myGoodsBtn[2].onClick -= DanceBtnClickHandler;
        myGoodsBtn[3].onClick -= DanceBtnClickHandler;
        myGoodsBtn[4].onClick -= DanceBtnClickHandler;
        myGoodsBtn[5].onClick -= DanceBtnClickHandler;
        myPreviousBtn.onClick -= DanceBtnClickHandler;
        myNextBtn.onClick -= DanceBtnClickHandler;
        myBuyCanvas.CancelBtnClick -= BuyCanvasCancel;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    private void BuyCanvasCancel()
    {
        // Focus goes back to the slot stored when the dialog was opened.
        SetButton(myGoodsBtn[selectItemIndex]);
    }

    protected override void BoardKeyDown(KeyType keyType)
    {
        // Right from the ornament button, slot 2 or slot 5 is forwarded to DirectionBeyond;
        // MajorPanel then moves focus to the market button, and this panel drops its own focus.
        if (currentButton == myOrnamentBtn && keyType == KeyType.Right)
        {
            if (DirectionBeyond != null)
            {
                DirectionBeyond(keyType, currentButton);
            }
            currentButton = null;
        }
        else if (currentButton == myGoodsBtn[2] && keyType == KeyType.Right)
        {
            if (DirectionBeyond != null)
            {
                DirectionBeyond(keyType, currentButton);
            }
            currentButton = null;
        }
        else if (currentButton == myGoodsBtn[5] && keyType == KeyType.Right)
        {
            if (DirectionBeyond != null)
            {
                DirectionBeyond(keyType, currentButton);
            }
            currentButton = null;
        }
        else
        {
            base.BoardKeyDown(keyType);
        }
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        // A category click moves the isSelect mark and hovers the button but sends no request; the
        // new level is used on MajorPanel's next market request.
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
        else if (button == myNewBtn.gameObject)
        {
            if (selectedLevelBtn != null)
            {
                selectedLevelBtn.isSelect = false;
            }
            selectedLevelBtn = myNewBtn;
            myNewBtn.isSelect = true;
            myNewBtn.Hover(true);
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
        else if (button == myGoodsBtn[0].gameObject)
        {
            selectItemIndex = 0;
            myBuyCanvas.Show();
            // Focus stays cleared while the dialog is open; BuyCanvasCancel sets it again.
            currentButton = null;
        }
        else if (button == myGoodsBtn[1].gameObject)
        {
            selectItemIndex = 1;
            myBuyCanvas.Show();
            currentButton = null;
        }
        else if (button == myGoodsBtn[2].gameObject)
        {
            selectItemIndex = 2;
            myBuyCanvas.Show();
            currentButton = null;
        }
        else if (button == myGoodsBtn[3].gameObject)
        {
            selectItemIndex = 3;
            myBuyCanvas.Show();
            currentButton = null;
        }
        else if (button == myGoodsBtn[4].gameObject)
        {
            selectItemIndex = 4;
            myBuyCanvas.Show();
            currentButton = null;
        }
        else if (button == myGoodsBtn[5].gameObject)
        {
            selectItemIndex = 5;
            myBuyCanvas.Show();
            currentButton = null;
        }
        else if (button == myPreviousBtn.gameObject)
        {
            // Paging clicks only hover; _pageIndex is not changed here.
            myPreviousBtn.Hover(true);
        }
        else if (button == myNextBtn.gameObject)
        {
            myNextBtn.Hover(true);
        }
    }

    public void Reset()
    {
        _pageIndex = 1;
        // Zero scale and zero alpha match the hidden start, and ResetToBeginning rewinds both
        // tweens so the next Show plays from the start.
        myTweenS.transform.localScale = Vector3.zero;
        myTweenA.GetComponent<UIPanel>().alpha = 0f;
        myTweenS.ResetToBeginning();
        myTweenA.ResetToBeginning();
        gameObject.SetActive(false);
    }

    public int level
    {
        get { 
            // Maps the selected category to a number: new 1, dress 2, ornament 3; total, or no
            // selection, gives 0.
            if (selectedLevelBtn == myNewBtn)
            {
                return 1;
            }
            else if (selectedLevelBtn == myDressBtn)
            {
                return 2;
            }
            else if (selectedLevelBtn == myOrnamentBtn)
            {
                return 3;
            }
            return 0;
        }
    }

    public int pageIndex
    {
        get { return _pageIndex; }
    }
}
