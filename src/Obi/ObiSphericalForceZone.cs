/*
 * Pushes an actor's particles with a spherical force zone whose strength fades linearly with
 * squared distance from the zone's center, reaching zero at the radius. In radial mode each
 * particle is pushed away from the center at the zone's intensity. Otherwise every particle gets
 * the zone's forward direction, with turbulence added and carried into solver space. Enabling and
 * disabling request and release solver renderable positions, which the force loop reads.
 */
using UnityEngine;

namespace Obi
{
    public class ObiSphericalForceZone : ObiExternalForce
    {
        public float radius = 5;
        public bool radial = true;

        public void OnEnable()
        {
            foreach (ObiSolver solver in affectedSolvers)
                solver.RequireRenderablePositions();
        }

        public void OnDisable()
        { 
            foreach (ObiSolver solver in affectedSolvers)
                solver.RelinquishRenderablePositions();
        }

        public override void ApplyForcesToActor (ObiActor actor)
        {
            Matrix4x4 m;

            // With local-space simulation, the zone's forward axis is mapped from this transform's
            // space into solver space.
            if (actor.Solver.simulateInLocalSpace)
                m = actor.Solver.transform.worldToLocalMatrix * transform.localToWorldMatrix;
            else
                m = transform.localToWorldMatrix;

            Vector4 fieldForce = m.MultiplyVector(Vector3.forward * (intensity + GetTurbulence (turbulence)));

            float sqrRadius = radius * radius;

            Vector4[] particleForces = new Vector4[actor.particleIndices.Length];

            Vector4 center = new Vector4(transform.position.x, transform.position.y, transform.position.z);

            // calculate the force applied to each particle:
            for (int i = 0; i < particleForces.Length; ++i)
            {  
                Vector4 difference = actor.Solver.renderablePositions[actor.particleIndices[i]] - center;

                float sqrDist = difference.sqrMagnitude;
                // Proximity is 1 at the center and 0 at or beyond the radius; e.g. radius 5,
                // distance 3 gives (25-9)/25 = 0.64.
                float proximity = Mathf.Clamp01((sqrRadius - sqrDist)/sqrRadius);
                    
                if(radial)
                {
                    // Adding float.Epsilon keeps the division defined for a particle exactly at
                    // the center, which then gets zero force.
                    particleForces[i] = difference / (Mathf.Sqrt(sqrDist) + float.Epsilon) * proximity * intensity;
                }
                else
                {
                    particleForces[i] = fieldForce * proximity;
                }
            }

            // Actors with custom external forces receive the result as wind instead of as external
            // force.
            if (actor.UsesCustomExternalForces)
                Oni.AddParticleWinds(actor.Solver.OniSolver, particleForces, actor.particleIndices, actor.particleIndices.Length);
            else
                Oni.AddParticleExternalForces(actor.Solver.OniSolver, particleForces, actor.particleIndices, actor.particleIndices.Length);

        }

        public void OnDrawGizmosSelected()
        {
            Gizmos.matrix = transform.localToWorldMatrix; 

            Gizmos.color = new Color(0,0.7f,1,1);
            Gizmos.DrawWireSphere(Vector3.zero,radius);

            float scale = GetTurbulence (1);

            if (radial)
            {
                Gizmos.DrawLine(new Vector3(0,0,-radius*0.5f) * scale, new Vector3(0,0,radius*0.5f) * scale);
                Gizmos.DrawLine(new Vector3(0,-radius*0.5f,0) * scale, new Vector3(0,radius*0.5f,0) * scale);
                Gizmos.DrawLine(new Vector3(-radius*0.5f,0,0) * scale, new Vector3(radius*0.5f,0,0) * scale);
            }
            else
            {
                ObiUtils.DrawArrowGizmo(radius+scale,radius*0.2f,radius*0.3f,radius*0.2f);
            }
        }

    }
}
