// Stand-in for UnityEngine (Unity is not here): Rigidbody, the state the code sets and reads (no simulation).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
    }
}
