/*
 * Drives a registration screen made of several child panels: selecting sex, activation, activation
 * failure and tips. Awake publishes the component through a static Instance. Each OnEnable resets
 * which panels are visible and subscribes two DataCenter events, which OnDisable removes again.
 * The URL event hands its url to LoginController to build a QR code. The register event swaps the
 * QR texture for the activation panel, advances the tips step and stores the returned profile
 * fields.
 */
using UnityEngine;

public class UIRegisterPanel : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, so Instance is null before any instance awakes, and a later instance
    /// replaces an earlier one.
    /// </summary>
    private static UIRegisterPanel m_instance;

    public static UIRegisterPanel Instance { get { return m_instance; } }

    public GameObject m_SelectSexPanel;
    public GameObject m_activePanel;
    public GameObject m_activeFailPanel;
    public GameObject m_registTipsPanel;

    [SerializeField]
    private UITexture m_registerQRCode;
    [HideInInspector]
    public DataClass.ActiveRegisterInfo m_activeRegisterInfo = new DataClass.ActiveRegisterInfo();

    private void Awake()
    {
        m_instance = this;
    }

    void Init()
    {
        ShowSelectSexPanel();
        ShowRegistTipsPanel();
        HideActiveFailPanel();
        HideActivePanel();
    }

    void OnEnable()
    {
        Debug.Log("OnEnable");

        // Init runs on every enable, so reopening the panel returns it to the sex-selection and
        // tips state.
        Init();
        // These subscriptions are paired with the removals in OnDisable, so an inactive panel
        // receives no events and repeated enables do not add duplicate handlers.
        DataCenter.SC_WeiXinRegisterUrl += WeiXinRegisterUrlHandle;
        DataCenter.SC_WeiXinRegister += WeiXinRegisterStep_Two;
    }

    void OnDisable()
    {
        DataCenter.SC_WeiXinRegisterUrl -= WeiXinRegisterUrlHandle;
        DataCenter.SC_WeiXinRegister -= WeiXinRegisterStep_Two;
    }


    void Show()
    {
        gameObject.SetActive(true);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The order is hide then show. If both arguments are the same object, it ends up active.
    /// </summary>
    public void ChangeUI(GameObject _from,GameObject _to)
    {
        _from.SetActive(false);
        _to.SetActive(true);
    }


    //性别选择
    public void ShowSelectSexPanel()
    {
        m_SelectSexPanel.gameObject.SetActive(true);
    }
    public void HideSelectSexPanel()
    {
        m_SelectSexPanel.gameObject.SetActive(false);
    }


    //激活界面
    public void ShowActivePanel()
    {
        m_activePanel.gameObject.SetActive(true);
    }
    public void HideActivePanel()
    {
        m_activePanel.gameObject.SetActive(false);
    }

    //激活失败
    public void ShowActiveFailPanel()
    {
        m_activeFailPanel.gameObject.SetActive(true);
    }
    public void HideActiveFailPanel()
    {
        m_activeFailPanel.gameObject.SetActive(false);
    }


    //提示界面
    public void ShowRegistTipsPanel()
    {
        m_registTipsPanel.gameObject.SetActive(true);
    }
    public void HideRegistTipsPanel()
    {
        m_registTipsPanel.gameObject.SetActive(false);
    }

    private void WeiXinRegisterUrlHandle(DataClass.WeiXinRegisterURL _data)
    {
        LoginController.instance.CreateQRcode(_data.url);
    }

    //第二步
    public void WeiXinRegisterStep_Two(DataClass.RegisterInfo _data)
    {
        // This turns off the QR code texture and turns on the activation panel.
        UIRegisterPanel.Instance.ChangeUI(m_registerQRCode.gameObject, UIRegisterPanel.Instance.m_activePanel);
        UIRegistTips.Instance.m_currentStep++;
        UIRegistTips.Instance.ShowForwardTips();
        UIRegisterPanel.Instance.m_activeRegisterInfo.nickname = _data.nickname;
        UIRegisterPanel.Instance.m_activeRegisterInfo.openid = _data.openid;
        UIRegisterPanel.Instance.m_activeRegisterInfo.city = _data.city;
        UIRegisterPanel.Instance.m_activeRegisterInfo.province = _data.province;
        UIRegisterPanel.Instance.m_activeRegisterInfo.icon = _data.icon;
    }

}
