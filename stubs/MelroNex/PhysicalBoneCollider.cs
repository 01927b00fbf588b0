// Stand-in for MelroNex's PhysicalBoneCollider (a physics-bone collider asset; not here): a marker component.
using UnityEngine;

namespace MelroNex
{
    public class PhysicalBoneCollider : MonoBehaviour
    {
    }
}
