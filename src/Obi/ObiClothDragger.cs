using UnityEngine;
 
namespace Obi
{
    /**
     * This script implements interactive dragging of cloth particles.
     * 
     * The dragging functionality is implemented through the use of a spring:
     * a virtual spring is attached from the picked particle to the mouse cursor,
     * and it lets the user manipulate cloth meshes with intuitive, physically accurate behaviors.
     * 
     * To get dragging to work, simply add this script to your cloth object, along with an ObiClothPicker.
     */
    [RequireComponent (typeof(ObiClothPicker))]
    public class ObiClothDragger: MonoBehaviour
    {
        private ObiClothPicker picker;
        private ObiClothPicker.ParticlePickEventArgs pickArgs = null;

        public float springStiffness = 50;
        public float springDamping = 1;

        private void OnEnable()
        {
            picker = GetComponent<ObiClothPicker>();
            // Picking and dragging share one handler, so the spring acts from the pick frame on.
            picker.OnParticlePicked += Picker_OnParticleDragged;
            picker.OnParticleDragged += Picker_OnParticleDragged;
            picker.OnParticleReleased += Picker_OnParticleReleased;
        }

        private void OnDisable()
        {
            picker.OnParticlePicked -= Picker_OnParticleDragged;
            picker.OnParticleDragged -= Picker_OnParticleDragged;
            picker.OnParticleReleased -= Picker_OnParticleReleased;
        }
        
        /// <summary>
        /// Runs once per physics step and only while a particle is held.
        /// </summary>
        private void FixedUpdate()
        {
            if (pickArgs != null)
            {
                ObiSolver solver = picker.Cloth.Solver;
                Vector3 P = pickArgs.worldPosition;
                
                // Particle positions are in solver space, so the target must be converted too.
                if (solver.simulateInLocalSpace)
                    P = solver.transform.InverseTransformPoint(P);
                
                Vector4[] positions = new Vector4[1];
                Vector4[] velocities = new Vector4[1];
                // particleIndex is the cloth's own index; Oni calls need the solver index.
                int solverIndex = picker.Cloth.particleIndices[pickArgs.particleIndex];

                Oni.GetParticlePositions(solver.OniSolver, positions, 1, solverIndex);
                Oni.GetParticleVelocities(solver.OniSolver, velocities, 1, solverIndex);

                // Zero for fixed particles (inverse mass 0), so they receive no force.
                float mass = picker.Cloth.invMasses[pickArgs.particleIndex] * picker.Cloth.areaContribution[pickArgs.particleIndex];

                if (mass > 0)
                {
                    // calculate hooke damper force and divide it by the mass term.
                    // the positional component corresponds to the particle offset from the picked location.
                    Vector4 hooke = ( (new Vector4(P[0],P[1],P[2],0) - positions[0]) * springStiffness - velocities[0] * springDamping ) / mass;
                    
                    Oni.AddParticleExternalForce(picker.Cloth.Solver.OniSolver,ref hooke,new int[]{solverIndex},1);
                }
            }
        }
            
        private void Picker_OnParticleDragged(object sender,ObiClothPicker.ParticlePickEventArgs e)
        {
            pickArgs = e;
                
        }

        private void Picker_OnParticleReleased(object sender,ObiClothPicker.ParticlePickEventArgs e)
        {
            // Clearing the args stops the spring from the next physics step.
            pickArgs = null;
        }

    }
}
