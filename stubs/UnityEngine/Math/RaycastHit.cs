// Stand-in for UnityEngine (Unity is not here): RaycastHit, what Physics.Raycast found.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }
}
