// Stand-in for UnityEngine (Unity is not here): LayerMask, a bit set of layers (bit n = layer n).
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
}
