/*
 * At Start, unless isExportDone is already set, records the dragon's joint euler angles, its
 * pelvis local position and this object's local transform, then sets the flag so the capture runs
 * only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PresetDragonController : MonoBehaviour 
{	
	public Vector3 Position;
	public Vector3 Rotation;
	public Vector3 RootPos;

	public bool isExportDone = false;

	public List<Vector3> listJoints = new List<Vector3> ();
	
	void Start ()
	{
		if (!isExportDone)
		{
			PoserDragonController temp = GetComponent<PoserDragonController>();
			
			for (int i=0; i<temp.myJointList.Count; i++)
			{
				listJoints.Add(temp.myJointList[i].transform.localEulerAngles);
			}

			RootPos = temp.GetPelvis().transform.localPosition;

			Position = gameObject.transform.localPosition;
			Rotation = gameObject.transform.localEulerAngles;

			isExportDone = true;
		}
	}
}
