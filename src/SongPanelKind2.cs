/*
 * Drives the song-category bar, where five category buttons share one selection and two page
 * buttons report paging. A category click marks that button, unmarks the previous one, stores the
 * matching Type and raises Kind2BtnClick with it. A page click raises PageBtnClick with 1 or 2.
 * BoardKeyDown decides when focus leaves the bar through DirectionBeyond and otherwise lets the
 * base panel move focus.
 */
using UnityEngine;

/// <summary>
/// 上栏控制 -> 选曲类型面板
/// </summary>
public class SongPanelKind2 : DanceButtonPanel
{
    /// <summary>
    /// 面板类型
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// Numbering starts at 1, giving tottal 1, chinese 2, english 3, japanese 4 and other 5.
        /// </summary>
        tottal = 1,
        chinese,
        english,
        japanese,
        other,
    }
    public DanceButton myTottalBtn;
    public DanceButton myChineseBtn;
    public DanceButton myEnglishBtn;
    public DanceButton myJapaneseBtn;
    public DanceButton myOtherBtn;
    public DanceButton myPreviousBtn;
    public DanceButton myNextBtn;

    /// <summary>
    /// 歌曲类型按钮点击事件
    /// </summary>
    public System.Action<SongPanelKind2.Type> Kind2BtnClick;

    /// <summary>
    /// 歌曲翻页按钮点击事件
    /// </summary>
    public System.Action<int> PageBtnClick;

    /// <summary>
    /// Holds the one button currently marked selected, so each new selection can unmark it first.
    /// </summary>
    private DanceButton selectedBtn;
    /// <summary>
    /// Starts as tottal, which matches the button that Start selects.
    /// </summary>
    private Type _type = Type.tottal;

    void Start()
    {
        // 默认选择全部
        SetButtonSelect(myTottalBtn, true);
    }

    void OnEnable()
    {
        // Category buttons share DanceBtnClickHandler, while the page buttons have their own
        // handler. OnDisable removes the same set, so enabling the panel again does not double the
        // calls.
        myTottalBtn.onClick += DanceBtnClickHandler;
        myChineseBtn.onClick += DanceBtnClickHandler;
        myEnglishBtn.onClick += DanceBtnClickHandler;
        myJapaneseBtn.onClick += DanceBtnClickHandler;
        myOtherBtn.onClick += DanceBtnClickHandler;
        myPreviousBtn.onClick += PageBtnClickHandler;
        myNextBtn.onClick += PageBtnClickHandler;

        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myTottalBtn.onClick -= DanceBtnClickHandler;
        myChineseBtn.onClick -= DanceBtnClickHandler;
        myEnglishBtn.onClick -= DanceBtnClickHandler;
        myJapaneseBtn.onClick -= DanceBtnClickHandler;
        myOtherBtn.onClick -= DanceBtnClickHandler;
        myPreviousBtn.onClick -= PageBtnClickHandler;
        myNextBtn.onClick -= PageBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so the test reads as (top-row button and Up) or (category
    /// button and Right). myTottalBtn appears in both groups, so either key moves focus out from
    /// it.
    /// </summary>
    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
        // 在面板上边缘按上键或在右边缘按右键时，焦点移出本面板
        if ((currentButton == myTottalBtn || currentButton == myPreviousBtn || currentButton == myNextBtn) && keyType == Interactive.KeyType.Up
            || (currentButton == myTottalBtn || currentButton == myChineseBtn || currentButton == myEnglishBtn || currentButton == myJapaneseBtn || currentButton == myOtherBtn) && keyType == Interactive.KeyType.Right)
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

    /// <summary>
    /// 分类按钮点击
    /// </summary>
    /// <param name="button"></param>
    protected override void DanceBtnClickHandler(GameObject button)
    {
        // Set to tottal first, so a button that matches none of the branches below reports tottal.
        _type = SongPanelKind2.Type.tottal;

        if (button == myTottalBtn.gameObject)
        {
            if (selectedBtn != null)
            {
                selectedBtn.isSelect = false;
            }
            selectedBtn = myTottalBtn;
            myTottalBtn.isSelect = true;
            myTottalBtn.Hover(true);

            _type = Type.tottal;
        }
        else if (button == myChineseBtn.gameObject)
        {
            if (selectedBtn != null)
            {
                selectedBtn.isSelect = false;
            }
            selectedBtn = myChineseBtn;
            myChineseBtn.isSelect = true;
            myChineseBtn.Hover(true);

            _type = Type.chinese;
        }
        else if (button == myEnglishBtn.gameObject)
        {
            if (selectedBtn != null)
            {
                selectedBtn.isSelect = false;
            }
            selectedBtn = myEnglishBtn;
            myEnglishBtn.isSelect = true;
            myEnglishBtn.Hover(true);

            _type = Type.english;
        }
        else if (button == myJapaneseBtn.gameObject)
        {
            if (selectedBtn != null)
            {
                selectedBtn.isSelect = false;
            }
            selectedBtn = myJapaneseBtn;
            myJapaneseBtn.isSelect = true;
            myJapaneseBtn.Hover(true);

            _type = Type.japanese;
        }
        else if (button == myOtherBtn.gameObject)
        {
            if (selectedBtn != null)
            {
                selectedBtn.isSelect = false;
            }
            selectedBtn = myOtherBtn;
            myOtherBtn.isSelect = true;
            myOtherBtn.Hover(true);

            _type = Type.other;
        }

        // Raised after every category click, including a click on the category that is already
        // selected.
        if (Kind2BtnClick != null)
        {
            Kind2BtnClick(_type);
        }
    }

    /// <summary>
    /// 翻页按钮点击
    /// </summary>
    /// <param name="button"></param>
    void PageBtnClickHandler(GameObject button)
    {
        // 上一页
        if (button == myPreviousBtn.gameObject)
        {
            if (PageBtnClick != null)
            {
                // 1 means the previous page and 2 the next page. Listeners receive only this
                // number, not the button.
                PageBtnClick(1);
            }
            myPreviousBtn.Hover(true);
        }
        // 下一页
        else if (button == myNextBtn.gameObject)
        {
            if (PageBtnClick != null)
            {
                PageBtnClick(2);
            }
            myNextBtn.Hover(true);
        }
    }

    /// <summary>
    /// 当前面板类型
    /// </summary>
    public Type type
    {
        get { return _type; }
    }

    /// <summary>
    /// Unmarks the previous selection and records button as selected even when isSelected is false,
    /// which leaves no button marked.
    /// </summary>
    private void SetButtonSelect(DanceButton button, bool isSelected)
    {
        if (selectedBtn != null)
        {
            selectedBtn.isSelect = false;
        }
        selectedBtn = button;
        button.isSelect = isSelected;
    }

    // 重置该面板
    public void Reset()
    {
        // Clears the mark and the focus but keeps selectedBtn and _type, so type still returns the
        // last category after a reset.
        if (selectedBtn != null)
        {
            selectedBtn.isSelect = false;
        }

        currentButton = null;
        
    }
}
