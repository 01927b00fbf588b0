// Stand-in for NGUI (Tasharen Entertainment; not available here): UICamera, the camera that draws
// the UI and tells whether a screen point falls on it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static readonly List<UICamera> list = new List<UICamera>();
    static Camera mMainCamera;

    public UICamera() { list.Add(this); }

    /// <summary>
    /// The UI camera: the one the host set, else the Camera on the first live object carrying a
    /// UICamera.
    /// </summary>
    public static Camera mainCamera
    {
        get
        {
            if (mMainCamera != null)
                return mMainCamera;
            list.RemoveAll(c => c == null);
            foreach (UICamera c in list)
            {
                if (c.gameObject == null || !c.gameObject.activeInHierarchy)
                    continue;
                Camera cam = c.GetComponent<Camera>();
                if (cam != null)
                    return cam;
            }
            return null;
        }
        set { mMainCamera = value; }
    }

    /// <summary>
    /// True when the screen point (pixels, origin bottom-left, as Input gives them) falls inside
    /// an enabled widget whose object is active in the scene and whose object carries an enabled
    /// Collider (the widget's rectangle is the hit area; see UIRect.cs for UI space).
    /// </summary>
    public static bool Raycast(Vector3 inPos)
    {
        UIWidget.all.RemoveAll(w => w == null);
        foreach (UIWidget w in UIWidget.all)
        {
            if (w.gameObject == null || !w.enabled || !w.gameObject.activeInHierarchy)
                continue;
            Collider col = w.GetComponent<Collider>();
            if (col == null || !col.enabled)
                continue;
            UIRoot root = UIRect.FindRoot(w.transform);
            float adj = root != null ? root.pixelSizeAdjustment : 1f;
            float x = (inPos.x - Screen.width * 0.5f) * adj;
            float y = (inPos.y - Screen.height * 0.5f) * adj;
            float xMin, yMin, xMax, yMax;
            w.GetUIRect(out xMin, out yMin, out xMax, out yMax);
            if (x >= xMin && x <= xMax && y >= yMin && y <= yMax)
                return true;
        }
        return false;
    }
}
