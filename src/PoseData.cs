/*
 * Holds pose snapshots for a dragon and a horse: world position, pelvis position, rotation and
 * scale as Vector3, material indices, and a list of per-joint local Euler angles. Joint angles
 * arrive either as a ready list or by reading each GameObject's localEulerAngles in list order.
 * The horse data also keeps a position and a scale for each of its two stirrups, chosen by a side
 * number.
 */
using UnityEngine;
using System.Collections.Generic;


public class DragonPoseData
{
    public int version;
    /*****************************************
     * 
     * Transform Data :  Final Dragon's World Position
     * 
     *****************************************/
    public Vector3 Position;
	public Vector3 PelvisPos;
    public Vector3 Rotation;
    public Vector3 Scale;

    public int materialIndex_Main;


	#region Joints Transform MetaData
    /*****************************************
     * 
     * Dragon Joints Local Rotation data
     * :  Local joint's angle of rotation
     *****************************************/
    #region Jointer 

	public List< Vector3> listJoints = new List<Vector3>();


    // Set the metadata directly from srcJointlist
    public void SetJointsInfo(List< Vector3> srcJointList)
    {
        // Assigns the caller's list itself rather than a copy, so later changes to either list
        // show in both.
        listJoints = srcJointList;
    }
    // Set the metadata directly from the GameObject transform data
	public void SetJointsInfo(List<GameObject> srcJointList)
    {
        // Clears before refilling so no angles from an earlier capture remain; if the other
        // overload had stored a caller's list here, that caller's list is emptied too.
        listJoints.Clear();

        for (int i = 0; i < srcJointList.Count; ++i)
        {
            // Index i of listJoints matches index i of srcJointList, so the joint list order must
            // stay the same between capture and reuse.
            listJoints.Add(srcJointList[i].transform.localEulerAngles);
        }
	}
	#endregion
	#endregion

}

/// Horse's Pose data
public class HorsePoseData
{
    public int version;
    public Vector3 StirrupPositionLeft;
    public Vector3 StirrupPositionRight;
    public Vector3 StirrupScaleLeft;
    public Vector3 StirrupScaleRight;

    public Vector3 Position;
	public Vector3 PelvisPos;

    public Vector3 Rotation;
    public Vector3 Scale;
    
	
    public bool isEquipArmor;

    public int materialIndex_Main;
    public int materialIndex_Hair;

    public List< Vector3> listJoints = new List<Vector3>();


    // Set the metadata directly from srcJointlist
    public void SetJointsInfo(List< Vector3> srcJointList)
    {
        // Same shared-reference assignment as the dragon version: no copy is made.
        listJoints = srcJointList;
    }
    public void SetJointsInfo(List<GameObject> srcJointList)
    {
        // Clears first so that a repeated capture replaces the angles instead of appending to
        // them.
        listJoints.Clear();

        for (int i = 0; i < srcJointList.Count; ++i)
        {
            listJoints.Add(srcJointList[i].transform.localEulerAngles);
        }
    }

    /// <summary>
    /// Side 0 writes the left stirrup; any other value, including 1 or a negative number, writes
    /// the right one.
    /// </summary>
    public void SetStirrupPos(int _side, Vector3 _pos)
    {
        if (_side == 0)
            StirrupPositionLeft = _pos;
        else
            StirrupPositionRight = _pos;
    }
    /// <summary>
    /// Same side rule as SetStirrupPos: 0 is left, everything else is right.
    /// </summary>
    public void SetStirrupScale(int _side, Vector3 _scale)
    {
        if (_side == 0)
            StirrupScaleLeft = _scale;
        else
            StirrupScaleRight = _scale;
    }


}
