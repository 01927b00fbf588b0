// Stand-in for VETASOFT Camera Filter Pack's fish-eye filter (not here): the setting only; the engine stand-in's
// frame is blank, so there is nothing to distort.
using UnityEngine;

public class CameraFilterPack_Distortion_FishEye : MonoBehaviour
{
    public float Distortion = 0.5f;
}
