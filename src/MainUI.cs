/*
 * Persistent singleton that switches between the hall and waiting room screens. Awake keeps it
 * across scene loads, registers the instance and deactivates it, so nothing shows until Show is
 * called. Show activates it, shows one screen while hiding the other, and turns on the notice
 * panel and music player; Hide resets the mask fade and deactivates it.
 */
using UnityEngine;
using DataClass;

public class MainUI : MonoBehaviour
{
    public enum UIType
    {
        Hall,
        WaitingRoom
    }

    private static MainUI _instance;
    public static MainUI instance
    {
        get { return _instance; }
    }

    public HallUI myHallUI;
    public WaitingRoomUI myWaitingRoomUI;

    public UISprite myMask;
    public TweenAlpha myMaskTween;

    public GameObject m_myNoticePanelUI;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        _instance = this;

        gameObject.SetActive(false);
    }

    public void Show(UIType type)
    {
        gameObject.SetActive(true);

        switch (type)
        {
            case UIType.Hall:
                myWaitingRoomUI.Hide();
                myHallUI.Show();
                break;
            case UIType.WaitingRoom:
                myWaitingRoomUI.Show();
                myHallUI.Hide();
                break;
        }

        if(!m_myNoticePanelUI.activeSelf)
        {
            m_myNoticePanelUI.SetActive(true);
        }

        // Sound leaves the music player inactive; it plays and takes keys on either screen.
        MusicPlayer.instance.gameObject.SetActive(true);
    }

    public void Hide()
    {
        myMask.alpha = 0f;
		myMaskTween.ResetToBeginning();
        myMask.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }
}
