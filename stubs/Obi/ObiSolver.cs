// Stand-in for Obi Cloth 3.x (Virtual Method; the plugin is not here): ObiSolver, Oni, AlignedVector4Array.
// A plain particle step each FixedUpdate (forces, winds, gravity, integration); no constraint solver.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Obi
{
    public class ObiSolver : MonoBehaviour
    {
        // Handles are kept outside the component's fields, so a copy made by Instantiate gets its own.
        static readonly ConditionalWeakTable<ObiSolver, object> handleOf = new ConditionalWeakTable<ObiSolver, object>();
        static readonly Dictionary<IntPtr, WeakReference<ObiSolver>> byHandle = new Dictionary<IntPtr, WeakReference<ObiSolver>>();
        static long lastHandle;
        /// <summary>
        /// Gravity is fixed here for every solver, whereas Obi reads it from the solver's
        /// parameters.
        /// </summary>
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public bool simulateInLocalSpace;
        // Project addition: while set, the solver does not step.
        public bool poserPausePhysics;
        public AlignedVector4Array renderablePositions = new AlignedVector4Array();

        // Particle data in solver space (world space, or the solver's local space).
        internal Vector4[] positions = new Vector4[0];
        internal Vector4[] velocities = new Vector4[0];
        internal Vector4[] forces = new Vector4[0];
        internal Vector4[] winds = new Vector4[0];
        internal float[] invMasses = new float[0];
        internal int count;
        internal readonly List<ObiActor> actors = new List<ObiActor>();

        public IntPtr OniSolver
        {
            get
            {
                lock (byHandle)
                {
                    if (handleOf.TryGetValue(this, out object h)) return (IntPtr)h;
                    // The handle is only a counter value, not a pointer to a native solver as in
                    // Obi, so it means something only to the Oni methods in this stub, which look
                    // it up through FromHandle.
                    IntPtr handle = new IntPtr(++lastHandle);
                    handleOf.Add(this, handle);
                    byHandle[handle] = new WeakReference<ObiSolver>(this);
                    return handle;
                }
            }
        }

        internal static ObiSolver FromHandle(IntPtr handle)
        {
            lock (byHandle)
            {
                if (byHandle.TryGetValue(handle, out WeakReference<ObiSolver> w) && w.TryGetTarget(out ObiSolver s)) return s;
            }
            throw new ArgumentException("unknown Oni solver handle " + handle);
        }

        // Renderable positions are always kept here, so requiring them changes nothing.
        public void RequireRenderablePositions() { }
        public void RelinquishRenderablePositions() { }

        // Appends the actor's particles (actor-local positions) and gives it their solver indices.
        internal void AddActor(ObiActor actor)
        {
            if (actor.positions == null) actor.positions = new Vector3[0];
            int n = actor.positions.Length;
            if (actor.velocities == null || actor.velocities.Length != n) Array.Resize(ref actor.velocities, n);
            if (actor.invMasses == null || actor.invMasses.Length != n) actor.invMasses = Filled(n, 1f);
            if (actor is ObiCloth cloth && (cloth.areaContribution == null || cloth.areaContribution.Length != n))
                cloth.areaContribution = Filled(n, 1f);
            int first = count;
            Grow(count + n);
            actor.particleIndices = new int[n];
            for (int k = 0; k < n; k++)
            {
                int i = first + k;
                actor.particleIndices[k] = i;
                positions[i] = ToSolver(actor.ActorToWorld(actor.positions[k]));
                Vector3 v = actor.velocities[k];
                velocities[i] = simulateInLocalSpace ? transform.worldToLocalMatrix.MultiplyVector(v) : v;
                invMasses[i] = actor.invMasses[k];
            }
            actors.Add(actor);
            renderablePositions.CopyFrom(positions, count);
        }

        // The actor's slots are left unused; other actors keep their indices.
        internal void RemoveActor(ObiActor actor)
        {
            actors.Remove(actor);
            actor.particleIndices = new int[0];
        }

        static float[] Filled(int n, float value)
        {
            float[] a = new float[n];
            for (int k = 0; k < n; k++) a[k] = value;
            return a;
        }

        void Grow(int n)
        {
            Array.Resize(ref positions, n);
            Array.Resize(ref velocities, n);
            Array.Resize(ref forces, n);
            Array.Resize(ref winds, n);
            Array.Resize(ref invMasses, n);
            count = n;
        }

        internal Vector3 ToSolver(Vector3 world) => simulateInLocalSpace ? transform.InverseTransformPoint(world) : world;
        internal Vector3 ToWorld(Vector3 p) => simulateInLocalSpace ? transform.localToWorldMatrix.MultiplyPoint3x4(p) : p;

        void FixedUpdate()
        {
            if (poserPausePhysics)
            {
                Array.Clear(forces, 0, count);
                Array.Clear(winds, 0, count);
                return;
            }
            ObiExternalForce.ApplyAll(this);

            float dt = Time.deltaTime;
            Vector4 g = simulateInLocalSpace ? transform.worldToLocalMatrix.MultiplyVector(gravity) : gravity;
            foreach (ObiActor actor in actors)
            {
                bool active = actor.enabled && actor.gameObject.activeInHierarchy;
                for (int k = 0; k < actor.particleIndices.Length; k++)
                {
                    int i = actor.particleIndices[k];
                    float w = invMasses[i];
                    if (w <= 0f)
                    {
                        // Fixed particles follow their actor.
                        positions[i] = ToSolver(actor.ActorToWorld(actor.positions[k]));
                        velocities[i] = Vector4.zero;
                        continue;
                    }
                    if (!active) continue;
                    velocities[i] += (g + (forces[i] + winds[i]) * w) * dt;
                    positions[i] += velocities[i] * dt;
                    actor.positions[k] = actor.transform.InverseTransformPoint(ToWorld(positions[i]));
                    actor.velocities[k] = simulateInLocalSpace ? transform.localToWorldMatrix.MultiplyVector(velocities[i]) : (Vector3)velocities[i];
                }
            }
            Array.Clear(forces, 0, count);
            Array.Clear(winds, 0, count);
            renderablePositions.CopyFrom(positions, count);
        }

        void OnDestroy()
        {
            foreach (ObiActor actor in actors.ToArray()) actor.Solver = null;
            lock (byHandle)
            {
                if (handleOf.TryGetValue(this, out object h)) byHandle.Remove((IntPtr)h);
            }
        }
    }

    public class AlignedVector4Array
    {
        Vector4[] data = new Vector4[0];

        public Vector4 this[int i]
        {
            get => data[i];
            set => data[i] = value;
        }

        internal void CopyFrom(Vector4[] source, int n)
        {
            if (data.Length != n) data = new Vector4[n];
            Array.Copy(source, data, n);
        }
    }

    // The native Obi library's entry points, answered by the solver the handle names.
    public static class Oni
    {
        // Copies num particles starting at solver index destOffset into the array's start.
        public static int GetParticlePositions(IntPtr solver, Vector4[] positions, int num, int destOffset)
            => Read(ObiSolver.FromHandle(solver).positions, positions, num, destOffset);

        public static int GetParticleVelocities(IntPtr solver, Vector4[] velocities, int num, int destOffset)
            => Read(ObiSolver.FromHandle(solver).velocities, velocities, num, destOffset);

        static int Read(Vector4[] source, Vector4[] dest, int num, int offset)
        {
            int n = Math.Max(0, Math.Min(num, Math.Min(dest.Length, source.Length - offset)));
            Array.Copy(source, offset, dest, 0, n);
            return n;
        }

        // Forces and winds pile up until the solver's next step applies and clears them;
        // a wind acts on a particle like a force here.
        public static void AddParticleExternalForce(IntPtr solver, ref Vector4 force, int[] indices, int num)
        {
            ObiSolver s = ObiSolver.FromHandle(solver);
            for (int k = 0; k < num; k++) s.forces[indices[k]] += force;
        }

        public static void AddParticleExternalForces(IntPtr solver, Vector4[] forces, int[] indices, int num)
        {
            ObiSolver s = ObiSolver.FromHandle(solver);
            for (int k = 0; k < num; k++) s.forces[indices[k]] += forces[k];
        }

        public static void AddParticleWinds(IntPtr solver, Vector4[] winds, int[] indices, int num)
        {
            ObiSolver s = ObiSolver.FromHandle(solver);
            for (int k = 0; k < num; k++) s.winds[indices[k]] += winds[k];
        }
    }
}
