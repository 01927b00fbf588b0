/*
 * Every frame places this UI element over a point offset from a parent transform and scales it by
 * a set camera distance.
 */
using UnityEngine;

public class PoserBillboardButton : MonoBehaviour {

    public Transform parentTransform;
    public Vector3 RepositionAtParent;
    
	public UILabel labelNumber;
    public float zoomMin, zoomMax, distanceCamera;

    Vector3 oldPosition;

    public float menualScale = 0.6f;
    public bool bForcedScale = true;
    
    public float DefaultScale = 0.6f;

	// Use this for initialization
	void Start () {

	}

    public void UpdatePosition()
    {
        // Without a parent, the element keeps its last position and scale.
        if (parentTransform != null)
        {
            // 36 is the reference distance: at distanceCamera 18 the rate is 0.5, so scale is 0.6
            // + 0.25 = 0.85; at 36 it equals DefaultScale.
            float distanceRate = (36.0f - distanceCamera) / 36.0f;
            float scale = DefaultScale +  (distanceRate * 0.5f);            

            // In NGUI coordinate, move to center. In Unity, camera's center is located on center, but NGUI.
            Vector3 worldPosition = parentTransform.position + RepositionAtParent;
            Vector3 viewPosition = Camera.main.WorldToViewportPoint(worldPosition);

            Resolution res = Screen.currentResolution;

            // Viewport values from 0 to 1 become pixels centered on the origin: at 1920 by 1080,
            // viewport (0.5, 0.5) maps to (0, 0) and (1, 1) maps to (960, 540).
            Vector3 screenPosition = new Vector3((viewPosition.x) * res.width - res.width / 2.0f,
                               (viewPosition.y) * res.height - res.height / 2.0f,
                                0.0f);

            this.transform.localPosition = screenPosition; 

            this.transform.localScale = new Vector3(scale, scale, 1.0f);

            oldPosition = parentTransform.position;
        }
    }
    
    void Update()
    {
        UpdatePosition();
    }
}
