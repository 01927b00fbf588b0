// Stand-in for Obi Cloth 3.x (Virtual Method; the plugin is not here): ObiClothPicker.
// Touch 0 picks the cloth particle nearest to its ray (Camera.main) within radius; moving it drags the particle
// at the picked depth; lifting it releases. isTouchTarget() is the project's addition.
using System;
using UnityEngine;

namespace Obi
{
    public class ObiClothPicker : MonoBehaviour
    {
        public class ParticlePickEventArgs : EventArgs
        {
            public int particleIndex;
            public Vector3 worldPosition;

            public ParticlePickEventArgs(int particleIndex, Vector3 worldPosition)
            {
                this.particleIndex = particleIndex;
                this.worldPosition = worldPosition;
            }
        }

        public event EventHandler<ParticlePickEventArgs> OnParticlePicked;
        public event EventHandler<ParticlePickEventArgs> OnParticleDragged;
        public event EventHandler<ParticlePickEventArgs> OnParticleReleased;

        // Largest distance (world units) from the touch ray to a pickable particle.
        public float radius = 0.5f;

        ObiCloth cloth;
        int picked = -1;
        float pickedDepth;
        Vector3 lastPosition;

        public ObiCloth Cloth
        {
            get
            {
                if (cloth == null) cloth = GetComponent<ObiCloth>();
                return cloth;
            }
        }

        // Whether the current first touch is on the cloth.
        public bool isTouchTarget()
        {
            return Input.touchCount > 0 && Pick(Input.touches[0].position, out _) >= 0;
        }

        void Update()
        {
            if (Input.touchCount == 0)
            {
                Release();
                return;
            }
            Touch touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                Release();
                picked = Pick(touch.position, out pickedDepth);
                if (picked >= 0) Raise(OnParticlePicked, touch.position);
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                Release();
            }
            else if (picked >= 0)
            {
                Raise(OnParticleDragged, touch.position);
            }
        }

        void OnDisable()
        {
            Release();
        }

        void Raise(EventHandler<ParticlePickEventArgs> handler, Vector2 screen)
        {
            Ray ray = Camera.main.ScreenPointToRay(screen);
            lastPosition = ray.origin + ray.direction * pickedDepth;
            handler?.Invoke(this, new ParticlePickEventArgs(picked, lastPosition));
        }

        void Release()
        {
            if (picked < 0) return;
            int index = picked;
            picked = -1;
            OnParticleReleased?.Invoke(this, new ParticlePickEventArgs(index, lastPosition));
        }

        // The cloth particle nearest to the screen point's ray within radius, or -1; depth is along the ray.
        int Pick(Vector2 screen, out float depth)
        {
            depth = 0f;
            Camera cam = Camera.main;
            ObiCloth c = Cloth;
            if (cam == null || c == null || c.positions == null) return -1;
            Ray ray = cam.ScreenPointToRay(screen);
            int best = -1;
            float bestSqr = radius * radius;
            for (int k = 0; k < c.positions.Length; k++)
            {
                Vector3 p = c.GetParticleWorldPosition(k);
                float t = Vector3.Dot(p - ray.origin, ray.direction);
                if (t < 0f) continue;
                float sqr = (p - (ray.origin + ray.direction * t)).sqrMagnitude;
                if (sqr <= bestSqr)
                {
                    best = k;
                    bestSqr = sqr;
                    depth = t;
                }
            }
            return best;
        }
    }
}
