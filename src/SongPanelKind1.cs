/*
 * Runs the top category row of the song screen. The all, recommended and favourites buttons act as
 * a sticky choice: clicking one moves the selected mark to it, stores it as type and reports it
 * through BtnClick. Exit and random only report their action and leave the choice alone, with
 * random limited to the room owner. Arrow keys are handled by DanceButtonPanel except at the
 * edges, where focus is handed out through DirectionBeyond.
 */
using System;
using UnityEngine;

/// <summary>
/// 歌曲选择  一级类型面板
/// </summary>
public class SongPanelKind1 : DanceButtonPanel
{
    #region 类型
    public enum Type
    {
        /// <summary>
        /// Values start at 1; SongPanel sends these names with ToString, so renaming a member
        /// changes what the server receives.
        /// </summary>
        tottal = 1,
        recommend = 2,
        collect = 3,
        exit = 4,
        random = 5
    }
    #endregion

    #region 暴露接口     
    public DanceButton myTottalBtn;
    public DanceButton myRecommendBtn;
    public DanceButton myCollectBtn;
    public DanceButton myExitBtn;
    public DanceButton myRandomBtn;
    public Action<Type> BtnClick;
    #endregion

    #region 字段
    /// <summary>
    /// Button carrying the selected mark; the click handlers clear the old mark before setting a
    /// new one.
    /// </summary>
    private DanceButton selectedBtn;
    private Type _type = Type.tottal;
    #endregion

    #region Unity回调

    private void Start()
    {
        // The all-songs button starts marked, matching the initial _type of tottal.
        SetButtonSelect(myTottalBtn, true);
    }

    private void OnEnable()
    {
        myTottalBtn.onClick += DanceBtnClickHandler;
        myRecommendBtn.onClick += DanceBtnClickHandler;
        myCollectBtn.onClick += DanceBtnClickHandler;
        // Exit and random go to a separate handler so they never take the selected mark.
        myExitBtn.onClick += NotSelectBtnClickHandler;
        myRandomBtn.onClick += NotSelectBtnClickHandler;

        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    private void OnDisable()
    {
        myTottalBtn.onClick -= DanceBtnClickHandler;
        myRecommendBtn.onClick -= DanceBtnClickHandler;
        myCollectBtn.onClick -= DanceBtnClickHandler;
        myExitBtn.onClick -= NotSelectBtnClickHandler;
        myRandomBtn.onClick -= NotSelectBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }
    #endregion

    #region 行为响应
    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
		// 从随机或全部按钮向下、从随机按钮向左时越界
        if (((currentButton == myRandomBtn || currentButton == myTottalBtn) && keyType == Interactive.KeyType.Down) ||
            (currentButton == myRandomBtn && keyType == Interactive.KeyType.Left))
        {
            if (DirectionBeyond != null)
            {
                DirectionBeyond(keyType, currentButton);
            }
            // Clearing currentButton leaves this row without focus while the neighbour takes over.
            currentButton = null;
        }
        else
        {
            base.BoardKeyDown(keyType);
        }
    }

    /// <summary>
    /// 按钮点击
    /// </summary>
    protected override void DanceBtnClickHandler(GameObject button)
    {
        // Defaults to tottal, so a button matching none of the three reports tottal.
        _type = Type.tottal;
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
        else if (button == myRecommendBtn.gameObject)
        {
            if (selectedBtn != null)
            {
                selectedBtn.isSelect = false;
            }
            selectedBtn = myRecommendBtn;
            myRecommendBtn.isSelect = true;
            myRecommendBtn.Hover(true);
            _type = Type.recommend;
        }
        else if (button == myCollectBtn.gameObject)
        {
            if (selectedBtn != null)
            {
                selectedBtn.isSelect = false;
            }
            selectedBtn = myCollectBtn;
            myCollectBtn.isSelect = true;
            myCollectBtn.Hover(true);
            _type = Type.collect;
        }
        if (BtnClick != null)
        {
            BtnClick(_type);
        }
    }

    private void NotSelectBtnClickHandler(GameObject button)
    {
        if (button == myRandomBtn.gameObject)
        {
            // Only the player whose id equals the room's userID may ask for a random song; others
            // get tip -100 and nothing is reported.
            if (GameVO.roomDetail.userID != GameVO.playerInfo.id)
            {
                myRandomBtn.Hover(true);
                TipCanvas.instance.Show(-100);
                return;
            }
            myRandomBtn.Hover(true);
            if (BtnClick != null)
            {
                BtnClick(Type.random);
            }
        }
        else if (button == myExitBtn.gameObject)
        {
            if (BtnClick != null)
            {
                BtnClick(Type.exit);
            }
        }
    }
    #endregion

    #region 对外函数
    /// <summary>
    /// 类型
    /// </summary>
    public Type type
    {
        // Last category chosen; exit and random clicks leave it unchanged.
        get
        {
            return _type;
        }
    }

    /// <summary>
    /// 设置按钮是否被选择
    /// </summary>
    /// <param name="button"></param>
    /// <param name="isSelected"></param>
    private void SetButtonSelect(DanceButton button, bool isSelected)
    {
        // Moves the mark like the click branches but without Hover or reporting, and isSelected
        // may be false.
        if (selectedBtn != null)
        {
            selectedBtn.isSelect = false;
        }
        selectedBtn = button;
        button.isSelect = isSelected;
    }
    #endregion

    public void Reset()
    {
        // Clears the mark and focus but keeps selectedBtn and _type, so type still returns the
        // last category.
        if (selectedBtn != null)
        {
            selectedBtn.isSelect = false;
        }
        currentButton = null;
    }
}
