/*
 * Handles the waiting room's four function buttons and board navigation among them. Rank, shop and
 * bag only show the notice tip and make the clicked button current; they return before BtnClick.
 * Home reports through BtnClick and clears the selection. Key presses that leave the row go to
 * DirectionBeyond with the button that was current, and the selection is then cleared.
 */
using UnityEngine;

public class FunctionBtns_WaitingRoom : DanceButtonPanel
{
    public enum Type
    {
        rank,
        shop,
        bag,
        home
    }

    public DanceButton myRankBtn;
    public DanceButton myShopBtn;
    public DanceButton myBagBtn;
    public DanceButton myHomeBtn;

    public System.Action<Type> BtnClick;

    void OnEnable()
    {
        myRankBtn.onClick += DanceBtnClickHandler;
        myShopBtn.onClick += DanceBtnClickHandler;
        myBagBtn.onClick += DanceBtnClickHandler;
        myHomeBtn.onClick += DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myRankBtn.onClick -= DanceBtnClickHandler;
        myShopBtn.onClick -= DanceBtnClickHandler;
        myBagBtn.onClick -= DanceBtnClickHandler;
        myHomeBtn.onClick -= DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
        // Left from the rank button, or Down from any selected button, leaves this row; every
        // other key goes to the inherited navigation.
        if ((currentButton == myRankBtn && keyType == Interactive.KeyType.Left) || (currentButton != null && keyType == Interactive.KeyType.Down))
        {
            if (DirectionBeyond != null)
            {
                DirectionBeyond(keyType, currentButton);
            }
            // Cleared after the handler gets the old button, so this row holds no selection once
            // focus has moved out.
            currentButton = null;
        }
        else
        {
            base.BoardKeyDown(keyType);
        }
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        // Because the three non-home buttons return early, this shop default reaches BtnClick only
        // for a button matching none of the four.
        Type type = Type.shop;

        if (button == myRankBtn.gameObject)
        {
            TipCanvas.instance.Show((int)TipCanvas.TipType.NoticePanel);
            currentButton = myRankBtn;
            return;
        }
        else if (button == myShopBtn.gameObject)
        {
            TipCanvas.instance.Show((int)TipCanvas.TipType.NoticePanel);
            currentButton = myShopBtn;
            return;
        }
        else if (button == myBagBtn.gameObject)
        {
            TipCanvas.instance.Show((int)TipCanvas.TipType.NoticePanel);
            currentButton = myBagBtn;
            return;
        }
        else if (button == myHomeBtn.gameObject)
        {
            type = Type.home;
            currentButton = null;
        }

        if (BtnClick != null)
        {
            BtnClick(type);
        }
    }
}
