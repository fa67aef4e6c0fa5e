/*
 * Exposes a static Instance property that returns the stored panel reference.
 */
using UnityEngine;

public class UIExistPanel : MonoBehaviour
{
    static UIExistPanel m_instance;
    public static UIExistPanel Instance
    {
        get
        {
            return m_instance;
        }
    }
}
