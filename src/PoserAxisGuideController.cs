using UnityEngine;

/// <summary>
/// Component with no behaviour of its own.
/// </summary>
public class PoserAxisGuideController : MonoBehaviour
{  
	// Use this for initialization
	void Start () {
	
	}
}
