using UnityEngine;

/// <summary>
/// 注册第一步：选择性别。左右键切换男女模型，确定后记录性别并请求注册二维码
/// </summary>
public class SelectSexModle : MonoBehaviour
{
    [SerializeField]
    private GameObject m_boyModle;
    [SerializeField]
    private GameObject m_girlModle;

    //0男 1女
    private int m_sex;

    void OnEnable()
    {
        if (Interactive.instance.BoardKeyDown != null)
        {
            Interactive.instance.BoardKeyDown = null;
        }
        Interactive.instance.BoardKeyDown += BoardKeyDown;
    }

    void OnDisable()
    {
        Interactive.instance.BoardKeyDown -= BoardKeyDown;
    }

    void BoardKeyDown(Interactive.KeyType keyType)
    {
        if (keyType == Interactive.KeyType.Left)
        {
            SelectBoyMode();
        }
        else if (keyType == Interactive.KeyType.Right)
        {
            SelectGirlMode();
        }
        else if (keyType == Interactive.KeyType.Enter)
        {
            UIRegisterPanel.Instance.m_activeRegisterInfo.sex = m_sex;
            DataCenter.Send_RequestWeiXinRegister();
            UIRegisterPanel.Instance.HideSelectSexPanel();
            UIRegistTips.Instance.m_currentStep++;
            UIRegistTips.Instance.ShowForwardTips();
        }
    }

    public void SelectBoyMode()
    {
        m_sex = 0;
        m_boyModle.SetActive(true);
        m_girlModle.SetActive(false);
    }

    public void SelectGirlMode()
    {
        m_sex = 1;
        m_boyModle.SetActive(false);
        m_girlModle.SetActive(true);
    }

    public void HideModle()
    {
        m_boyModle.SetActive(false);
        m_girlModle.SetActive(false);
    }
}
