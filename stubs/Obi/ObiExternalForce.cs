// Stand-in for Obi Cloth 3.x (Virtual Method; the plugin is not here): ObiExternalForce, ObiCollider, ObiUtils.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    // Each step of a solver in affectedSolvers asks every enabled force to push that solver's actors.
    public abstract class ObiExternalForce : MonoBehaviour
    {
        static readonly List<ObiExternalForce> all = new List<ObiExternalForce>();
        static readonly System.Random noise = new System.Random();

        public List<ObiSolver> affectedSolvers = new List<ObiSolver>();
        public float intensity;
        public float turbulence;

        // Registered on creation, since subclasses keep OnEnable/OnDisable for themselves.
        protected ObiExternalForce()
        {
            lock (all) all.Add(this);
        }

        // A random gust between 0 and turbulenceIntensity.
        public float GetTurbulence(float turbulenceIntensity)
        {
            lock (noise) return (float)noise.NextDouble() * turbulenceIntensity;
        }

        public abstract void ApplyForcesToActor(ObiActor actor);

        internal static void ApplyAll(ObiSolver solver)
        {
            ObiExternalForce[] forces;
            lock (all)
            {
                all.RemoveAll(f => f == null);
                forces = all.ToArray();
            }
            foreach (ObiExternalForce f in forces)
            {
                if (!f.enabled || !f.gameObject.activeInHierarchy || f.affectedSolvers == null || !f.affectedSolvers.Contains(solver))
                    continue;
                foreach (ObiActor actor in solver.actors.ToArray())
                {
                    if (actor.enabled && actor.gameObject.activeInHierarchy)
                        f.ApplyForcesToActor(actor);
                }
            }
        }
    }

    public class ObiCollider : MonoBehaviour
    {
        // The Unity collider the particles would collide with (the plain step has no collisions).
        public Collider SourceCollider { get; set; }
    }

    public static class ObiUtils
    {
        // Gizmos are not drawn here.
        public static void DrawArrowGizmo(float bodyLenght, float bodyWidth, float headLenght, float headWidth)
        {
        }
    }
}
