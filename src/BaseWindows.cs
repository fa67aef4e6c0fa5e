using UnityEngine;

/// <summary>
/// 窗口基类
/// </summary>
public class BaseWindows : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
