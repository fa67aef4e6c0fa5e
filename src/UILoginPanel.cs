/*
 * Drives the login panel. On enable, it picks whether guest or user buttons show from the GameVO
 * flags, and it listens for DataCenter's WeChat events for as long as it stays enabled. A login
 * URL event turns the panel into a QR-code view. A login event stores the returned user info and
 * hands the button and QR switching to LoginController. For a returning user, a coroutine
 * downloads the avatar and then shows it with the nickname.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using DataClass;
public class UILoginPanel : MonoBehaviour
{
    #region 变量参数
    [SerializeField]
    private Transform m_guesterBtns;
    [SerializeField]
    private Transform m_userBtns;
    public GameObject m_guestBtn = null;//游客按钮
    public GameObject m_userBtn = null;//用户按钮
    public GameObject m_loginTips = null;//微信扫码框
    public GameObject m_headTexContainer;
    [SerializeField]
    private UITexture m_headTex;
    [SerializeField]
    private UITexture m_weiXinLoginCodeTex;
    private Texture2D m_weiXinQRcodePic; //微信登录二维码  
    [SerializeField]
    private SelectSexModle m_selectSexModle = null;
    [SerializeField]
    private UILabel m_nameLab = null;
    [SerializeField]
    private UILabel m_cvShowLable = null;
    #endregion
    #region 方法区
    void Awake()
    {

    }

    void OnEnable()
    {
        Init();
		// Handlers are added here and removed in OnDisable, so they only fire while the panel is
		// active and repeated enables don't stack duplicate subscriptions.
		DataCenter.SC_WeiXinLoginUrl += WeiXinLoginCreateQRCode;
		DataCenter.SC_WeiXinLogin += WeiXinLogin;//接受微信登录
    }
    private void SetVersionAndChannel()
    {
        // With PlatformVersion 2 and ConfigVersion 5 the label reads "V2-5".
        m_cvShowLable.text = "V" + NetConnection.PlatformVersion + "-"+NetConnection.ConfigVersion;
    }
    void OnDisable()
    {
		DataCenter.SC_WeiXinLoginUrl -= WeiXinLoginCreateQRCode;
		DataCenter.SC_WeiXinLogin -= WeiXinLogin;
        // Disabling hides all three groups, and Init re-selects one on the next enable.
        m_guestBtn.SetActive(false);
        m_userBtn.SetActive(false);
        m_loginTips.SetActive(false);
    }
	
	/// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        DataCenter.Send_GetBuyChannel(NetConnection.channel); //获取渠道信息
        SetVersionAndChannel();
        if (!GameVO.isDebug)//不是前端调试
        {
            // Debug mode always gets the guest view. Otherwise, returning to login from the hall,
            // after registering, or on auto-login gives the user view, unless the player was
            // kicked off.
            if (GameVO.m_isbackHallToLogin || GameVO.m_isRegisterLogin || GameVO.m_isAutoLogin)//手动登录  自动登录
            {
                if (GameVO.m_isKickOff)
                {
                    m_guestBtn.SetActive(true);
                    m_userBtn.SetActive(false);
                    m_loginTips.SetActive(false);
                    // Clearing the flag makes the kicked-off guest view one-shot, so the next
                    // enable under the same login flags falls through to the user view.
                    GameVO.m_isKickOff = false;
                }
                else
                {
                    m_guestBtn.SetActive(false);
                    m_userBtn.SetActive(true);
                    m_loginTips.SetActive(false);
                    LoginController.instance.HideModle();
                    // Reads GameVO.playerInfo's icon and nickname, so playerInfo must already be
                    // set on this path.
                    StartCoroutine(GetWeuXubHeadTex(GameVO.playerInfo));
                }
            }
            else//游客    
            {
                m_guestBtn.SetActive(true);
                m_userBtn.SetActive(false);
                m_loginTips.SetActive(false);
            }
            // Runs in both non-debug branches, so the avatar is activated even for the guest view.
            ShowHeadTex();
        }
        else//游客
        {
            m_guestBtn.SetActive(true);
            m_userBtn.SetActive(false);
            m_loginTips.SetActive(false);
        }

    }
    //开启登录UI视图
    public void Show()
    {
        gameObject.SetActive(true);
    }
    //隐藏登录UI视图
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 创建微信登录二维码
    /// </summary>
    /// <param name="_data"></param>
    private void WeiXinLoginCreateQRCode(WeiXinLoginURL _data)
    {
        Debug.Log("url = " + _data.url);
        LoginController.instance.CreateQRcode(_data.url);
        m_guestBtn.SetActive(false);
        m_headTex.gameObject.SetActive(false);
        m_loginTips.SetActive(true);
        m_selectSexModle.HideModle();
    }
    /// <summary>
    /// 微信登录
    /// </summary>
    /// <param name="_data"></param>
	public void WeiXinLogin(Login _data)
	{
		// Acts only while LoginController's user buttons are inactive, so a login event arriving
		// while the user view is shown is ignored.
		if(LoginController.instance.m_userBtns.activeSelf == false)
		{
			if (GameVO.playerInfo != null)
				GameVO.playerInfo = null;
			GameVO.playerInfo = _data.userInfo;
			LoginController.instance.HideGusterBtns();
			LoginController.instance.ShowUserBtns();
			LoginController.instance.HideLoginTips();
			LoginController.instance.HideWeiXinQRCode();
			LoginController.instance.GetHeadTex();
			GameVO.m_isFirstEnterRoom = true;
			GameVO.m_isFistEnterHall = true;
			// Saves the openId under the PlayerPrefs key "openid".
			PlayerPrefs.SetString ("openid", _data.userInfo.openId);
			GameVO.isDebug = false;
		}
	}
    /// <summary>
    /// 显示微信头像
    /// </summary>
    public void ShowHeadTex()
    {
        m_headTex.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏微信头像
    /// </summary>
    public void HideHeadTex()
    {
        m_headTex.gameObject.SetActive(false);
        m_nameLab.text = string.Empty;
    }
    private IEnumerator GetWeuXubHeadTex(UserInfo _data)
    {
        WWW www = new WWW(_data.icon);
        // Suspends until the download finishes, so the texture, nickname and container appear only
        // afterwards.
        yield return www;
        m_headTex.mainTexture = www.texture;
        m_headTex.gameObject.SetActive(true);
        m_nameLab.text = _data.nickName;
        m_headTexContainer.SetActive(true);
    }

    #endregion
}
