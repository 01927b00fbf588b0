// Stand-in for NGUI (Tasharen Entertainment; not available here): UIProgressBar and UISlider, a
// value from 0 to 1 (callers read it back; nothing here draws the bar).
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
    }
}

public class UISlider : UIProgressBar
{
}
