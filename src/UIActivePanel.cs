/*
 * Runs the activation-code entry panel, which has an on-screen English keyboard and a number
 * keyboard. Enabling it shows the English keyboard, routes every key and every confirm and cancel
 * button to one click handler, and listens for board input and the activation result; disabling
 * undoes all of that. UIInputCol keeps the typed characters and returns the full text, which this
 * panel writes to its label. Confirm sends that text in UIRegisterPanel's register info, and the
 * reply comes back through ActiveGameResult.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using DataClass;

public class UIActivePanel : DanceButtonPanel {
    private static UIActivePanel m_instance;
    [SerializeField]
    private UILabel m_activeCodeInput;
    [SerializeField]
    private DanceButton[] m_keyBoardBtns;
	//英文确定
	[SerializeField]
	private DanceButton m_activBtn_E;
	//英文取消
	[SerializeField]
	private DanceButton m_cancelBtn_E;
	//数字确定
	[SerializeField]
	private DanceButton m_activBtn_N;
	//数字取消
	[SerializeField]
	private DanceButton m_cancelBtn_N;

    [SerializeField]
    private GameObject m_engKeyBoard;
    [SerializeField]
    private GameObject m_numKeyBoard;
    [SerializeField]
    private DanceButton m_ABCBtn;
    [SerializeField]
    private DanceButton m_123Btn;
    [SerializeField]
    private UIInputCol m_uiInputCol;

	public static UIActivePanel Instance
	{
		get{
			return UIActivePanel.m_instance;
		}
	}

    private void Awake()
	{
        m_instance = this;
	}

    private void OnEnable()
	{
        this.Init();
		//按钮事件
		this.AddAllBtnsOnClick();
		// Added without first clearing other handlers; OnDisable removes it.
		Interactive.instance.BoardKeyDown += BoardKeyDown;
		// Activation results are handled only while the panel is enabled, since OnDisable
		// unsubscribes.
		DataCenter.SC_WeiXinRegisterActiveResult += ActiveGameResult;
	}

    private void OnDisable()
	{
		this.InitBtn();
		//按钮事件
		this.RemoveAllBtnsOnClick();
		Interactive.instance.BoardKeyDown -= BoardKeyDown;
		DataCenter.SC_WeiXinRegisterActiveResult -= ActiveGameResult;
    }

	private void InitBtn()
	{
		this.m_activBtn_E.Init();
		this.m_activBtn_N.Init ();
		this.m_cancelBtn_E.Init ();
		this.m_cancelBtn_N.Init ();
	}

    /// <summary>
    /// All buttons share this handler and are told apart by GameObject; the English and number
    /// variants of confirm and cancel do the same work and differ only in which button plays its
    /// press.
    /// </summary>
    protected override void DanceBtnClickHandler(GameObject button)
	{
		if(button==m_activBtn_E.gameObject||button==m_activBtn_N.gameObject)
		{
			if(button==m_activBtn_E.gameObject)
				StartCoroutine(m_activBtn_E.ClickDownBtn());
			else
				StartCoroutine(m_activBtn_N.ClickDownBtn());


			Debug.Log("activBtn");
			// The code and channel are written into the register info held by UIRegisterPanel and
			// the whole object is sent; the reply arrives later through ActiveGameResult.
			UIRegisterPanel.Instance.m_activeRegisterInfo.avtiveCode = this.m_activeCodeInput.text;
			UIRegisterPanel.Instance.m_activeRegisterInfo.channel = NetConnection.channel;
			DataCenter.Send_WeiXinRegisterInfo(UIRegisterPanel.Instance.m_activeRegisterInfo);
			UIRegistTips.Instance.m_currentStep = RegisterStep.NONE;
		}else if( button == m_cancelBtn_E.gameObject ||button == m_cancelBtn_N.gameObject)
		{
			if(button==m_cancelBtn_E.gameObject)
				StartCoroutine(m_cancelBtn_E.ClickDownBtn());
			else
				StartCoroutine(m_cancelBtn_N.ClickDownBtn());


			Debug.Log("cancelBtn");
			// Cancel sends nothing; it swaps the register panel for the login panel and clears the
			// step.
			LoginController.instance.ChangeUI(
															LoginController.instance.m_uiRegisterPanel
															,LoginController.instance.m_uiLoginPanel);
			UIRegistTips.Instance.m_currentStep = RegisterStep.NONE;
		}

		for (int i=0;i<this.m_keyBoardBtns.Length;i++)
		{
			if(button==m_keyBoardBtns[i].gameObject)
			{
				// Key presses are carried out in KeyBoardClick after a 0.1 second wait.
				StartCoroutine(KeyBoardClick(button,0.1f));
			}
		}
	}

	private IEnumerator KeyBoardClick(GameObject _button,float _time)
	{
		// Example: a key named "7_num" yields "7" and types it; a name with no '_' is used whole.
		// Each case waits _time seconds before acting.
		string[] _tmpStringArry = _button.name.Split('_');
		switch(_tmpStringArry[0])
		{
		case "123":
			yield return new WaitForSeconds(_time);
			this.ChangEngToNumKeyBoard();
			break;
		case "backn":
			yield return new WaitForSeconds(_time);
			// Both delete keys remove the last character; when none is left, RemoveCharList
			// returns an empty string, which clears the label.
			this.m_activeCodeInput.text = this.m_uiInputCol.RemoveCharList();
			break;
		case "backe":
			yield return new WaitForSeconds(_time);
			this.m_activeCodeInput.text = this.m_uiInputCol.RemoveCharList();
			break;
		case "ABC":
			yield return new WaitForSeconds(_time);
			this.ChangNumToEngKeyBoard();
			break;
		default:
			yield return new WaitForSeconds(_time);
			// AddCharList stores only the first character of the prefix, and once the cursor
			// passes its limit it returns the text unchanged.
			this.m_activeCodeInput.text = this.m_uiInputCol.AddCharList(_tmpStringArry[0]);
			break;
		}
	}
    protected override void BoardKeyDown(Interactive.KeyType keyType)
	{
		base.BoardKeyDown(keyType);
	}

    /// <summary>
    /// The panel always opens on the English keyboard with the 123 button focused, the same state
    /// ChangNumToEngKeyBoard produces.
    /// </summary>
    private void Init()
	{
		m_engKeyBoard.SetActive(true);
		m_numKeyBoard.SetActive(false);
		currentButton = m_123Btn;
		this.currentButton.ShowHoverIcon();
	}

	public void ChangEngToNumKeyBoard()
	{
		// Focus moves to the ABC button, the key that switches back, because the English keyboard
		// holding the 123 button is hidden next.
		currentButton = this.m_ABCBtn;
		this.currentButton.ShowHoverIcon();
		m_engKeyBoard.SetActive(false);
		m_numKeyBoard.SetActive(true);

	}
	
	public void ChangNumToEngKeyBoard()
	{
		currentButton = m_123Btn;
		this.currentButton.ShowHoverIcon();
		m_numKeyBoard.SetActive(false);
		m_engKeyBoard.SetActive(true);

	}

    private void AddAllBtnsOnClick() {

		for(int i=0;i<this.m_keyBoardBtns.Length;i++)
		{
			this.m_keyBoardBtns[i].onClick += DanceBtnClickHandler;
		}
		//EN
		this.m_activBtn_E.onClick += DanceBtnClickHandler;
		this.m_cancelBtn_E.onClick +=  DanceBtnClickHandler;
		//NUM
		this.m_activBtn_N.onClick += DanceBtnClickHandler;
		this.m_cancelBtn_N.onClick += DanceBtnClickHandler;
    }
    private void RemoveAllBtnsOnClick() {

		for(int i=0;i<this.m_keyBoardBtns.Length;i++)
		{
			 this.m_keyBoardBtns[i].onClick -= DanceBtnClickHandler;
		}
		//EN
		this.m_activBtn_E.onClick -= DanceBtnClickHandler;
		this.m_cancelBtn_E.onClick -= DanceBtnClickHandler;
		//NUM
		this.m_activBtn_N.onClick -= DanceBtnClickHandler;
		this.m_cancelBtn_N.onClick -= DanceBtnClickHandler;
    }
    
	/// <summary>
	/// No status is read here. The user info goes into GameVO and the register-login flag is set.
	/// The openid from the sent register info is saved under the "openid" PlayerPrefs key, debug
	/// mode is turned off, and the login panel replaces the register panel.
	/// </summary>
	private void ActiveGameResult(UserActiveResult _data)
	{
		GameVO.playerInfo = _data.userInfo;
		GameVO.m_isRegisterLogin = true;
		PlayerPrefs.SetString("openid",UIRegisterPanel.Instance.m_activeRegisterInfo.openid);
		GameVO.isDebug = false;
		LoginController.instance.ChangeUI(
														LoginController.instance.m_uiRegisterPanel
														,LoginController.instance.m_uiLoginPanel
														);
	}
}
