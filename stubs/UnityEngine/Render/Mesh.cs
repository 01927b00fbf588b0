// Stand-in for UnityEngine (Unity is not here): Mesh, its vertices and local bounds.
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];

        public Mesh() { }

        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get => (Vector3[])verts.Clone();
            set { verts = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = default; return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (Vector3 v in verts) b.Encapsulate(v);
            bounds = b;
        }
    }
}
