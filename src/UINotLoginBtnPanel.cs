/*
 * Runs the guest menu: start, login, register and about buttons, plus the confirm and cancel
 * buttons of an exit dialog and the close button of an about dialog. One click handler compares
 * the clicked object with each button in turn. Enabling resets the selection to Start, shows both
 * models, subscribes all seven buttons, takes sole hold of board key input and re-initialises
 * every button. Disabling removes the click subscriptions. currentButton moves between the menu
 * and the dialogs as they open and close.
 */
using UnityEngine;

public class UINotLoginBtnPanel : DanceButtonPanel
{
    static UINotLoginBtnPanel m_instance;
    public static UINotLoginBtnPanel Instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// OnEnable subscribes to all seven buttons and InitBtn calls Init on each, so every one must
    /// be assigned before the panel is enabled.
    /// </summary>
    public DanceButton m_gusterStartBtn;
    public DanceButton m_gusterLoginBtn;
    public DanceButton m_gusterRegisterBtn;
    public DanceButton m_gusterAboutBtn;
    public DanceButton m_sureExistPanelBtn;
    public DanceButton m_cancelExistPanelBtn;
    public DanceButton m_gusterAboutPanelSureBtn;

    public GameObject m_model;
    public GameObject m_ExistPanel;
    public GameObject m_girlModel;
    public GameObject m_aboutPanel;
    void Awake()
    {
        m_instance = this;
    }

    void OnEnable()
    {
        Init();
        m_gusterStartBtn.onClick += DanceBtnClickHandler;
        m_gusterLoginBtn.onClick += DanceBtnClickHandler;
        m_gusterRegisterBtn.onClick += DanceBtnClickHandler;
        m_gusterAboutBtn.onClick += DanceBtnClickHandler;
        m_sureExistPanelBtn.onClick += DanceBtnClickHandler;
        m_cancelExistPanelBtn.onClick += DanceBtnClickHandler;
        m_gusterAboutPanelSureBtn.onClick += DanceBtnClickHandler;
        // Setting the delegate to null first removes every other subscriber, so this panel alone
        // gets board keys.
        if (Interactive.instance.BoardKeyDown != null)
        {
            Interactive.instance.BoardKeyDown = null;
        }
        Interactive.instance.BoardKeyDown += BoardKeyDown;
        InitBtn();
    }

    void OnDisable()
    {
        m_gusterStartBtn.onClick -= DanceBtnClickHandler;
        m_gusterLoginBtn.onClick -= DanceBtnClickHandler;
        m_gusterRegisterBtn.onClick -= DanceBtnClickHandler;
        m_gusterAboutBtn.onClick -= DanceBtnClickHandler;
        m_sureExistPanelBtn.onClick -= DanceBtnClickHandler;
        m_cancelExistPanelBtn.onClick -= DanceBtnClickHandler;
        m_gusterAboutPanelSureBtn.onClick -= DanceBtnClickHandler;
    }

    void Init()
    {
        currentButton = m_gusterStartBtn;
        m_model.SetActive(true);
        m_girlModel.SetActive(true);
    }

    void InitBtn()
    {
        m_gusterStartBtn.Init();
        m_gusterLoginBtn.Init();
        m_gusterRegisterBtn.Init();
        m_gusterAboutBtn.Init();
        m_sureExistPanelBtn.Init();
        m_cancelExistPanelBtn.Init();
        m_gusterAboutPanelSureBtn.Init();
    }

    /// <summary>
    /// Lets other code move the selection to the exit dialog's confirm button. No branch in this
    /// class opens that dialog itself.
    /// </summary>
    public void SetCurrentBtn()
    {
        currentButton = m_sureExistPanelBtn;
    }
    protected override void BoardKeyDown(Interactive.KeyType keyType)
    {
        base.BoardKeyDown(keyType);
    }
    public void HideCurrentBtn()
    {
        currentButton.HideSelectIcon();
    }
    protected override void DanceBtnClickHandler(GameObject button)
    {
        // Start works only once GameVO.m_songLoadComplete is set. Before that, a click on it
        // matches no later branch and does nothing at all, not even the press animation.
        if (m_gusterStartBtn.gameObject == button && GameVO.m_songLoadComplete)
        {
            StartCoroutine(m_gusterStartBtn.ClickDownBtn());
            GameVO.m_debugSongIndex = 1;
            GameVO.isDebug = true;
          
            // Debug data is prepared before the scene change, so the hall loads with it already in
            // place.
            TryDebug.DebugDataInit();

            SceneController.Change(SceneController.Type.hall);
        }
        else if (m_gusterLoginBtn.gameObject == button)
        {
            StartCoroutine(m_gusterLoginBtn.ClickDownBtn());
            GameVO.m_isRegisterLogin = false;
            // Connect is tried first and Connected is then checked again. If it is still false
            // after Connect returns, no login request is sent on this click.
            if (!MySocket.instance.Connected)
            {
                NetConnection.Connect();
            }
            if (MySocket.instance.Connected)
            {
                DataCenter.Send_RequestWeiXinLogin(GameVO.randomID);
            }
        }
        else if (m_gusterRegisterBtn.gameObject == button)
        {
            StartCoroutine(m_gusterRegisterBtn.ClickDownBtn());
            // Register switches to the register panel only while connected. Otherwise the press
            // animation is the only effect.
            if (MySocket.instance.Connected)
            {
                LoginController.instance.ChangeUI(LoginController.instance.m_uiLoginPanel, LoginController.instance.m_uiRegisterPanel);
            }
        }
        else if (m_gusterAboutBtn.gameObject == button)
        {
            StartCoroutine(m_gusterAboutBtn.ClickDownBtn());
            m_aboutPanel.SetActive(true);
            // The old highlight is hidden before the selection moves to the about dialog's button,
            // and the model is hidden while the dialog is open.
            currentButton.HideSelectIcon();
            currentButton = m_gusterAboutPanelSureBtn;
            m_model.SetActive(false);
        }
        else if (m_sureExistPanelBtn.gameObject == button)
        {
            StartCoroutine(m_sureExistPanelBtn.ClickDownBtn());
            // Reports the "Login" level as finished to Umeng analytics, then quits the
            // application.
            Umeng.GA.FinishLevel("Login");
            Application.Quit();
        }
        else if (m_cancelExistPanelBtn.gameObject == button)
        {
            StartCoroutine(m_cancelExistPanelBtn.ClickDownBtn());
            // Closing the exit dialog brings the model back and returns the selection to Start.
            m_ExistPanel.SetActive(false);
            m_model.SetActive(true);
            currentButton.HideSelectIcon();
            currentButton = m_gusterStartBtn;
        }
        else if (m_gusterAboutPanelSureBtn.gameObject == button)
        {
            StartCoroutine(m_gusterAboutPanelSureBtn.ClickDownBtn());
            m_aboutPanel.SetActive(false);
            currentButton.HideSelectIcon();
            currentButton = m_gusterStartBtn;
            m_model.SetActive(true);
        }
    }
}
