using UnityEngine;
using System.Collections;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

/// <summary>
/// 登录场景控制：界面切换、微信二维码、公告、头像和返回键退出
/// </summary>
public class LoginController : MonoBehaviour
{
    const int QRCodeSize = 256;

    private static LoginController _instance;
    public static LoginController instance
    {
        get { return _instance; }
    }

    public GameObject m_uiLoginPanel;
    public GameObject m_uiRegisterPanel;
    public GameObject m_userBtns;//用户按钮
    public GameObject m_gusterBtns;//游客按钮
    public GameObject m_loginTips;//微信扫码框

    [SerializeField]
    private UITexture m_loginQRCode;
    [SerializeField]
    private UITexture m_registerQRCode;
    [SerializeField]
    private UILabel m_noticeLab;
    [SerializeField]
    private UITexture m_headTex;
    [SerializeField]
    private UILabel m_nameLab;
    [SerializeField]
    private SelectSexModle m_selectSexModle;
    [SerializeField]
    private GameObject m_existGamePanel;//用户的退出游戏框

    void Awake()
    {
        _instance = this;
    }

    //返回键打开当前按钮组的退出框
    void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
        {
            return;
        }
        if (m_userBtns.activeInHierarchy)
        {
            UIUserButtonPanel.Instance.HideCurrentBtn();
            m_existGamePanel.SetActive(true);
            UIUserButtonPanel.Instance.CurrenBtn();
        }
        else if (m_gusterBtns.activeInHierarchy)
        {
            UINotLoginBtnPanel.Instance.HideCurrentBtn();
            UINotLoginBtnPanel.Instance.m_ExistPanel.SetActive(true);
            UINotLoginBtnPanel.Instance.m_model.SetActive(false);
            UINotLoginBtnPanel.Instance.SetCurrentBtn();
        }
    }

    public void ChangeUI(GameObject _from, GameObject _to)
    {
        _from.SetActive(false);
        _to.SetActive(true);
    }

    /// <summary>
    /// 生成二维码，注册界面打开时显示在注册二维码上，否则显示在登录二维码上
    /// </summary>
    public void CreateQRcode(string url)
    {
        BitMatrix matrix = new QRCodeWriter().encode(url, BarcodeFormat.QR_CODE, QRCodeSize, QRCodeSize);
        Texture2D tex = new Texture2D(matrix.Width, matrix.Height);
        for (int x = 0; x < matrix.Width; x++)
        {
            for (int y = 0; y < matrix.Height; y++)
            {
                tex.SetPixel(x, y, matrix[x, y] ? Color.black : Color.white);
            }
        }
        tex.Apply();

        UITexture qrCode = m_uiRegisterPanel.activeSelf ? m_registerQRCode : m_loginQRCode;
        qrCode.mainTexture = tex;
        qrCode.gameObject.SetActive(true);
    }

    public void HideWeiXinQRCode()
    {
        m_loginQRCode.gameObject.SetActive(false);
        m_registerQRCode.gameObject.SetActive(false);
    }

    public void SetNotice()
    {
        m_noticeLab.text = GameVO.m_notice;
    }

    public void HideModle()
    {
        m_selectSexModle.HideModle();
    }

    public void HideGusterBtns()
    {
        m_gusterBtns.SetActive(false);
    }

    public void ShowUserBtns()
    {
        m_userBtns.SetActive(true);
    }

    public void HideLoginTips()
    {
        m_loginTips.SetActive(false);
    }

    public void GetHeadTex()
    {
        StartCoroutine(LoadHeadTex(GameVO.playerInfo));
    }

    private IEnumerator LoadHeadTex(DataClass.UserInfo _data)
    {
        WWW www = new WWW(_data.icon);
        yield return www;
        m_headTex.mainTexture = www.texture;
        m_headTex.gameObject.SetActive(true);
        m_nameLab.text = _data.nickName;
    }
}
