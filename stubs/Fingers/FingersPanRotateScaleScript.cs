// Stand-in for Fingers' FingersPanRotateScaleScript (Digital Ruby, project-modified copy; not here): two fingers
// move its object (at its depth under the fingers' middle), turn it about the world up axis and scale it,
// unless isLockMover is set or an orbit camera still takes two-finger touches.
using UnityEngine;

namespace DigitalRubyShared
{
    public class FingersPanRotateScaleScript : MonoBehaviour
    {
        // Project addition: locked objects ignore gestures; the manager unlocks only the selected one.
        public bool isLockMover = true;

        TouchTracker touches;

        void Update()
        {
            touches.Next();
            if (isLockMover || touches.Count < 2 || !touches.Moving || !FingersOrbitScript.LeavesTwoTouchToObjects())
                return;

            Camera cam = Camera.main;
            if (cam != null)
            {
                Vector3 from = PointAtDepth(cam.ScreenPointToRay(touches.PreviousMiddle));
                Vector3 to = PointAtDepth(cam.ScreenPointToRay(touches.CurrentMiddle));
                transform.position += to - from;
            }

            Vector2 a = touches.Previous1 - touches.Previous0;
            Vector2 b = touches.Current1 - touches.Current0;
            float turn = (Mathf.Atan2(b.y, b.x) - Mathf.Atan2(a.y, a.x)) * Mathf.Rad2Deg;
            if (turn > 180f) turn -= 360f;
            if (turn < -180f) turn += 360f;
            transform.Rotate(Vector3.up, -turn, Space.World);

            if (touches.PreviousSpan > 0f && touches.CurrentSpan > 0f)
                transform.localScale *= touches.CurrentSpan / touches.PreviousSpan;
        }

        // Where the ray passes the object's depth along it.
        Vector3 PointAtDepth(Ray ray)
        {
            return ray.origin + ray.direction * Vector3.Dot(transform.position - ray.origin, ray.direction);
        }

        // Project addition: drops the object's gestures before the object is destroyed.
        public void DestroyThis()
        {
            DestroyImmediate(this);
        }
    }
}
