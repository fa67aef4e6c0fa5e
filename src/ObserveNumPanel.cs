/*
 * Pops up an eight-button number picker and reports the chosen number, 1 to 8, through BtnClick.
 * Show(int) activates the object, runs the inherited show and preselects the matching button.
 * Clicks and board keys are wired only while the object is enabled. A click reports its number and
 * then hides; Down while button 7 or 8 is current hides and reports 0 instead. Hide here clears
 * the selection after the inherited hide and starts no delayed deactivation of its own.
 */
using UnityEngine;
using System.Collections;

public class ObserveNumPanel : DanceTipPanel
{
    public DanceButton my1Btn;
    public DanceButton my2Btn;
    public DanceButton my3Btn;
    public DanceButton my4Btn;
    public DanceButton my5Btn;
    public DanceButton my6Btn;
    public DanceButton my7Btn;
    public DanceButton my8Btn;

    public System.Action<int> BtnClick;

    /// <summary>
    /// The same start and end y and width as the difficulty picker, assigned before the inherited
    /// Awake is called.
    /// </summary>
    void Awake()
    {
        myPanelBeginY = -145f;
        myPanelBeginW = 1f;
        myPanelEndY = 0f;
        myPanelEndW = 310f;

        base.Awake();
    }

    void OnEnable()
    {
        my1Btn.onClick += DanceBtnClickHandler;
        my2Btn.onClick += DanceBtnClickHandler;
        my3Btn.onClick += DanceBtnClickHandler;
        my4Btn.onClick += DanceBtnClickHandler;
        my5Btn.onClick += DanceBtnClickHandler;
        my6Btn.onClick += DanceBtnClickHandler;
        my7Btn.onClick += DanceBtnClickHandler;
        my8Btn.onClick += DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        my1Btn.onClick -= DanceBtnClickHandler;
        my2Btn.onClick -= DanceBtnClickHandler;
        my3Btn.onClick -= DanceBtnClickHandler;
        my4Btn.onClick -= DanceBtnClickHandler;
        my5Btn.onClick -= DanceBtnClickHandler;
        my6Btn.onClick -= DanceBtnClickHandler;
        my7Btn.onClick -= DanceBtnClickHandler;
        my8Btn.onClick -= DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    public void Show(int num)
    {
        gameObject.SetActive(true);
        Show();

        // Maps the number straight to its button, so 3 selects my3Btn; a value such as 0 or 9
        // matches no branch and sets no button here.
        if (num == 1)
        {
            currentButton = my1Btn;
        }
        else if (num == 2)
        {
            currentButton = my2Btn;
        }
        else if (num == 3)
        {
            currentButton = my3Btn;
        }
        else if (num == 4)
        {
            currentButton = my4Btn;
        }
        else if (num == 5)
        {
            currentButton = my5Btn;
        }
        else if (num == 6)
        {
            currentButton = my6Btn;
        }
        else if (num == 7)
        {
            currentButton = my7Btn;
        }
        else if (num == 8)
        {
            currentButton = my8Btn;
        }
    }

    protected override void Hide()
    {
        base.Hide();

        // With the selection cleared, a later Down press no longer matches buttons 7 or 8 and goes
        // to the inherited navigation.
        currentButton = null;
    }

    IEnumerator HideAnim()
    {
        yield return new WaitForSeconds(0.4f);

        gameObject.SetActive(false);
    }

    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
        // Down from button 7 or 8 backs out and reports 0, a value no click sends; every other key
        // and button uses the inherited navigation.
        if((currentButton == my7Btn || currentButton == my8Btn) && keyType == Interactive.KeyType.Down)
        {
            Hide();
            
            if (BtnClick != null)
            {
                BtnClick(0);
            }
        }
        else
        {
            base.BoardKeyDown(keyType);
        }
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        // Defaults to 1, so a button matching none of the eight is reported as 1.
        int num = 1;
        
        if (button == my1Btn.gameObject)
        {
            num = 1;
        }
        else if (button == my2Btn.gameObject)
        {
            num = 2;
        }
        else if (button == my3Btn.gameObject)
        {
            num = 3;
        }
        else if (button == my4Btn.gameObject)
        {
            num = 4;
        }
        else if (button == my5Btn.gameObject)
        {
            num = 5;
        }
        else if (button == my6Btn.gameObject)
        {
            num = 6;
        }
        else if (button == my7Btn.gameObject)
        {
            num = 7;
        }
        else if (button == my8Btn.gameObject)
        {
            num = 8;
        }

        if (BtnClick != null)
        {
            BtnClick(num);
        }

        // BtnClick runs before Hide, so a handler still sees the clicked button as current.
        Hide();
    }
}
