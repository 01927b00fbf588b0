/*
 * Holds data only, in lists and vectors set in the inspector; no code in this class reads or
 * changes them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A body-pose preset, set in the inspector.
/// </summary>
public class RenewalPoserPresetController : MonoBehaviour
{
    public List<Vector3> myJointList = new List<Vector3>();
    public List<Vector3> mySubJoints = new List<Vector3>();
    public Vector3 myPosition;
    public Vector3 myRotation;

    /// <summary>
    /// Each hand has an index and its own finger list.
    /// </summary>
    public int leftHandIndex;
    public int rightHandIndex;
    public List<Vector3> myLeftFingerList = new List<Vector3>();
    public List<Vector3> myRightFingerList = new List<Vector3>();

    /// <summary>
    /// A hand's equipped prop is a category and an index, plus its local position, rotation and
    /// scale, kept separately for the left and right hand.
    /// </summary>
    public int EquipLeftHandPropCategory;
    public int EquipLeftHandPropIndex;
    public Vector3 LeftHandProp_LocalPos;
    public Vector3 LeftHandProp_LocalRot;
    public Vector3 LeftHandProp_LocalScale;

    public int EquipRightHandPropCategory;
    public int EquipRightHandPropIndex;
    public Vector3 RightHandProp_LocalPos;
    public Vector3 RightHandProp_LocalRot;
    public Vector3 RightHandProp_LocalScale;
}
