// Stand-in for UnityEngine (Unity is not here): Animator and its controller asset, the state the code
// sets and reads (no clip playback).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
    }
}
