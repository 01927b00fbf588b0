// Stand-in for NGUI (Tasharen Entertainment; not available here): UIProgressBar and UISlider, a
// value from 0 to 1 (callers read it back; nothing here draws the bar), and EventDelegate, the
// handlers a scene wires to a change. A new value runs the bar's onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : UIWidgetContainer
{
    float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public float value
    {
        get { return mValue; }
        set
        {
            float before = mValue;
            mValue = value < 0f ? 0f : (value > 1f ? 1f : value);
            if (mValue != before)
                EventDelegate.Execute(onChange);
        }
    }
}

public class UISlider : UIProgressBar
{
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray())
            d.callback();
    }
}
