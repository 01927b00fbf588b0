// Stand-in for UnityEngine (Unity is not here): Collider and its kinds. Each is a local box (center, size),
// or a mesh's bounds for a MeshCollider with a mesh; bounds is its world axis-aligned box.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        // The local box (the prefab loader sets these).
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal virtual Bounds localBounds => new Bounds(center, size);

        // World box around the eight corners of the local box.
        public Bounds bounds
        {
            get
            {
                Bounds lb = localBounds;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 lo = lb.min, hi = lb.max;
                var wb = new Bounds(m.MultiplyPoint3x4(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    var c = new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
                    wb.Encapsulate(m.MultiplyPoint3x4(c));
                }
                return wb;
            }
        }
    }

    public class BoxCollider : Collider
    {
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        internal override Bounds localBounds => sharedMesh != null ? sharedMesh.bounds : base.localBounds;
    }
}
