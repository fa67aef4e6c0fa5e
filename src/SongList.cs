/*
 * Shows the filtered song catalogue one page of ten rows at a time and handles keyboard focus
 * inside it. SetType and SetPage lead to SetData and Refresh, which filter GameVO.songConfigInfo
 * and refill the rows from a pool built in Awake. selectIndex is 1-based, with 0 meaning the list
 * has no focus, and it places the highlight bar. Enter opens the SongListInfoTip under the chosen
 * row, pushes later rows down with ItemDownAnim and locks input until a tip button answers; key
 * presses past an edge are handed on through DirectionBeyond. Server replies for collecting and
 * changing songs arrive through DataCenter events subscribed while enabled.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;


public class SongList : MonoBehaviour
{
    #region 常量
    /// <summary>
    /// Rows per page and also the pool size made in Awake; the page label, paging checks and row
    /// offsets all divide or multiply by it.
    /// </summary>
    private const int MaxSongItemNum = 10; // 最大歌曲数
    /// <summary>
    /// Vertical step between rows: row n (0-based) sits at y = -44n, while the highlight bar and
    /// tip are placed with a literal 44, so both must change together.
    /// </summary>
    private const float ItemIntervalY = 44F; // 项间距
    /// <summary>
    /// How far the rows below the opened one are pushed down while the info tip is open.
    /// </summary>
    private const float InfoTipY = 96F; // 信息条高度
    #endregion

    #region 字段
    private static SongList m_self;
    /// <summary>
    /// Rest position of the page-turn layer, which ItemDownAnim shifts down together with the rows
    /// when the page is nearly full.
    /// </summary>
    private Vector3 TurnCanvasDefaultP = new Vector3(9, -470F); // 翻页图层默认坐标

    /// <summary>
    /// 1-based index of the highlighted row; 0 means the list does not own keyboard focus, and keys
    /// are ignored until Activate sets it.
    /// </summary>
    private int selectIndex; // 当前选中下标
    /// <summary>
    /// Set on Enter so keys are ignored while the tip is open; RelockDelay clears it one second
    /// after a tip button is handled.
    /// </summary>
    private bool isLock; // 锁行为 自动释放
    /// <summary>
    /// Hidden rows waiting for reuse; Refresh moves rows between this queue and allSongItem.
    /// </summary>
    private Queue<SongItem> songItemQueue = new Queue<SongItem>(); // 歌曲池
    /// <summary>
    /// Rows shown on the current page in display order, so allSongItem[selectIndex - 1] is the
    /// highlighted row.
    /// </summary>
    private List<SongItem> allSongItem = new List<SongItem>(); // 当前歌曲组
    /// <summary>
    /// Filtered view set by SetData; with both filters at tottal it is the GameVO.songConfigInfo
    /// list itself, otherwise a new list holding the same entries.
    /// </summary>
    private List<DataClass.SongConfigInfo> songListInfo; // 歌曲总配置

    private SongPanelKind1.Type kind1Type; // 一级类型
    private SongPanelKind2.Type kind2Type; // 二级类型

    private int pageIndex; // 当前页码
    #endregion

    #region 暴露接口
    public static SongList m_instance
    {
        get
        {
            return m_self;
        }
    }
    public Transform myItemParent;
    public GameObject mySongItemPre;
    public SongListInfoTip mySongInfoTip;
    public Transform mySongItemBg;
    public UILabel myPageTxt;
    public Transform myTurnCanvas;
    /// <summary>
    /// 越界方向
    /// </summary>
    public Action<Interactive.KeyType> DirectionBeyond;
    /// <summary>
    /// 關閉按鈕
    /// </summary>
    public DanceButton m_closeBtn;
    #endregion

    #region Unity回调
    private void Awake()
    {
        m_self = this;
        // 创建所有池内对象
        for (int i = 0; i < MaxSongItemNum; i++)
        {
            // Pre-filling the pool lets a full page be shown without instantiating during Refresh.
            songItemQueue.Enqueue(CreatItem());
        }
    }

    private void Start()
    {
        // Reset must run first because SetData reads kind1Type and kind2Type.
        Reset();
        SetData();
    }

    private void OnEnable()
    {
        // Subscriptions are paired with OnDisable so a hidden list stops reacting to server
        // replies and keys.
        DataCenter.SC_CollectSong += CollectSongHandler;
        DataCenter.SC_ChangeSong += ChangeSongHandler;
        mySongInfoTip.BtnClick += SongInfoTipBtnClickHandler;

        Interactive.instance.BoardKeyDown += BoardKeyDownHandler;
    }

    private void OnDisable()
    {
        DataCenter.SC_CollectSong -= CollectSongHandler;
        DataCenter.SC_ChangeSong -= ChangeSongHandler;
        mySongInfoTip.BtnClick -= SongInfoTipBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDownHandler;
    }
    #endregion

    #region 事件处理
    /// <summary>
    /// 收藏歌曲返回处理
    /// </summary>
    private void CollectSongHandler(DataClass.CollectSong data)
    {
        // The status code is shown whatever it is; negative codes stop here without touching any
        // flag.
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }
        // The reply is matched against the highlighted row; if focus has moved to another song,
        // only the config entry below is updated.
        SongItem temp = allSongItem[selectIndex - 1];
        if (temp.id == data.id)
        {
            temp.isCollected = data.isCollect;
        }
        // Updating the shared config entry keeps later pages and filters in step; the current
        // filtered list is not rebuilt, so in the favourites view an uncollected song stays listed
        // until SetData runs again.
        GameVO.songConfigInfo.Find(a => a.id == data.id).isCollect = data.isCollect;
    }

    /// <summary>
    /// 换歌返回
    /// </summary>
    private void ChangeSongHandler(DataClass.ChangeSong data)
    {
        // Only the status tip is shown for a song change reply.
        TipCanvas.instance.Show(data.status);
        if (data.status < 0)
        {
            return;
        }
    }

    /// <summary>
    /// 信息条按钮点击处理
    /// </summary>
    private void SongInfoTipBtnClickHandler(SongListInfoTip.Type type)
    {
        // 取消
        if (type == SongListInfoTip.Type.cancel)
        {
        }
        // 收藏
        else if (type == SongListInfoTip.Type.collect)
        {
            SongItem temp = allSongItem[selectIndex - 1];
            // Asks for the opposite of the row's current flag; the row itself only changes when
            // CollectSongHandler receives the reply.
            DataCenter.Send_CollectSong(temp.id, !temp.isCollected);
        }
        // 确定
        else if (type == SongListInfoTip.Type.ensure)
        {
            DataCenter.Send_ChangeSong(allSongItem[selectIndex - 1].id);
        }

        // Every answer from the tip, cancel included, restarts the one-second unlock and slides
        // the rows back up under the restored bar; starting coroutines by name lets StopCoroutine
        // cancel a run still in progress.
        StopCoroutine("RelockDelay");
        StartCoroutine("RelockDelay");
        this.mySongItemBg.gameObject.SetActive(true);
        StopCoroutine("ItemDownAnim");
        StartCoroutine("ItemDownAnim", false);
    }

    /// <summary>
    /// 锁解锁 延迟
    /// </summary>
    private IEnumerator RelockDelay()
    {
        yield return new WaitForSeconds(1f);
        isLock = false;
    }

    /// <summary>
    /// 键盘按下处理
    /// </summary>
    private void BoardKeyDownHandler(Interactive.KeyType type)
    {
        // Keys are ignored while another panel has focus (index 0) or while the tip is open.
        if (selectIndex == 0 || isLock)
        {
            return;
        }
        // 确定; an empty list (e.g. no favourites) has no row to open
        if (type == Interactive.KeyType.Enter && allSongItem.Count > 0)
        {
            // The lock stays on until a tip button is handled, so arrow keys cannot move the
            // highlight under the open tip.
            isLock = true;
            mySongItemBg.gameObject.SetActive(false);
            // The tip takes the selected row's y, e.g. row 3 at -88, and ItemDownAnim pushes the
            // later rows below it.
            mySongInfoTip.transform.localPosition = new Vector3(0, -44 * (selectIndex - 1));
            mySongInfoTip.Show(allSongItem[selectIndex - 1].isCollected);
            StopCoroutine("ItemDownAnim");
            StartCoroutine("ItemDownAnim", true);
            // Starts a preview of the opened song.
            MusicPlayer.instance.Play(allSongItem[selectIndex - 1].id);
        }
        // 按Left、在第1项按Up或在最后一项按Down时越界
        else if (
            type == Interactive.KeyType.Left ||
            (this.selectIndex == 1 && type == Interactive.KeyType.Up) ||
            (this.selectIndex == this.allSongItem.Count && type == Interactive.KeyType.Down))
        {
            // Dropping to 0 releases focus until Activate is called again.
            selectIndex = 0;
            mySongItemBg.gameObject.SetActive(false);
            if (DirectionBeyond != null)
            {
                DirectionBeyond(type);
            }
        }
        else if (type == Interactive.KeyType.Down && this.selectIndex < this.allSongItem.Count)
        {
            this.selectIndex++;
        }
        else if (type == Interactive.KeyType.Up && this.selectIndex > 1)
        {
            this.selectIndex--;
        }
        // Re-placed after every handled key, e.g. selectIndex 4 puts the bar at y = -132.
        this.mySongItemBg.localPosition = new Vector3(0, -44 * (this.selectIndex - 1));
    }

    /// <summary>
    /// 项下移动画
    /// </summary>
    /// <param name="isIn">true进行时,false退出动画</param>
    private IEnumerator ItemDownAnim(bool isIn)
    {
        if (isIn)
        {
            // Eases toward 96 by a tenth of the remaining gap each frame: 9.6, 18.24, 26.0 and so
            // on.
            float downH = 0f;
            while (true)
            {
                downH = Mathf.Lerp(downH, InfoTipY, 0.1F);
                if (InfoTipY - downH < 0)
                {
                    // Starting at selectIndex as a 0-based index picks the row just below the
                    // opened one, so the opened row and those above stay put.
                    for (int i = selectIndex; i < allSongItem.Count; i++)
                    {
                        allSongItem[i].transform.localPosition = new Vector3(0, -ItemIntervalY * i - InfoTipY);
                    }
                    // The page-turn layer moves only when more than eight rows are shown, that is
                    // with nine or ten rows.
                    if (allSongItem.Count > MaxSongItemNum - 2)
                    {
                        myTurnCanvas.transform.localPosition = TurnCanvasDefaultP + new Vector3(0, -InfoTipY);
                    }
                    break;
                }
                else
                {
                    for (int i = selectIndex; i < allSongItem.Count; i++)
                    {
                        allSongItem[i].transform.localPosition = new Vector3(0, -ItemIntervalY * i - downH);
                    }
                }
                if (allSongItem.Count > MaxSongItemNum - 2)
                {
                    myTurnCanvas.transform.localPosition = TurnCanvasDefaultP + new Vector3(0, -downH);
                }
                yield return null;
            }
        }
        else
        {
            // Starts fully open at 96 and eases back by a tenth per frame; once under 1 the rows
            // snap to their resting -44n positions.
            float downH = InfoTipY;
            while (true)
            {
                downH = Mathf.Lerp(downH, 0F, 0.1F);
                if ((downH - 0F) < 1F)
                {
                    for (int i = selectIndex; i < allSongItem.Count; i++)
                    {
                        allSongItem[i].transform.localPosition = new Vector3(0, -ItemIntervalY * i);
                    }
                    if (allSongItem.Count > MaxSongItemNum - 2)
                    {
                        myTurnCanvas.transform.localPosition = TurnCanvasDefaultP;
                    }
                    break;
                }
                else
                {
                    for (int i = selectIndex; i < allSongItem.Count; i++)
                    {
                        allSongItem[i].transform.localPosition = new Vector3(0, -ItemIntervalY * i - downH);
                    }
                }
                if (allSongItem.Count > MaxSongItemNum - 2)
                {
                    myTurnCanvas.transform.localPosition = TurnCanvasDefaultP + new Vector3(0, -downH);
                }
                yield return null;
            }
        }
    }
    #endregion

    #region 内部函数
    /// <summary>
    /// 刷新歌曲列表
    /// </summary>
    private void Refresh()
    {
        // 全部歌曲入池
        while (allSongItem.Count > 0)
        {
            // Each row is hidden and queued back, taken from the front, until the list is empty
            // and the new page can be built.
            allSongItem[0].gameObject.SetActive(false);
            songItemQueue.Enqueue(allSongItem[0]);
            allSongItem.RemoveAt(0);
        }

        // 创建当前显示歌曲
        int showItemNum = Mathf.Min(MaxSongItemNum, songListInfo.Count - (pageIndex - 1) * MaxSongItemNum);
        // showItemNum caps at ten and is the remainder on the last page: 23 songs on page 3 give
        // min(10, 23 - 20) = 3 rows.
        for (int i = 0; i < showItemNum; i++)
        {
            SongItem item;
            if (songItemQueue.Count > 0)
            {
                item = songItemQueue.Dequeue();
            }
            else
            {
                // Only reached if the pool is empty, in which case an extra row is created.
                item = CreatItem();
            }
            item.gameObject.SetActive(true);
            item.transform.localPosition = new Vector3(0, -ItemIntervalY * allSongItem.Count);
            // Page offset plus row index: page 2, row 0 reads entry 10.
            item.SetData(songListInfo[(pageIndex - 1) * MaxSongItemNum + i]);
            allSongItem.Add(item);
        }

        // The page count rounds up: 23 songs give 2.3, shown as "3/3" on the last page; an empty
        // list shows "1/0".
        myPageTxt.text = pageIndex + "/" + Mathf.CeilToInt(songListInfo.Count / (float)MaxSongItemNum);
    }

    /// <summary>
    /// 设置数据并刷新
    /// </summary>
    private void SetData()
    {
        // Any filter change returns to the first page.
        pageIndex = 1;
        songListInfo = GameVO.songConfigInfo;

        // The two filters stack: collect then english keeps only favourites whose type is 2;
        // recommend has no case, so it keeps the full list.
        switch (kind1Type)
        {
            // 总类型
            case SongPanelKind1.Type.tottal:
                break;
            // 收藏类型
            case SongPanelKind1.Type.collect:
                songListInfo = songListInfo.FindAll(a => a.isCollect);
                break;
        }
        switch (kind2Type)
        {
            // 总类型
            case SongPanelKind2.Type.tottal:
                break;
            // 华语
            case SongPanelKind2.Type.chinese:
                songListInfo = songListInfo.FindAll(a => a.type == 1);
                break;
            // 英文
            case SongPanelKind2.Type.english:
                songListInfo = songListInfo.FindAll(a => a.type == 2);
                break;
            // 日文
            case SongPanelKind2.Type.japanese:
                songListInfo = songListInfo.FindAll(a => a.type == 3);
                break;
            // 其他
            case SongPanelKind2.Type.other:
                songListInfo = songListInfo.FindAll(a => a.type == 4);
                break;
        }
        Refresh();
    }
    #endregion

    #region 对外函数
    /// <summary>
    /// 获取随机歌曲ID
    /// </summary>
    public string GetRandomID()
    {
        // An empty filtered list yields string.Empty rather than indexing.
        if (songListInfo.Count == 0)
        {
            return string.Empty;
        }
        // Random.Range with ints excludes the upper bound, so any index from 0 to Count - 1 can be
        // picked.
        return songListInfo[UnityEngine.Random.Range(0, songListInfo.Count)].id;
    }

    /// <summary>
    /// 设置一级类型
    /// </summary>
    public void SetType(SongPanelKind1.Type kind1Type)
    {
        // Both overloads keep the other level's filter and rebuild from page 1.
        this.kind1Type = kind1Type;
        SetData();
    }

    /// <summary>
    /// 设置二级类型
    /// </summary>
    public void SetType(SongPanelKind2.Type kind2Type)
    {
        this.kind2Type = kind2Type;
        SetData();
    }

    /// <summary>
    /// 换页
    /// </summary>
    /// <param name="turnType">1：上一页，2：下一页</param>
    public void SetPage(int turnType)
    {
        // Type 1 stops at page 1; type 2 stops when this page already reaches the end, e.g. 23
        // songs on page 3: 30 >= 23. Any other value passes both checks and goes forward a page.
        if (turnType == 1 && pageIndex <= 1)
        {
            return;
        }
        if (turnType == 2 && pageIndex * MaxSongItemNum >= songListInfo.Count)
        {
            return;
        }

        if (turnType == 1)
        {
            pageIndex--;
        }
        else
        {
            pageIndex++;
        }
        Refresh();
    }

    /// <summary>
    /// 激活
    /// </summary>
    /// <param name="isTop">从上方进入：true，从下方进入：false</param>
    public void Activate(bool isTop)
    {
        // From below, focus goes to the last row, so selectIndex equals the row count (1 when the
        // list is empty, so the list keeps the focus).
        selectIndex = isTop || allSongItem.Count == 0 ? 1 : allSongItem.Count;
        mySongItemBg.gameObject.SetActive(true);
        this.mySongItemBg.localPosition = new Vector3(0, -44 * (selectIndex - 1), 0);
    }
    #endregion

    #region 工具函数
    private SongItem CreatItem()
    {
        SongItem item = (UnityEngine.Object.Instantiate(this.mySongItemPre) as GameObject).GetComponent<SongItem>();
        // Setting parent keeps the world transform, so local position and scale are reset
        // afterwards to sit under myItemParent.
        item.transform.parent = myItemParent;
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        // Created hidden; Refresh activates and places the row when it is used.
        item.gameObject.SetActive(false);
        return item;
    }
    #endregion

    private void Reset()
    {
        // Puts both filters and the page back to their starting values without refreshing; Start
        // calls SetData right after.
        kind1Type = SongPanelKind1.Type.tottal;
        kind2Type = SongPanelKind2.Type.tottal;

        pageIndex = 1;
    }
}
