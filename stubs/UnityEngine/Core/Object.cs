// Stand-in for UnityEngine (Unity is not here): Object, the base of everything the engine owns. A destroyed
// object compares equal to null; Instantiate deep-copies a GameObject hierarchy (see Cloner.cs); Destroy is
// carried out at the end of the frame, DestroyImmediate at once.
namespace UnityEngine
{
    public class Object
    {
        internal string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_DestroyPending;

        public virtual string name
        {
            get => m_Name;
            set => m_Name = value ?? "";
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
                return an && bn;
            return false;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original) => Cloner.Instantiate(original);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original);

        // Destroyed at the end of the current frame (so a loop over children still sees them all).
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.m_DestroyPending)
                return;
            obj.m_DestroyPending = true;
            PlayerLoop.pendingDestroy.Add(obj);
        }

        // The old name of Destroy.
        public static void DestroyObject(Object obj) => Destroy(obj);

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
                PlayerLoop.DestroyNow(obj);
        }

        // A shallow copy for assets (materials, meshes, textures): used by Instantiate on a non-GameObject.
        internal Object ShallowCopy()
        {
            var o = (Object)MemberwiseClone();
            o.m_DestroyPending = false;
            return o;
        }
    }
}
