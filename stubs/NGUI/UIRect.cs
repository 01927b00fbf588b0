// Stand-in for NGUI (Tasharen Entertainment; not available here): UIRect, the base of widgets and
// panels, with its four anchors.
//
// UI space, used by the anchors and by UICamera.Raycast: the units of the UIRoot above the object
// (screen pixels times UIRoot.pixelSizeAdjustment; plain pixels when there is no UIRoot), origin at
// the screen centre, x right, y up. An object's UI position is its localPosition carried up through
// its parents' localPosition and localScale until the UIRoot (rotations are ignored). A widget's
// pivot is its centre: its rectangle is its UI position plus/minus half its width and height.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>One edge's anchor: relative (0..1 across the target) plus absolute UI units.</summary>
    [Serializable]
    public class AnchorPoint
    {
        /// <summary>Rectangle to anchor to; null (or an object with no widget) means the screen.</summary>
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    /// <summary>Recomputes the rectangle from the four anchors at once.</summary>
    public void ResetAndUpdateAnchors()
    {
        float left = Edge(leftAnchor, true);
        float right = Edge(rightAnchor, true);
        float bottom = Edge(bottomAnchor, false);
        float top = Edge(topAnchor, false);
        OnAnchor(left, bottom, right, top);
    }

    /// <summary>Takes the anchored rectangle (UI space); a panel has nothing to resize.</summary>
    protected virtual void OnAnchor(float left, float bottom, float right, float top) { }

    float Edge(AnchorPoint a, bool horizontal)
    {
        float xMin, yMin, xMax, yMax;
        UIWidget w = a.target != null ? a.target.GetComponent<UIWidget>() : null;
        if (w != null)
            w.GetUIRect(out xMin, out yMin, out xMax, out yMax);
        else
            ScreenRect(FindRoot(transform), out xMin, out yMin, out xMax, out yMax);
        if (horizontal)
            return xMin + (xMax - xMin) * a.relative + a.absolute;
        return yMin + (yMax - yMin) * a.relative + a.absolute;
    }

    /// <summary>The screen in the UI units of the given root (pixels without one).</summary>
    internal static void ScreenRect(UIRoot root, out float xMin, out float yMin, out float xMax, out float yMax)
    {
        float adj = root != null ? root.pixelSizeAdjustment : 1f;
        xMax = Screen.width * adj * 0.5f;
        yMax = Screen.height * adj * 0.5f;
        xMin = -xMax;
        yMin = -yMax;
    }

    internal static UIRoot FindRoot(Transform t)
    {
        for (Transform c = t; c != null; c = c.parent)
        {
            UIRoot root = c.GetComponent<UIRoot>();
            if (root != null)
                return root;
        }
        return null;
    }

    /// <summary>UI position of t's origin and the scale from t's local units to UI units.</summary>
    internal static Vector3 UIPosition(Transform t, out Vector3 scale)
    {
        Vector3 p = new Vector3(0f, 0f, 0f);
        scale = new Vector3(1f, 1f, 1f);
        for (Transform c = t; c != null; c = c.parent)
        {
            if (c.GetComponent<UIRoot>() != null)
                break;
            Vector3 ls = c.localScale;
            Vector3 lp = c.localPosition;
            p = new Vector3(lp.x + ls.x * p.x, lp.y + ls.y * p.y, lp.z + ls.z * p.z);
            scale = new Vector3(ls.x * scale.x, ls.y * scale.y, ls.z * scale.z);
        }
        return p;
    }

    /// <summary>Moves t so its origin sits at the given UI position.</summary>
    internal static void SetUIPosition(Transform t, float x, float y)
    {
        Vector3 ps = new Vector3(1f, 1f, 1f);
        Vector3 pp = new Vector3(0f, 0f, 0f);
        if (t.parent != null)
            pp = UIPosition(t.parent, out ps);
        Vector3 lp = t.localPosition;
        t.localPosition = new Vector3((x - pp.x) / ps.x, (y - pp.y) / ps.y, lp.z);
    }
}
