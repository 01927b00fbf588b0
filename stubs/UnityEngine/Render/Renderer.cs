// Stand-in for UnityEngine (Unity is not here): Renderer and its kinds. Reading material/materials gives the
// renderer its own copies once (later reads return the same copies); sharedMaterial(s) are the assets as set.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        // Which renderer the array belongs to: a copied renderer copies the array before changing it.
        Renderer arrayOwner;

        public bool enabled { get; set; } = true;

        Material[] Own()
        {
            if (arrayOwner != this)
            {
                shared = shared == null ? new Material[0] : (Material[])shared.Clone();
                arrayOwner = this;
            }
            return shared;
        }

        Material Instance(int i)
        {
            Material[] a = Own();
            Material m = a[i];
            if (m != null && !ReferenceEquals(m.instanceOwner, this))
            {
                m = new Material(m) { name = m.name + " (Instance)", instanceOwner = this };
                a[i] = m;
            }
            return m;
        }

        public Material sharedMaterial
        {
            get { Material[] a = Own(); return a.Length > 0 ? a[0] : null; }
            set
            {
                Material[] a = Own();
                if (a.Length == 0) shared = a = new Material[1];
                a[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])Own().Clone();
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); arrayOwner = this; }
        }

        public Material material
        {
            get => Own().Length > 0 ? Instance(0) : null;
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                Material[] a = Own();
                for (int i = 0; i < a.Length; i++) Instance(i);
                return (Material[])a.Clone();
            }
            set => sharedMaterials = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        // Snapshot of the skinned mesh into mesh (no skinning here: the mesh's own shape and bounds).
        public void BakeMesh(Mesh mesh)
        {
            if (mesh == null) throw new System.ArgumentNullException(nameof(mesh));
            Mesh src = sharedMesh;
            mesh.bounds = src != null ? src.bounds : default;
            mesh.vertices = src != null ? (Vector3[])src.vertices.Clone() : new Vector3[0];
        }
    }
}
