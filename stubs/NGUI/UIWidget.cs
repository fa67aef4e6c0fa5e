// Small working replacement for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): plain state, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    private float m_alpha = 1f;

    public int width = 100;
    public int height = 100;
    public int depth;

    // Kept within 0..1.
    public float alpha
    {
        get { return m_alpha; }
        set { m_alpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }

    // There is no atlas or font to measure, so the current size is kept.
    public void MakePixelPerfect()
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
}

public class UISprite : UIWidget
{
    public string spriteName = "";

    private float m_fillAmount = 1f;

    // Kept within 0..1.
    public float fillAmount
    {
        get { return m_fillAmount; }
        set { m_fillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
