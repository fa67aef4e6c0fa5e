/*
 * Drives the three-button bar that opens under a song row. Show grows the background from 72 to
 * 146 pixels and then fades the buttons in; a button press reverses the fades, shrinks the bar and
 * deactivates it. The pressed button is reported through BtnClick, which SongList turns into a
 * favourite request, a song change or a plain close. Arrow keys are handled by DanceButtonPanel
 * through BoardKeyDown.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 歌曲信息提示条
/// </summary>
public class SongListInfoTip : DanceButtonPanel
{
    #region 枚举
    public enum Type
    {
        cancel = 0, // 取消
        ensure = 1, // 确认
        collect = 2 // 收藏
    }
    #endregion

    #region 常量
    private const float BgBeginHeight = 72f;
    private const float BgEndHeight = 146f;
    private const string CollectBtnSpriteName = "MuiscStoreCollect_Btn_Normal";
    private const string CancelCollectBtnSpriteName = "MuiscStoreCancelCollect_Btn_Normal";
    #endregion

    #region 暴露接口
    public DanceButton myCancelBtn;
    public DanceButton myEnsureBtn;
    public DanceButton myCollectBtn;
    public UISprite myBg;

    public TweenAlpha myCancelBtnTween;
    public TweenAlpha myEnsureBtnTween;
    public TweenAlpha myCollectBtnTween;

    public System.Action<Type> BtnClick; // 按钮点击
    #endregion

    #region 对外函数
    public void Show(bool isCollected)
    {
        gameObject.SetActive(true);
        // Keyboard focus starts on the confirm button each time the bar opens.
        currentButton = myEnsureBtn;
        // A hide still running would close the bar again when it ends.
        StopCoroutine("HideAnim");
        StopCoroutine("ShowAnim");
        StartCoroutine("ShowAnim");
    }

    private IEnumerator ShowAnim()
    {
        myBg.height = (int)BgBeginHeight;
        float h = BgBeginHeight;
        while (true)
        {
            // The height grows by a tenth of the gap per frame, from 72 to 79.4 (shown as 80) on
            // the first frame, and snaps to 146 once within one pixel, before the button fades
            // start.
            h = Mathf.Lerp(h, BgEndHeight, 0.1f);
            myBg.height = Mathf.CeilToInt(h);
            if (Mathf.Abs(BgEndHeight - h) < 1f)
            {
                myBg.height = (int)BgEndHeight;
                break;
            }
            yield return null;
        }
        myCancelBtnTween.ResetToBeginning();
        myEnsureBtnTween.ResetToBeginning();
        myCollectBtnTween.ResetToBeginning();
        myCancelBtnTween.PlayForward();
        myEnsureBtnTween.PlayForward();
        myCollectBtnTween.PlayForward();
    }

    private void Hide()
    {
        myCancelBtnTween.PlayReverse();
        myEnsureBtnTween.PlayReverse();
        myCollectBtnTween.PlayReverse();
        StopCoroutine("HideAnim");
        StartCoroutine("HideAnim");
    }
    private IEnumerator HideAnim()
    {
        float h = BgEndHeight;
        while (true)
        {
            h = Mathf.Lerp(h, BgBeginHeight, 0.1f);
            // Shrinks the same way but rounds down, and stops within two pixels of 72.
            myBg.height = Mathf.FloorToInt(h);
            if ((h - BgBeginHeight) < 2)
            {
                myBg.height = (int)BgBeginHeight;
                break;
            }
            yield return null;
        }
        // Deactivating runs OnDisable, which drops the click and key subscriptions until the next
        // Show.
        gameObject.SetActive(false);
    }
    #endregion

    #region Unity回调
    private void OnEnable()
    {
        myCancelBtn.onClick += DanceBtnClickHandler;
        myEnsureBtn.onClick += DanceBtnClickHandler;
        myCollectBtn.onClick += DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }
    private void OnDisable()
    {
        myCancelBtn.onClick -= DanceBtnClickHandler;
        myEnsureBtn.onClick -= DanceBtnClickHandler;
        myCollectBtn.onClick -= DanceBtnClickHandler;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }
    #endregion
    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
        base.BoardKeyDown(keyType);
    }
    protected override void DanceBtnClickHandler(GameObject button)
    {
        // A button matching none of the three reports cancel without closing the bar.
        Type type = Type.cancel;
        if (button == myCancelBtn.gameObject)
        {
            type = Type.cancel;
            Hide();
        }
        else if (button == myEnsureBtn.gameObject)
        {
            // Only the player whose id matches the room's userID may change the song; others get
            // tip -100, the bar stays open and BtnClick is not raised.
            if (GameVO.roomDetail.userID != GameVO.playerInfo.id)
            {
                myEnsureBtn.Hover(true);
                TipCanvas.instance.Show(-100);
                return;
            }
            type = Type.ensure;
            Hide();
        }
        else if (button == myCollectBtn.gameObject)
        {
            type = Type.collect;
            Hide();
        }
        if (BtnClick != null)
        {
            BtnClick(type);
        }
    }
}
