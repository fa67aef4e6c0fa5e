using UnityEngine;
using System.Collections;

/// <summary>
/// 提示框：按错误码显示提示文字，显示一段时间后隐藏
/// </summary>
public class TipCanvas : MonoBehaviour
{
    public enum TipType
    {
        NoticePanel = -98//敬请期待
    }

    const float ShowTime = 2f;

    private static bool isErrorCodeInit;
    private static TipCanvas _instance;
    public static TipCanvas instance
    {
        get { return _instance; }
    }

    public UILabel myTipTxt;
    public GameObject myTipPanel;

    void Awake()
    {
        if (!isErrorCodeInit)
        {
            isErrorCodeInit = true;
            ErrorCode.Init();
        }
        _instance = this;
        DontDestroyOnLoad(gameObject);
        myTipPanel.SetActive(false);
    }

    public void Show(int code)
    {
        string tip = ErrorCode.GetError(code);
        if (tip == string.Empty)
        {
            return;
        }
        myTipTxt.text = tip;
        myTipPanel.SetActive(true);
        StopCoroutine("HideTip");
        StartCoroutine("HideTip");
    }

    IEnumerator HideTip()
    {
        yield return new WaitForSeconds(ShowTime);
        myTipPanel.SetActive(false);
    }
}
