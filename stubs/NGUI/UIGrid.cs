// Stand-in for NGUI (Tasharen Entertainment; not available here): UIGrid, which lays its active
// children out in cells, and UIScrollView, whose ResetPosition scrolls back to the start.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Cells per row; 0 puts every child on one row.</summary>
    public int maxPerLine = 0;

    /// <summary>
    /// Active children in child order: left to right from the grid's origin, a new row
    /// cellHeight lower after every maxPerLine children. Inactive children keep their place.
    /// </summary>
    public virtual void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
                continue;
            t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, t.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    Vector3 startPosition;
    bool hasStart;

    void Awake()
    {
        Remember();
    }

    void Remember()
    {
        if (!hasStart)
        {
            startPosition = transform.localPosition;
            hasStart = true;
        }
    }

    /// <summary>Puts the scrolled content back where it was at the start.</summary>
    public void ResetPosition()
    {
        Remember();
        transform.localPosition = startPosition;
    }
}
