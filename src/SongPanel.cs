/*
 * Coordinates the song selection screen by wiring the category panel, the language panel and
 * SongList together, passing category and language choices to SongList.SetType and page buttons to
 * SetPage. Keyboard focus moves between the three parts through their DirectionBeyond events, and
 * each handler picks which button or list position takes focus next. The random button sends both
 * panels' current types to the server, and the exit button hides the panel and raises Exit.
 */
using System;

/// <summary>
/// 歌曲选择面板
/// </summary>
public class SongPanel : DanceFunctionPanel
{
    #region 暴露接口
    public SongPanelKind1 mySongPanelKind1;
    public SongPanelKind2 mySongPanelKind2;
    public SongList mySongList;
    public Action Exit;
    #endregion

    #region Unity回调
    private void Start()
    {      
        // Gives the category panel initial keyboard focus on its all-songs button.
        mySongPanelKind1.SetButton(mySongPanelKind1.myTottalBtn);
    }
    #endregion

    #region 对外函数
    public new void Show()
    {
        base.Show();
    }
    #endregion

    #region Unity回调
    private void OnEnable()
    {
        // Handlers are added and removed in pairs so a hidden panel stops routing focus and server
        // replies.
        DataCenter.SC_RandomSong += RandomSongHandler;

        mySongPanelKind1.BtnClick += SongPanelKind1BtnClickHandler;
        mySongPanelKind2.Kind2BtnClick += SongPanelKind2BtnClickHandler;
        mySongPanelKind2.PageBtnClick += SongPanelPageBtnClickHandler;

        mySongPanelKind1.DirectionBeyond += SongPanelKind1DrectionBeyond;
        mySongPanelKind2.DirectionBeyond += SongPanelKind2DrectionBeyond;
        mySongList.DirectionBeyond += SongListDrectionBeyond;
    }

    private void OnDisable()
    {
        DataCenter.SC_RandomSong -= RandomSongHandler;

        mySongPanelKind1.BtnClick -= SongPanelKind1BtnClickHandler;
        mySongPanelKind2.Kind2BtnClick -= SongPanelKind2BtnClickHandler;
        mySongPanelKind2.PageBtnClick -= SongPanelPageBtnClickHandler;

        mySongPanelKind1.DirectionBeyond -= SongPanelKind1DrectionBeyond;
        mySongPanelKind2.DirectionBeyond -= SongPanelKind2DrectionBeyond;
        mySongList.DirectionBeyond -= SongListDrectionBeyond;
    }
    #endregion

    #region 事件处理
    /// <summary>
    /// 随机歌曲返回
    /// </summary>
    private void RandomSongHandler(DataClass.RandomSong data)
    {
        // Only the status tip is shown for the random-song reply.
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }
    }

    /// <summary>
    /// 一级按钮越界
    /// </summary>
    private void SongPanelKind1DrectionBeyond(Interactive.KeyType type, DanceButton fromButton)
    {
        // The category panel raises Down only from its all-songs or random button: all-songs leads
        // to the language panel, random to the top row of the list.
        if (type == Interactive.KeyType.Down)
        {
            if (fromButton == mySongPanelKind1.myTottalBtn)
            {
                mySongPanelKind2.SetButton(mySongPanelKind2.myTottalBtn);
            }
            else
            {
                mySongList.Activate(true);
            }
        }
        else if (type == Interactive.KeyType.Left)
        {
            // 从随机按钮向左，激活二级
            if (fromButton == mySongPanelKind1.myRandomBtn)
            {
                mySongPanelKind2.SetButton(mySongPanelKind2.myTottalBtn);
            }
        }
    }

    /// <summary>
    /// 二级按钮越界
    /// </summary>
    private void SongPanelKind2DrectionBeyond(Interactive.KeyType type, DanceButton fromButton)
    {
        if (type == Interactive.KeyType.Up)
        {
            // Up from the language all-songs button returns to the category row, Up from the page
            // buttons enters the list at its last row, and Up from other buttons does nothing
            // here.
            if (fromButton == mySongPanelKind2.myTottalBtn)
            {
                mySongPanelKind1.SetButton(mySongPanelKind1.myTottalBtn);
            }
            else if (fromButton == mySongPanelKind2.myPreviousBtn ||
                   fromButton == mySongPanelKind2.myNextBtn)
            {
                mySongList.Activate(false);
            }
        }
        else if (type == Interactive.KeyType.Right)
        {
            // Right from any button the language panel reports jumps to the random button.
            mySongPanelKind1.SetButton(mySongPanelKind1.myRandomBtn);
        }        
    }

    /// <summary>
    /// 歌曲列表越界
    /// </summary>
    private void SongListDrectionBeyond(Interactive.KeyType type)
    {
        // Leaving the list: Left goes to the language all-songs button, past the bottom to the
        // next-page button, past the top to the random button.
        if (type == Interactive.KeyType.Left)
        {
            mySongPanelKind2.SetButton(mySongPanelKind2.myTottalBtn);
        }
        else if (type == Interactive.KeyType.Down)
        {
            mySongPanelKind2.SetButton(mySongPanelKind2.myNextBtn);
        }
        else if (type == Interactive.KeyType.Up)
        {
            mySongPanelKind1.SetButton(mySongPanelKind1.myRandomBtn);
        }
    }

    /// <summary>
    /// 一级按钮点击
    /// </summary>
    private void SongPanelKind1BtnClickHandler(SongPanelKind1.Type type)
    {
        
        switch (type)
        {
            case SongPanelKind1.Type.tottal:
                mySongList.SetType(type);
                break;
            case SongPanelKind1.Type.recommend:
                mySongList.SetType(type);
                break;
            case SongPanelKind1.Type.collect:
                mySongList.SetType(type);
                break;
            case SongPanelKind1.Type.random:
                // Both types are sent as enum names; the category is the last one chosen, because
                // clicking random does not change SongPanelKind1.type.
                DataCenter.Send_RandomSong(mySongPanelKind1.type.ToString(), mySongPanelKind2.type.ToString());
                break;
            case SongPanelKind1.Type.exit:
                // The panel is hidden before Exit is raised.
                Hide();
                if (Exit != null)
                {
                    Exit();
                }
                break;
        }
    }

    /// <summary>
    /// 二级按钮点击
    /// </summary>
    private void SongPanelKind2BtnClickHandler(SongPanelKind2.Type type)
    {
        mySongList.SetType(type);
    }


    /// <summary>
    /// 切页按钮点击
    /// </summary>
    private void SongPanelPageBtnClickHandler(int type)
    {
        // 1 means previous page and 2 next page, as SongList.SetPage expects.
        mySongList.SetPage(type);
    }
    #endregion

    public void Reset()
    {
        // Deactivating runs OnDisable, which unhooks every handler added in OnEnable.
        gameObject.SetActive(false);
    }
}
