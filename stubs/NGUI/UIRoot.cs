// Stand-in for NGUI (Tasharen Entertainment; not available here): UIRoot, the top of the UI
// hierarchy, which decides how many UI units the screen spans.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public bool fitWidth = false;
    public bool fitHeight = true;
    public int manualWidth = 1280;
    public int manualHeight = 720;

    /// <summary>Height of the screen in UI units, from the fit settings.</summary>
    public int activeHeight
    {
        get
        {
            float w = Screen.width;
            float h = Screen.height;
            if (w <= 0f || h <= 0f)
                return manualHeight;
            if (fitWidth && fitHeight)
            {
                // Both: the design rectangle fits inside the screen.
                if (w / h > manualWidth / (float)manualHeight)
                    return manualHeight;
                return (int)System.Math.Round(manualWidth * h / w);
            }
            if (fitWidth)
                return (int)System.Math.Round(manualWidth * h / w);
            if (fitHeight)
                return manualHeight;
            return (int)h;
        }
    }

    /// <summary>UI units per screen pixel.</summary>
    public float pixelSizeAdjustment
    {
        get { return Screen.height > 0 ? activeHeight / (float)Screen.height : 1f; }
    }
}
