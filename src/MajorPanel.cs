/*
 * Top-level menu with stage-list, market and bag buttons, each tied to a side panel. index records
 * which side panel is current (1 stage, 2 market, 3 bag); it starts at 1, and Reset puts it back
 * to 1. Pressing Left while a menu button has focus opens the stage panel or requests market or
 * bag data, and drops menu focus. Market and bag replies arrive through DataCenter events and are
 * passed on only when the status is not negative. When a side panel reports Right past its edge,
 * focus returns to that panel's menu button.
 */
using UnityEngine;
using static Interactive;
using DataClass;

public class MajorPanel : DanceButtonPanel {

    public DanceButton myStageListBtn;
    public DanceButton myMarketBtn;
    public DanceButton myBagBtn;

    public StagePanel myStagePanel;
    public MarketPanel myMarketPanel;
    public BagPanel myBagPanel;

    private int index;

	// Use this for initialization
	void Awake () {
        index = 1;
	}

    public void Show()
    {
        // Focus starts on the stage-list button on every Show.
        currentButton = myStageListBtn;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Reset closes or resets whichever side panel index points at, so hiding the menu also
        // clears that panel.
        Reset();
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        myStageListBtn.onClick += DanceBtnClickHandler;
        myMarketBtn.onClick += DanceBtnClickHandler;
        myBagBtn.onClick += DanceBtnClickHandler;
        myStagePanel.DirectionBeyond += StageDirectionBeyond;
        myMarketPanel.DirectionBeyond += MarketDirectionBeyond;
        myBagPanel.DirectionBeyond += BagDirectionBeyond;

        DataCenter.SC_BagInfo += BagInfoResponse;
        DataCenter.SC_MarketInfo += MarketInfoResponse;

        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myStageListBtn.onClick -= DanceBtnClickHandler;
        myMarketBtn.onClick -= DanceBtnClickHandler;
        myBagBtn.onClick -= DanceBtnClickHandler;
        myStagePanel.DirectionBeyond -= StageDirectionBeyond;
        myMarketPanel.DirectionBeyond -= MarketDirectionBeyond;
        myBagPanel.DirectionBeyond -= BagDirectionBeyond;

        DataCenter.SC_BagInfo -= BagInfoResponse;
        DataCenter.SC_MarketInfo -= MarketInfoResponse;

        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    private void BagInfoResponse(BagInfo data)
    {
        // The tip is shown before the status check, so errors reach the player even though the bag
        // panel is not updated.
        TipCanvas.instance.Show(data.status);      
        if (data.status < 0) return;

        myBagPanel.Show(data);
    }

    private void MarketInfoResponse(MarketInfo data)
    {
        TipCanvas.instance.Show(data.status);
        if (data.status < 0) return;

        myMarketPanel.Show(data);
    }

    /// <summary>
    /// Only Right brings focus back here; any other key leaving the stage panel leaves the menu
    /// without focus.
    /// </summary>
    private void StageDirectionBeyond(KeyType type, DanceButton fromButton)
    {
        if (type == KeyType.Right)
        {
            currentButton = myStageListBtn;
        }
    }

    private void MarketDirectionBeyond(KeyType type, DanceButton fromButton)
    {
        if (type == KeyType.Right)
        {
            currentButton = myMarketBtn;
        }
    }

    private void BagDirectionBeyond(KeyType type, DanceButton fromButton)
    {
        if (type == KeyType.Right)
        {
            currentButton = myBagBtn;
        }
    }

    protected override void BoardKeyDown(KeyType keyType)
    {
        // Left acts on index, not on which button is focused. For example, with index 1 and focus
        // on the bag button, Left still opens the stage panel.
        if (currentButton != null && keyType == KeyType.Left)
        {
            if (index == 1)
            {
                myStagePanel.Show();
            }
            else if (index == 2)
            {
                DataCenter.Send_MarketInfo(myMarketPanel.level, myMarketPanel.pageIndex);
            }
            else if (index == 3)
            {
                DataCenter.Send_BagInfo(myBagPanel.level, myBagPanel.group, myBagPanel.pageIndex);
            }
            // After this, the code shown sets focus again only through a DirectionBeyond handler
            // or a button click.
            currentButton = null;    
        }
        else if (currentButton == myStageListBtn && keyType == KeyType.Up)
        {
            // Up from the top button goes past the menu's own edge, so it is forwarded to this
            // panel's listener and menu focus is dropped.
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
        if (button == myStageListBtn.gameObject)
        {
            // The market or bag panel is closed before the stage panel opens, and index is then
            // set back to 1.
            if (index == 2)
            {
                myMarketPanel.Hide();
            }
            else if (index == 3)
            {
                myBagPanel.Hide();
            }
            myStagePanel.Show();
            currentButton = null;
            index = 1;
        }
        else if (button == myMarketBtn.gameObject)
        {
            // Market and bag clicks only show the notice tip and keep focus on the clicked button;
            // index is not changed.
            TipCanvas.instance.Show((int)TipCanvas.TipType.NoticePanel);
            currentButton = myMarketBtn;
        }
        else if (button == myBagBtn.gameObject)
        {
            TipCanvas.instance.Show((int)TipCanvas.TipType.NoticePanel);
            currentButton = myBagBtn;
        }
    }

    private void Reset()
    {
        currentButton = null;
        // The stage panel is reset, while the market and bag panels are closed through their Hide
        // animation.
        if (index == 1)
        {
            myStagePanel.Reset();
        }
        else if (index == 2)
        {
            myMarketPanel.Hide();
        }
        else if (index == 3)
        {
            myBagPanel.Hide();
        }
        index = 1;
    }
}
