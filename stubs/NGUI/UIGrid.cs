// Small working replacement for NGUI's UIGrid: lays out the active children in cells.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Cells per row (horizontal) or column (vertical); 0 means no wrapping.
    public int maxPerLine;

    void Start()
    {
        Reposition();
    }

    // Active children in order: horizontal x = i * cellWidth, vertical y = -i * cellHeight (wrapping by maxPerLine).
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            int along = maxPerLine > 0 ? index % maxPerLine : index;
            int line = maxPerLine > 0 ? index / maxPerLine : 0;
            float x;
            float y;
            if (arrangement == Arrangement.Horizontal)
            {
                x = along * cellWidth;
                y = -line * cellHeight;
            }
            else
            {
                x = line * cellWidth;
                y = -along * cellHeight;
            }
            child.localPosition = new Vector3(x, y, child.localPosition.z);
            index++;
        }
    }
}
