/*
 * Component holding an ID, a model type and an animation name.
 */
using UnityEngine;

public class PoserAnimController : MonoBehaviour {

    public int _uniqueID;
    public int _modelType;

    public string animName = "";

    // Use this for initialization
    void Start () 
    {		
	}
}
