/*
 * Maps a model index to one of eight eye-rig entries, then passes the side and position lookup to
 * that entry's poserEyeTransformController.
 */
using UnityEngine;

public class poserEyeTrasformManager : MonoBehaviour
{
	public poserEyeTransformController[] eyeTransformInfo;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public GameObject GetEyeTransform(int _modelIdx, int _side, int _position)
	{
		// Model indices not listed below keep rig 0.
		int rigIndex = 0;
		switch (_modelIdx)
		{
		case 0:
		case 12:
		case 15:
		case 16:
		case 17:
			rigIndex = 0;
			break;
		case 1:
		case 6:
		case 7:
		case 13:
		case 14:
			rigIndex = 1;
			break;
		case 2:
			rigIndex = 2;
			break;
		case 3:
		case 8:
			rigIndex = 3;
			break;
		case 4:
		case 5:
		case 27:
		case 28:
		case 29:
			rigIndex = 4;
			break;
		case 9:
		case 20:
		case 21:
		case 22:
		case 30:
		case 31:
			rigIndex = 5;
			break;
		case 10:
		case 18:
		case 19:
			rigIndex = 6;
			break;
		case 11:
			rigIndex = 7;
			break;
		}
		// For example, model 8 selects rig 3, and eyeTransformInfo must have an entry at that
		// index.
		return eyeTransformInfo[rigIndex].GetEyeTransform(_side, _position);
	}
}
