/*
 * Holds a saved vehicle pose: transform values, a main material index, a vehicle type and
 * per-joint local rotations and positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclePoseData {

	public int srcModelID;

	public Vector3 Position;
	public Vector3 scale;
	public Vector3 rootRotation;
	public int materialIndex_Main;
	public List<Vector3> listJointRot = new List<Vector3>();
	public List<Vector3> listJointPos = new List<Vector3>();
	public int vehicleType;

	/// <summary>
	/// Stores the given lists themselves, not copies, so later changes by the caller show up here.
	/// </summary>
	public void SetJointsInfo( List<Vector3> srcJointRotList, List<Vector3> srcJointPosList )
	{
		listJointRot = srcJointRotList;
		listJointPos = srcJointPosList;
	}
	/// <summary>
	/// Rebuilds both lists in place from the objects' current local Euler angles and positions, in
	/// list order.
	/// </summary>
	public void SetJointsInfo( List<GameObject> srcJointRotList, List<GameObject> srcJointPosList )
	{
		listJointRot.Clear();
		listJointPos.Clear();
		
		for ( int i = 0; i < srcJointRotList.Count; ++i )
		{
			listJointRot.Add(srcJointRotList[i].transform.localEulerAngles);	
		}
		for ( int i = 0; i < srcJointPosList.Count; ++i )
		{
			listJointPos.Add(srcJointPosList[i].transform.localPosition);	
		}
	}
} // VehiclePoseData
