// Stand-in for UnityEngine (Unity is not here): Camera (a perspective camera covering the whole screen,
// looking down its transform's forward axis) and Physics.Raycast against the colliders' world boxes.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float nearClip = 0.3f;

        // Vertical field of view in degrees.
        public float fieldOfView { get; set; } = 60f;

        // The first enabled camera, active in the scene, whose object is tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.live)
                {
                    if (go.m_Destroyed || go.tag != "MainCamera" || !go.activeInHierarchy)
                        continue;
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled)
                        return cam;
                }
                return null;
            }
        }

        float TanHalfFov => (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);

        static float Aspect => Screen.height > 0 ? Screen.width / (float)Screen.height : 1f;

        // The ray from the near plane through a screen point (pixels, origin bottom-left).
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = Screen.width > 0 ? 2f * pos.x / Screen.width - 1f : 0f;
            float ny = Screen.height > 0 ? 2f * pos.y / Screen.height - 1f : 0f;
            float t = TanHalfFov;
            var local = new Vector3(nx * t * Aspect, ny * t, 1f);
            Transform tr = transform;
            Quaternion rot = tr.rotation;
            Vector3 dir = rot * local;
            return new Ray(tr.position + dir * nearClip, dir);
        }

        // Viewport x, y in 0..1 across the view (origin bottom-left) and z the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform tr = transform;
            Vector3 p = Quaternion.Inverse(tr.rotation) * (position - tr.position);
            float t = TanHalfFov;
            float z = p.z == 0f ? 1e-6f : p.z;
            return new Vector3(0.5f + 0.5f * p.x / (z * t * Aspect), 0.5f + 0.5f * p.y / (z * t), p.z);
        }
    }

    public static class Physics
    {
        // The nearest enabled collider (on an object active in the scene, whose layer is in layerMask) that
        // the ray enters within maxDistance; a box the ray starts inside is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            float best = maxDistance;
            foreach (GameObject go in PlayerLoop.live)
            {
                if (go.m_Destroyed || (layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.m_Components)
                {
                    if (!(c is Collider col) || !col.enabled || col.m_Destroyed)
                        continue;
                    Bounds b = col.bounds;
                    if (b.Contains(ray.origin) || !b.IntersectRay(ray, out float d) || d > best)
                        continue;
                    if (found && d == best)
                        continue;
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { collider = col, point = ray.GetPoint(d), distance = d };
                }
            }
            return found;
        }
    }
}
