// Stand-in for UnityEngine (Unity is not here): Light, the state the code sets and reads.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }
}
