using UnityEngine;

/**
 * Calculates 3D velocities of a kinematic Rigidbody component during LateUpdate.
 * Attach this to your Rigidbody game object.
 */
[RequireComponent (typeof(Rigidbody))]
public class ObiKinematicVelocities : MonoBehaviour 
{
	private Quaternion prevRotation;
	private Vector3 prevPosition;
	
	private Rigidbody unityRigidbody;
	
	private void Awake () 
	{
		unityRigidbody = GetComponent<Rigidbody>();
		prevPosition = transform.position;
		prevRotation = transform.rotation;
	}
	
	private void LateUpdate () 
	{
		if (unityRigidbody.isKinematic){
			
			// Moving 0.1 units in a 0.02 s frame gives 5 units/s.
			unityRigidbody.velocity = (transform.position - prevPosition) / Time.deltaTime;

			Quaternion dRot = transform.rotation * Quaternion.Inverse(prevRotation);
			// For small turns the delta quaternion's vector part is about axis times angle/2,
			// hence the factor 2.
			unityRigidbody.angularVelocity = new Vector3(dRot.x,dRot.y,dRot.z) * 2 / Time.deltaTime;
		}
		
		prevPosition = transform.position;
		prevRotation = transform.rotation;
	}

}
