/*
 * Returns an eye object by position index, from the left array when side is 0 and from the right
 * array otherwise.
 */
using UnityEngine;

public class poserEyeTransformController : MonoBehaviour
{
	public GameObject[] listLeftEye;

	public GameObject[] listRightEye;

	public GameObject GetEyeTransform(int _side, int _position)
	{
		if (_side == 0)
		{
			return listLeftEye[_position];
		}
		return listRightEye[_position];
	}
}
