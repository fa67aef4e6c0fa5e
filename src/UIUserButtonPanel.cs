/*
 * Runs the logged-in user's menu: start game, exit (logout) with a confirm dialog, about with its
 * close button, and a quit-game dialog. One click handler matches the clicked object against each
 * button. OnEnable resets the selection to Start, clears the start-once flag, subscribes every
 * button and takes sole hold of board key input. OnDisable re-initialises the buttons and
 * unsubscribes them. Logging out wipes PlayerPrefs, shows the guest panel and deactivates this
 * one.
 */
using UnityEngine;
public class UIUserButtonPanel : DanceButtonPanel
{
    static UIUserButtonPanel m_instance;
    public static UIUserButtonPanel Instance
    {
        get { return m_instance; }
    }

    [SerializeField]
    DanceButton m_startGameBtn;
    [SerializeField]
    DanceButton m_exitBtn;
    [SerializeField]
    DanceButton m_AboutBtn;
    [SerializeField]
    DanceButton m_sureBtn;
    [SerializeField]
    DanceButton m_cancelBtn;
    [SerializeField]
    DanceButton m_existSureBtn;
    [SerializeField]
    DanceButton m_existCancelBtn;
    [SerializeField]
    DanceButton m_userSureBtn;
    /// <summary>
    /// Allows only one start-game request per enable. Only Init clears it, so a second request
    /// needs the panel to be disabled and enabled again.
    /// </summary>
    bool m_startBtnIsClick;
    [SerializeField]
    GameObject m_userPanel;
    [SerializeField]
    GameObject m_gusterPanel;
    [SerializeField]
    GameObject m_ExistPanel;
    [SerializeField]
    GameObject m_userAboutPanel;

    [SerializeField]
    UILoginPanel m_uiLoginPanel;
    [SerializeField]
    GameObject m_existGamePanel;
    [SerializeField]
    GameObject m_3dModle;
    void Awake()
    {
        m_instance = this;
    }

    void OnEnable()
    {
        Init();
        m_startGameBtn.onClick += DanceBtnClickHandler;
        m_exitBtn.onClick += DanceBtnClickHandler;
        m_AboutBtn.onClick += DanceBtnClickHandler;
        m_sureBtn.onClick += DanceBtnClickHandler;
        m_cancelBtn.onClick += DanceBtnClickHandler;
        m_existSureBtn.onClick += DanceBtnClickHandler;
        m_existCancelBtn.onClick += DanceBtnClickHandler;
        m_userSureBtn.onClick += DanceBtnClickHandler;
        // Nulling the delegate drops any other panel's key handler, leaving this one as the only
        // receiver.
        if (Interactive.instance.BoardKeyDown != null)
        {
            Interactive.instance.BoardKeyDown = null;
        }
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        // Buttons are re-initialised on disable, so they are back in their default state for the
        // next show.
        InitBtn();
        m_startGameBtn.onClick -= DanceBtnClickHandler;
        m_exitBtn.onClick -= DanceBtnClickHandler;
        m_AboutBtn.onClick -= DanceBtnClickHandler;
        m_sureBtn.onClick -= DanceBtnClickHandler;
        m_cancelBtn.onClick -= DanceBtnClickHandler;
        m_existSureBtn.onClick -= DanceBtnClickHandler;
        m_existCancelBtn.onClick -= DanceBtnClickHandler;
        m_userSureBtn.onClick -= DanceBtnClickHandler;
    }

    void Init()
    {
        m_startBtnIsClick = false;
        currentButton = m_startGameBtn;
    }
    void InitBtn()
    {
        m_startGameBtn.Init();
        m_exitBtn.Init();
        m_AboutBtn.Init();
        m_sureBtn.Init();
        m_cancelBtn.Init();
        m_existSureBtn.Init();
        m_existCancelBtn.Init();
        m_userSureBtn.Init();
    }
    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
        base.BoardKeyDown(keyType);
    }

    protected override void DanceBtnClickHandler(GameObject button)
    {
        if (m_startGameBtn.gameObject == button)
        {
            StartCoroutine(m_startGameBtn.ClickDownBtn());
            // The start request needs the full song list. Without it, tip code -4006 is shown and
            // the flag stays false, so a later click can still send the request.
            if (GameVO.m_getAllSongFinish)
            {
                if (!m_startBtnIsClick)
                {
                    m_startBtnIsClick = true;
                    DataCenter.Send_UserStartGame();
                }
            }
            else
            {
                TipCanvas.instance.Show(-4006);
            }
        }
        else if (m_exitBtn.gameObject == button)
        {
            StartCoroutine(m_exitBtn.ClickDownBtn());
            // Opening the exit dialog hides the 3D model and selects the dialog's confirm button.
            m_ExistPanel.SetActive(true);
            m_3dModle.SetActive(false);
            currentButton = m_sureBtn;
        }
        else if (m_AboutBtn.gameObject == button)
        {
            StartCoroutine(m_AboutBtn.ClickDownBtn());
            m_userAboutPanel.SetActive(true);
            currentButton.HideSelectIcon();
            currentButton = m_userSureBtn;
            m_3dModle.SetActive(false);
        }
        else if (m_sureBtn.gameObject == button)
        {
            StartCoroutine(m_sureBtn.ClickDownBtn());
            // Logout sends the request, then deletes every PlayerPrefs key, not only login ones,
            // and swaps to the guest panel.
            DataCenter.Send_Logout();
            PlayerPrefs.DeleteAll();
            m_gusterPanel.SetActive(true);
            m_ExistPanel.SetActive(false);
            m_uiLoginPanel.HideHeadTex();
            // Deactivating runs OnDisable, which resets the buttons and removes this panel's click
            // handlers.
            gameObject.SetActive(false);
        }
        else if (m_cancelBtn.gameObject == button)
        {
            StartCoroutine(m_cancelBtn.ClickDownBtn());
            m_ExistPanel.SetActive(false);
            m_3dModle.SetActive(true);
            // Cancelling logout closes the dialog, restores the model and returns the selection to
            // the exit button.
            currentButton = m_exitBtn;
        }
        else if (m_existCancelBtn.gameObject == button)
        {
            StartCoroutine(m_existCancelBtn.ClickDownBtn());
            // The quit dialog's cancel closes m_existGamePanel and selects Start again. No branch
            // here opens that panel.
            m_existGamePanel.SetActive(false);
            currentButton = m_startGameBtn;
        }
        else if (m_existSureBtn.gameObject == button)
        {
            StartCoroutine(m_existSureBtn.ClickDownBtn());
            Umeng.GA.FinishLevel("Login");
            Application.Quit();
        }
        else if (m_userSureBtn.gameObject == button)
        {
            StartCoroutine(m_userSureBtn.ClickDownBtn());
            m_userAboutPanel.SetActive(false);
            currentButton.HideSelectIcon();
            currentButton = m_startGameBtn;
            m_3dModle.SetActive(true);
        }
    }
    /// <summary>
    /// Lets other code select the quit dialog's confirm button.
    /// </summary>
    public void CurrenBtn()
    {
        currentButton = m_existSureBtn;
    }
    public void HideCurrentBtn()
    {
        currentButton.HideSelectIcon();
    }
}
