// Stand-in for NGUI (Tasharen Entertainment; not available here): UIGrid, which lays its active
// children out in cells, and UIScrollView, whose ResetPosition scrolls back to the start.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;

    /// <summary>
    /// Active children in child order, left to right on one row from the grid's origin.
    /// Inactive children keep their place.
    /// </summary>
    public virtual void Reposition()
    {
        int x = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
                continue;
            t.localPosition = new Vector3(x * cellWidth, 0f, t.localPosition.z);
            ++x;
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
