// Small working replacement for NGUI's UIPanel, UIRoot and UIInput: plain state, nothing is drawn or typed.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    private float m_alpha = 1f;

    // The clip region: x, y = centre, z, w = size.
    public Vector4 baseClipRegion;

    // Kept within 0..1.
    public float alpha
    {
        get { return m_alpha; }
        set { m_alpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

public class UIRoot : MonoBehaviour
{
    // The UI's height in virtual pixels.
    public int manualHeight = 720;
}

public class UIInput : MonoBehaviour
{
    // The one input that has the focus, if any.
    private static UIInput s_selection;

    public string value = "";

    public bool isSelected
    {
        get { return s_selection == this; }
        set
        {
            if (value)
            {
                s_selection = this;
            }
            else if (s_selection == this)
            {
                s_selection = null;
            }
        }
    }
}
