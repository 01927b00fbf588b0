// Stand-in for Fingers' FingersOrbitScript (Digital Ruby, project-modified copy; not here): one-finger drags
// turn the Orbiter about the OrbitTarget; two fingers pinch to zoom and move together to pan, unless locked.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    public class FingersOrbitScript : MonoBehaviour
    {
        public Transform OrbitTarget;
        public Transform Orbiter;

        public float OrbitSpeed = 0.3f;       // degrees per pixel
        public float PanSpeed = 0.002f;       // per pixel, times the distance
        public float MinDistance = 1f;
        public float MaxDistance = 300f;

        static readonly List<FingersOrbitScript> live = new List<FingersOrbitScript>();

        TouchTracker touches;
        bool allLock, twoTouchLock, started;
        float yaw, pitch, distance;
        float firstYaw, firstPitch;
        Vector3 firstOrbiter, firstTarget;

        void OnEnable() { lock (live) live.Add(this); }
        void OnDisable() { lock (live) live.Remove(this); }

        // Objects' two-finger gestures run only while every live orbit camera has given two fingers up
        // (SetGetureLockTwoTouch(true)) and none is fully locked (a touch on the UI).
        internal static bool LeavesTwoTouchToObjects()
        {
            lock (live)
            {
                foreach (FingersOrbitScript o in live)
                {
                    if (o != null && (o.allLock || !o.twoTouchLock)) return false;
                }
            }
            return true;
        }

        void Start()
        {
            EnsureStarted();
        }

        // The camera's first state, for ResetCameraFirst and for RefreshCameraPosition's other types.
        void EnsureStarted()
        {
            if (started || Orbiter == null || OrbitTarget == null) return;
            started = true;
            firstOrbiter = Orbiter.position;
            firstTarget = OrbitTarget.position;
            ReadState();
            firstYaw = yaw;
            firstPitch = pitch;
        }

        // Centres the target on targetPos at the given distance. Type 0 keeps the current viewing direction;
        // any other type goes back to the first viewing direction.
        public void RefreshCameraPosition(Vector3 targetPos, int type, float distance)
        {
            EnsureStarted();
            if (type != 0)
            {
                yaw = firstYaw;
                pitch = firstPitch;
            }
            OrbitTarget.position = targetPos;
            this.distance = distance;
            Apply();
        }

        public void ResetCameraFirst()
        {
            EnsureStarted();
            Orbiter.position = firstOrbiter;
            OrbitTarget.position = firstTarget;
            ReadState();
            Apply();
        }

        public void SetMenualState(Vector3 pos, Vector3 targetPos)
        {
            EnsureStarted();
            Orbiter.localPosition = pos;
            OrbitTarget.localPosition = targetPos;
            ReadState();
            Apply();
        }

        public void SetAllGestureLock(bool isLock)
        {
            allLock = isLock;
        }

        public void SetGetureLockTwoTouch(bool isLock)
        {
            twoTouchLock = isLock;
        }

        void Update()
        {
            EnsureStarted();
            touches.Next();
            if (!started || allLock || !touches.Moving) return;
            if (touches.Count == 1)
            {
                Vector2 d = touches.Current0 - touches.Previous0;
                yaw += d.x * OrbitSpeed;
                pitch = Mathf.Clamp(pitch - d.y * OrbitSpeed, -89f, 89f);
                Apply();
            }
            else if (!twoTouchLock)
            {
                if (touches.PreviousSpan > 0f && touches.CurrentSpan > 0f)
                    distance = Mathf.Clamp(distance * touches.PreviousSpan / touches.CurrentSpan, MinDistance, MaxDistance);
                Vector2 d = touches.CurrentMiddle - touches.PreviousMiddle;
                Quaternion r = Quaternion.Euler(pitch, yaw, 0f);
                OrbitTarget.position -= (r * Vector3.right * d.x + r * Vector3.up * d.y) * (distance * PanSpeed);
                Apply();
            }
        }

        // yaw, pitch and distance from where the Orbiter and the OrbitTarget are.
        void ReadState()
        {
            Vector3 offset = Orbiter.position - OrbitTarget.position;
            distance = offset.magnitude;
            if (distance < 1e-5f)
            {
                distance = MinDistance;
                yaw = pitch = 0f;
                return;
            }
            Vector3 forward = -offset / distance;
            pitch = Mathf.Asin(Mathf.Clamp(-forward.y, -1f, 1f)) * Mathf.Rad2Deg;
            yaw = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg;
        }

        // Places the Orbiter at distance from the target, looking at it.
        void Apply()
        {
            Quaternion r = Quaternion.Euler(pitch, yaw, 0f);
            Orbiter.rotation = r;
            Orbiter.position = OrbitTarget.position - r * Vector3.forward * distance;
        }
    }
}
