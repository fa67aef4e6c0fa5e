/*
 * Moves one shared mask sprite under a given parent at a given depth, and puts back its original
 * parent and depth on hide. Awake records those originals, so ShowMask and HideMask depend on
 * Awake having run first.
 */
using UnityEngine;

public class UIMaskMgr : BaseWindows
{
    static UIMaskMgr m_instance;
    [SerializeField]
    UISprite                 m_mask;

    Transform                m_parent;
    int                      m_originDepth;
    public static UIMaskMgr Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
        m_parent = this.transform.parent;
        m_originDepth = m_mask.depth;
    }

    public void ShowMask(int _depth,Transform _parent)
    {
        m_mask.depth = _depth;
        this.transform.SetParent(_parent);
        Show();
    }

    public void HideMask()
    {
        m_mask.depth = m_originDepth;
        this.transform.SetParent(m_parent);
        Hide();
    }
}
