/*
 * Pops up a three-choice difficulty picker and reports the choice through BtnClick. Show(int)
 * activates the object, runs the inherited show and preselects a button from the given level,
 * while clicks and board keys are wired only while the object is enabled. A click reports its
 * level and then hides the panel; pressing Down while the hard button is current hides it and
 * reports non instead. Hiding clears the selection and deactivates the object 0.4 seconds later.
 */
using UnityEngine;
using System.Collections;
using DataClass;

public class DifficultyPanel : DanceTipPanel
{
    /// <summary>
    /// In this file non is sent only when the player backs out with Down from the hard button; no
    /// click produces it.
    /// </summary>
    public enum Type
    {
        non,
        easy,
        normal,
        hard
    }

    public DanceButton myEasyBtn;
    public DanceButton myNormalBtn;
    public DanceButton myHardBtn;

    public System.Action<Type> BtnClick;

    /// <summary>
    /// The panel's start and end y and width are assigned before the inherited Awake is called.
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
        myEasyBtn.onClick += DanceBtnClickHandler;
        myNormalBtn.onClick += DanceBtnClickHandler;
        myHardBtn.onClick += DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        myEasyBtn.onClick -= DanceBtnClickHandler;
        myNormalBtn.onClick -= DanceBtnClickHandler;
        myHardBtn.onClick -= DanceBtnClickHandler;
        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    public void Show(int difficulty)
    {
        gameObject.SetActive(true);
        Show();

        // 1 picks easy and 2 picks normal; any other value, such as 0 or 3, falls through to hard.
        if (difficulty == 1)
        {
            currentButton = myEasyBtn;
        }
        else if (difficulty == 2)
        {
            currentButton = myNormalBtn;
        }
        else
        {
            currentButton = myHardBtn;
        }
    }

    protected override void Hide()
    {
        base.Hide();

        currentButton = null;

        // Stopping by name first means a second Hide restarts the 0.4 second delay rather than
        // queueing another deactivation.
        StopCoroutine("HideAnim");
        StartCoroutine("HideAnim");
    }

    IEnumerator HideAnim()
    {
        yield return new WaitForSeconds(0.4f);

        gameObject.SetActive(false);
    }

    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
        if (currentButton == myHardBtn && keyType == Interactive.KeyType.Down)
        {
            Hide();

            if (BtnClick != null)
            {
                BtnClick(Type.non);
            }
        }
        else
        {
            base.BoardKeyDown(keyType);
        }
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        // Defaults to easy, so a button matching none of the three is reported as easy.
        Type type = Type.easy;

        if (button == myEasyBtn.gameObject)
        {
            type = Type.easy;
        }
        else if (button == myNormalBtn.gameObject)
        {
            type = Type.normal;
        }
        else if (button == myHardBtn.gameObject)
        {
            type = Type.hard;
        }

        if (BtnClick != null)
        {
            BtnClick(type);
        }

        // BtnClick runs before Hide, so a handler still sees the clicked button as current.
        Hide();
    }
}
