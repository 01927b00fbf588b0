/*
 * Makes the same one-time capture as for dragons, for a horse: joint euler angles, both stirrup
 * positions and scales, pelvis local position and this object's local transform, guarded by
 * isExportDone.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresetHorseController : MonoBehaviour 
{
	public Vector3 StirrupPositionLeft;
	public Vector3 StirrupPositionRight;
	public Vector3 Position;
	public Vector3 Rotation;
	public Vector3 RootPos;

	/// <summary>
	/// These stay at unit scale until Start fills them.
	/// </summary>
	public Vector3 StirrupScaleLeft = Vector3.one;
	public Vector3 StirrupScaleRight = Vector3.one;

	public bool isExportDone = false;

	public List<Vector3> listJoints = new List<Vector3> ();
	
	void Start ()
	{
		if (!isExportDone)
		{
			poserHorseController temp = GetComponent<poserHorseController>();
			
			for (int i=0; i<temp.myJointList.Count; i++)
			{
				listJoints.Add(temp.myJointList[i].transform.localEulerAngles);
			}

			// Side 0 is stored as left, side 1 as right.
			StirrupPositionLeft = temp.GetStirrupPositionForPreset(0);
			StirrupPositionRight = temp.GetStirrupPositionForPreset(1);

			StirrupScaleLeft = temp.GetStirrupScaleForPreset(0);
			StirrupScaleRight = temp.GetStirrupScaleForPreset(1);

			RootPos = temp.GetPelvis().transform.localPosition;

			Position = gameObject.transform.localPosition;
			Rotation = gameObject.transform.localEulerAngles;
			
			isExportDone = true;
		}
	}
}
