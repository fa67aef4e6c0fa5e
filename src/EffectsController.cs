using UnityEngine;

/// <summary>
/// 舞台高潮特效
/// </summary>
public class EffectsController : MonoBehaviour
{
    private static EffectsController _instance;
    public static EffectsController instance
    {
        get { return _instance; }
    }

    public GameObject myClimaxEffect;
    public GameObject mySpecialEffect;
    public UISprite myEffectSprite;

    void Awake()
    {
        _instance = this;
    }

    //高潮开始，特殊高潮时同时显示特殊特效
    public void Show(bool isSpecial)
    {
        myClimaxEffect.SetActive(true);
        mySpecialEffect.SetActive(isSpecial);
    }

    public void Hide()
    {
        myClimaxEffect.SetActive(false);
        mySpecialEffect.SetActive(false);
    }

    public void ResetAlpha()
    {
        myEffectSprite.alpha = 0f;
    }
}
