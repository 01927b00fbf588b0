using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hand-pose preset: the finger joints of the left hand.
/// </summary>
public class poserFingerPresetController : MonoBehaviour
{
    public List<Vector3> myLeftFingerJoints_Pos = new List<Vector3>();
    public List<Vector3> myLeftFingerJoints_Rot = new List<Vector3>();
}
