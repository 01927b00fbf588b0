/*
 * Keeps an eye's chosen direction index and material index so other code can read them back, and
 * places the eye at a source object's local pose plus an offset.
 */
using UnityEngine;

public class poserModelEyeController : MonoBehaviour {

	public int myMaterial = 0;
	public int myEyePosition = 4;


	// Use this for initialization
	void Start () {
	
	}

	public void SetDirection(GameObject _orgData, int _positionIndex, Vector3 _rePosition )
	{
		myEyePosition = _positionIndex;
		transform.localPosition = _orgData.transform.localPosition + _rePosition;
		transform.localRotation = _orgData.transform.localRotation;
	}

	public int GetDirection()
	{
		return myEyePosition;
	}

	public void SetMaterial(Material _newMaterial, int _index)
	{
		this.GetComponent<MeshRenderer>().material = _newMaterial;
		myMaterial = _index;
	}

	public int GetMaterialIndex()
	{
		return myMaterial;
	}
}
