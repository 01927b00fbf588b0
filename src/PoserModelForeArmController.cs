/*
 * Placeholder component for a model's forearm; it holds no state or logic.
 */
using UnityEngine;

public class PoserModelForeArmController : MonoBehaviour 
{

	void Start () 
	{
		
	}
}
