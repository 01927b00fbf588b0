// Stand-in for UnityEngine (Unity is not here): GameObject, a named node that carries a Transform and
// components. A GameObject made with `new` is live in the scene; prefab templates (Resources, AssetBundle)
// are assets: never active in the scene, they only serve as originals for Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_IsAsset;
        readonly Transform m_Transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false)
        {
            PlayerLoop.AddLive(this);
        }

        // A detached object, not yet in the scene (assets and copies under construction).
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_IsAsset = true;
            m_Transform = new Transform();
            Attach(m_Transform);
            m_IsAsset = asset;
        }

        public Transform transform => m_Transform;

        public GameObject gameObject => this;

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => m_Active;

        // Active itself and through all its parents, and part of the scene (not a prefab asset).
        public bool activeInHierarchy => !m_IsAsset && ActiveChain;

        internal bool ActiveChain
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_Active)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value || m_Destroyed)
                return;
            PlayerLoop.ChangeActivation(this, () => m_Active = value);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        // Components the type requires ([RequireComponent]) come first; Awake and OnEnable run at once if the
        // object is active in the scene.
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.requiredComponent != null && GetComponent(r.requiredComponent) == null)
                    AddComponent(r.requiredComponent);
            return AddComponentOnly(componentType);
        }

        internal Component AddComponentOnly(Type componentType)
        {
            if (componentType == typeof(Transform))
                return m_Transform;
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (!m_IsAsset)
                PlayerLoop.AddLiveComponent(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (c is T t && !c.m_Destroyed)
                    return t;
            return default;
        }

        // Depth-first from this object, looking only at active objects.
        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain)
                Collect(m_Transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            foreach (Component c in t.m_GameObject.m_Components)
                if (c is T x && !c.m_Destroyed)
                    list.Add(x);
            foreach (Transform child in t.m_Children)
                if (includeInactive || child.m_GameObject.m_Active)
                    Collect(child, includeInactive, list);
        }
    }
}
