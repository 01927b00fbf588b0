// Stand-in for Obi Cloth 3.x (Virtual Method; the plugin is not here): ObiActor and ObiCloth.
// Fill positions (actor-local) and optionally invMasses (0 = fixed to the actor; default 1), velocities and
// areaContribution, then set Solver (or put the actor under an ObiSolver's object): the particles join that
// solver and particleIndices maps them to it.
using UnityEngine;

namespace Obi
{
    public class ObiActor : MonoBehaviour
    {
        public Vector3[] positions;
        public Vector3[] velocities;
        public float[] invMasses;
        public int[] particleIndices = new int[0];

        ObiSolver solver;

        public ObiSolver Solver
        {
            get => solver;
            set
            {
                if (ReferenceEquals(solver, value)) return;
                if (!ReferenceEquals(solver, null)) solver.RemoveActor(this);
                solver = value;
                if (!ReferenceEquals(solver, null)) solver.AddActor(this);
            }
        }

        // Actors that take custom external forces get force zones' pushes as winds.
        public virtual bool UsesCustomExternalForces => false;

        internal Vector3 ActorToWorld(Vector3 p) => transform.localToWorldMatrix.MultiplyPoint3x4(p);

        // A particle's world position, from the solver when the actor is in one.
        internal Vector3 GetParticleWorldPosition(int k)
        {
            if (!ReferenceEquals(solver, null) && k < particleIndices.Length)
                return solver.ToWorld(solver.positions[particleIndices[k]]);
            return ActorToWorld(positions[k]);
        }

        // On Start (its particles and parent are set by then) an actor without a solver joins the ObiSolver
        // on itself or its nearest parent; one copied by Instantiate away from its solver's copy joins afresh.
        protected virtual void Start()
        {
            if (!ReferenceEquals(solver, null) && !solver.actors.Contains(this))
            {
                ObiSolver s = solver;
                solver = null;
                particleIndices = new int[0];
                Solver = s;
            }
            for (Transform t = transform; ReferenceEquals(solver, null) && t != null; t = t.parent)
            {
                ObiSolver s = t.GetComponent<ObiSolver>();
                if (s != null) Solver = s;
            }
        }

        protected virtual void OnDestroy()
        {
            Solver = null;
        }
    }

    public class ObiCloth : ObiActor
    {
        public float[] areaContribution;

        public override bool UsesCustomExternalForces => true;
    }
}
