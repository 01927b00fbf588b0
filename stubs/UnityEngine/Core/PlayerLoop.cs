// Stand-in for UnityEngine (Unity is not here): the player loop. It keeps the scene (the live objects and
// behaviours), sends the messages a MonoBehaviour declares (found by name, private or not, as the engine
// does), runs coroutines and carries out deferred Destroy. A frame (PlayerLoop.Step, driven by EngineHost):
// Start for behaviours not yet started, FixedUpdate at the fixed time step (0 or more times), Update,
// coroutines waiting for null / WaitForSeconds / WaitWhile / other coroutines, Animators, LateUpdate, pending Destroy,
// coroutines waiting for WaitForEndOfFrame, pending Destroy again, then the frame's input is cleared.
// An exception in a message or coroutine is logged and kept in EngineHost.Exceptions; the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// All scene state lives in these static lists, which activation, destruction, messages and
    /// coroutines share; destroyed objects and finished coroutines stay in them, flagged, until
    /// FlushDestroy or a coroutine pass removes them.
    /// </summary>
    internal static class PlayerLoop
    {
        internal enum Phase { None, Fixed, Update, Late, EndOfFrame }

        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Exception> exceptions = new List<Exception>();
        internal static Phase phase;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Type[] boolArg = { typeof(bool) };

        // ---- scene membership and activation ----

        internal static void AddLive(GameObject go) => live.Add(go);

        internal static void AddLiveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (mb.m_GameObject.activeInHierarchy)
                    Activate(mb);
            }
        }

        // A finished copy enters the scene: every object becomes live, then the active ones wake.
        internal static void AddLiveTree(GameObject root)
        {
            List<GameObject> nodes = Subtree(root);
            foreach (GameObject go in nodes)
            {
                go.m_IsAsset = false;
                live.Add(go);
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb)
                        behaviours.Add(mb);
            }
            foreach (GameObject go in nodes)
                if (go.activeInHierarchy)
                    ActivateObject(go);
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(Transform t)
            {
                list.Add(t.m_GameObject);
                foreach (Transform c in t.m_Children)
                    Walk(c);
            }
            Walk(root.transform);
            return list;
        }

        // Applies a change to activeSelf or to the parent, then wakes / enables / disables the objects whose
        // activeInHierarchy changed.
        internal static void ChangeActivation(GameObject root, Action change)
        {
            List<GameObject> nodes = Subtree(root);
            var was = new bool[nodes.Count];
            for (int i = 0; i < nodes.Count; i++)
                was[i] = nodes[i].activeInHierarchy;
            change();
            for (int i = 0; i < nodes.Count; i++)
            {
                GameObject go = nodes[i];
                if (go.m_Destroyed)
                    continue;
                bool now = go.activeInHierarchy;
                if (now && !was[i])
                    ActivateObject(go);
                else if (!now && was[i])
                {
                    foreach (Component c in go.m_Components.ToArray())
                        if (c is MonoBehaviour mb)
                            RefreshEnabled(mb);
                    foreach (Coroutine co in coroutines)
                        if (ReferenceEquals(co.owner.m_GameObject, go))
                            co.done = true;
                }
            }
        }

        static void ActivateObject(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && go.activeInHierarchy)
                    Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.m_Destroyed)
                return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            RefreshEnabled(mb);
        }

        // OnEnable / OnDisable when "enabled and active in the scene" changes.
        internal static void RefreshEnabled(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            bool on = !mb.m_Destroyed && go != null && go.activeInHierarchy && mb.enabled;
            if (on && !mb.m_Awoken)
            {
                Activate(mb);
                return;
            }
            if (on == mb.m_EnabledState)
                return;
            mb.m_EnabledState = on;
            // the engine runs behaviours in the order they were last enabled
            if (on)
            {
                behaviours.Remove(mb);
                behaviours.Add(mb);
            }
            Send(mb, on ? "OnEnable" : "OnDisable");
        }

        // ---- destruction ----

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            if (obj is GameObject go)
            {
                List<GameObject> nodes = Subtree(go);
                foreach (GameObject n in nodes)
                    foreach (Component c in n.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_EnabledState)
                        {
                            mb.m_EnabledState = false;
                            Send(mb, "OnDisable");
                        }
                foreach (GameObject n in nodes)
                    foreach (Component c in n.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                            Send(mb, "OnDestroy");
                Transform t = go.transform;
                if (t.m_Parent != null)
                    t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                foreach (GameObject n in nodes)
                {
                    n.m_Destroyed = true;
                    foreach (Component c in n.m_Components)
                        c.m_Destroyed = true;
                }
                StopCoroutinesOfDestroyed();
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform of '" + obj.name + "' is not allowed; destroy the GameObject");
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_EnabledState)
                    {
                        mb.m_EnabledState = false;
                        Send(mb, "OnDisable");
                    }
                    if (mb.m_Awoken)
                        Send(mb, "OnDestroy");
                }
                comp.m_Destroyed = true;
                comp.m_GameObject?.m_Components.Remove(comp);
                StopCoroutinesOfDestroyed();
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void StopCoroutinesOfDestroyed()
        {
            foreach (Coroutine co in coroutines)
                if (co.owner.m_Destroyed)
                    co.done = true;
        }

        internal static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    o.m_DestroyPending = false;
                    if (!o.m_Destroyed)
                        DestroyNow(o);
                }
            }
            live.RemoveAll(g => g.m_Destroyed);
            behaviours.RemoveAll(b => b.m_Destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- messages ----

        static MethodInfo FindMessage(Type type, string name, Type[] args)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, args, null);
            messages[(type, name)] = m;
            return m;
        }

        internal static void Send(MonoBehaviour mb, string name) => Send(mb, name, Type.EmptyTypes, null);

        internal static void Send(MonoBehaviour mb, string name, Type[] argTypes, object[] args)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, argTypes);
            if (m == null)
                return;
            try
            {
                object r = m.Invoke(mb, args);
                // Start (like any message) may be a coroutine.
                if (r is IEnumerator routine && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                    mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e.ToString());
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.m_Started && mb.m_EnabledState && !mb.m_Destroyed)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
        }

        // As the engine does, a pass runs the behaviours enabled when it begins: one enabled during the pass
        // waits for the next pass, one disabled or destroyed during it is skipped at once.
        static void Broadcast(string name)
        {
            foreach (MonoBehaviour mb in behaviours.FindAll(b => b.m_Started && b.m_EnabledState && !b.m_Destroyed))
                if (mb.m_EnabledState && !mb.m_Destroyed)
                    Send(mb, name);
        }

        internal static void SendApplicationPause(bool paused)
        {
            var args = new object[] { paused };
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.m_EnabledState && !mb.m_Destroyed)
                    Send(mb, "OnApplicationPause", boolArg, args);
        }

        // ---- coroutines ----

        // Runs the coroutine until it yields something to wait for, or ends.
        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    return;
                }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    c.done = true;
                    Report(e);
                    return;
                }
                if (c.done)
                    return;
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is WaitForSeconds ws)
                {
                    c.wait = Coroutine.Wait.Seconds;
                    c.resumeTime = Time.s_Time + ws.seconds;
                    c.resumeFrame = Time.s_Frame + 1;
                }
                else if (y is WaitForEndOfFrame)
                {
                    c.wait = Coroutine.Wait.EndOfFrame;
                    bool beforeEnd = phase != Phase.None && phase != Phase.EndOfFrame;
                    c.resumeFrame = beforeEnd ? Time.s_Frame : Time.s_Frame + 1;
                }
                else if (y is Coroutine other)
                {
                    if (other.done)
                        continue;
                    c.wait = Coroutine.Wait.Other;
                    c.waitFor = other;
                }
                else if (y is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                else
                {
                    // Any other yielded value waits like null, for the next frame's pass after
                    // Update; in this stub that includes a WaitForFixedUpdate, which Unity resumes
                    // after the next FixedUpdate instead.
                    c.wait = Coroutine.Wait.NextFrame;
                    c.resumeFrame = Time.s_Frame + 1;
                }
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done)
                    continue;
                if (c.owner.m_Destroyed || !c.owner.m_GameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                bool ready;
                switch (c.wait)
                {
                    case Coroutine.Wait.EndOfFrame:
                        ready = endOfFrame && Time.s_Frame >= c.resumeFrame;
                        break;
                    case Coroutine.Wait.Seconds:
                        ready = !endOfFrame && Time.s_Frame >= c.resumeFrame && Time.s_Time >= c.resumeTime - 1e-6;
                        break;
                    case Coroutine.Wait.Other:
                        ready = !endOfFrame && c.waitFor.done;
                        break;
                    default:
                        ready = !endOfFrame && Time.s_Frame >= c.resumeFrame;
                        break;
                }
                if (ready)
                    Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----

        internal static void Step(float dt)
        {
            FlushDestroy();
            Time.BeginFrame(dt);
            phase = Phase.Fixed;
            RunStarts();
            while (Time.BeginFixedStep())
            {
                // Only FixedUpdate is sent in a fixed step: no physics is stepped, so the loop
                // sends no OnTrigger or OnCollision message, unlike Unity, which simulates physics
                // after each FixedUpdate and sends those messages.
                Broadcast("FixedUpdate");
                Time.EndFixedStep();
                RunStarts();
            }
            Time.EndFixedSteps();
            phase = Phase.Update;
            RunStarts();
            Broadcast("Update");
            RunCoroutines(false);
            Animator.UpdateAll(dt);
            phase = Phase.Late;
            RunStarts();
            Broadcast("LateUpdate");
            FlushDestroy();
            phase = Phase.EndOfFrame;
            RunCoroutines(true);
            FlushDestroy();
            phase = Phase.None;
            Input.Clear();
        }

        // Everything goes, without messages (a clean slate for the next run or test).
        internal static void Clear()
        {
            foreach (GameObject go in live)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components)
                    c.m_Destroyed = true;
            }
            live.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            exceptions.Clear();
            phase = Phase.None;
        }
    }
}
