using UnityEngine;

public class btnTest : MonoBehaviour
{
    public UIGrid m_uiGrid;

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    public void Onclick()
    {
        Debug.Log("Onclick");
        // Reposition re-lays out the grid's children, so m_uiGrid must be assigned in the
        // Inspector.
        m_uiGrid.Reposition();
    }
}
