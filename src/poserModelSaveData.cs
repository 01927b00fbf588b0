/*
 * A plain data holder with no behaviour. It stores a figure's transform, per-part scales and pose
 * as joint lists, plus its hand poses, the prop held in each hand with its local transform, and
 * the worn hair, accessories, eyes and shoes as indices.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A figure as it is saved in a project, an autosave or an undo step.
/// </summary>
public class poserModelSaveData
{
    public int _version;
    public int _uniqueID;
    public int _modelType;
    public int EquipBody;
    public int materialIndex;
    public int materialIndex_Hair;
    public int material_Costume;

    public Vector3 myPosition;
    public Vector3 myRotation;
    public Vector3 myScale;

    /// <summary>
    /// The lists start empty rather than null, so they can be iterated and added to before anything
    /// has filled them.
    /// </summary>
    public List<Vector3> myJointList = new List<Vector3>();
    public List<Vector3> mySubJoints = new List<Vector3>();

    public int leftHandIndex;
    public int rightHandIndex;
    public bool isEditedLeftHand;
    public bool isEditedRightHand;
    /// <summary>
    /// The edited finger lists are also created empty; isEditedLeftHand and isEditedRightHand are
    /// separate flags stored beside them.
    /// </summary>
    public List<Vector3> EditedLeftFingerList = new List<Vector3>();
    public List<Vector3> EditedRightFingerList = new List<Vector3>();

    public int EquipLeftHandPropCategory;
    public int EquipLeftHandPropIndex;
    public int LeftHandProp_Material;
    public Vector3 LeftHandProp_LocalPos;
    public Vector3 LeftHandProp_LocalRot;
    public Vector3 LeftHandProp_LocalScale;

    public int EquipRightHandPropCategory;
    public int EquipRightHandPropIndex;
    public int RightHandProp_Material;
    public Vector3 RightHandProp_LocalPos;
    public Vector3 RightHandProp_LocalRot;
    public Vector3 RightHandProp_LocalScale;

    /// <summary>
    /// Hands and head scale on three axes, while each foot has one uniform float.
    /// </summary>
    public Vector3 scaleLeftHand;
    public Vector3 scaleRightHand;
    public Vector3 scaleHead;
    public float scaleLeftFoot;
    public float scaleRightFoot;

    public int hairType;
    public int faceAcceType;
    public int hairAcceType;
    public int hairAcceMaterial;
    public int Glasses_Material;

    public int LeftEye_Direction;
    public int LeftEye_Material;
    public int RightEye_Direction;
    public int RightEye_Material;

    public int shoeIndex;
    public int shoeMaterial;
}
