/*
 * Spins the object every frame about curAngle, in local space, at _rotateSpeed degrees per second.
 */
using UnityEngine;

public class Promotion_Prefab_Rotate_Controller : MonoBehaviour 
{
	public float _rotateSpeed = 20.0f;

	public Vector3 curAngle = new Vector3 (0, 0, 1);
	
	void Start () 
	{
	}
	
	void Update () 
	{
		transform.Rotate(curAngle, Time.deltaTime * _rotateSpeed);
	}
}
