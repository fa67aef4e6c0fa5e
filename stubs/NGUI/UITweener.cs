// Small working replacement for NGUI's tweens (UITweener, TweenAlpha, TweenScale, TweenPosition), driven by engine time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;

    // 0 = from, 1 = to.
    private float m_factor;
    // +1 plays toward "to", -1 toward "from".
    private int m_direction = 1;

    public void PlayForward()
    {
        m_direction = 1;
        enabled = true;
    }

    public void PlayReverse()
    {
        m_direction = -1;
        enabled = true;
    }

    // Back to the start of the current direction, applied at once.
    public void ResetToBeginning()
    {
        m_factor = m_direction > 0 ? 0f : 1f;
        Apply(m_factor);
    }

    // Advances toward the end of the current direction; the tween disables itself when it gets there.
    void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        m_factor += m_direction * step;
        if (m_factor > 1f)
        {
            m_factor = 1f;
        }
        else if (m_factor < 0f)
        {
            m_factor = 0f;
        }
        Apply(m_factor);
        if ((m_direction > 0 && m_factor >= 1f) || (m_direction < 0 && m_factor <= 0f))
        {
            enabled = false;
        }
    }

    protected abstract void Apply(float factor);

    protected static Vector3 Lerp(Vector3 from, Vector3 to, float factor)
    {
        return from + (to - from) * factor;
    }
}

// Alpha of the UIWidget, or else the UIPanel, on the same GameObject.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Apply(float factor)
    {
        float value = from + (to - from) * factor;
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = value;
            return;
        }
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.alpha = value;
        }
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Apply(float factor)
    {
        transform.localScale = Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Apply(float factor)
    {
        transform.localPosition = Lerp(from, to, factor);
    }
}
