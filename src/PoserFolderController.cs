using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One entry in a folder: the item's kind and its unique id.
/// </summary>
public class PoserGroupItem
{
	public GroupItemType type;
	public int uniqueID;
}

/// <summary>
/// PoserFolderController class - controls a folder (group) of models for the Poser
/// 
/// Attach this script to the outermost GameObject of the folder prefab.
/// Models added to the folder are parented to it.
///
/// UniqueID is a unique identifier for the folder
/// myChildrenList is a List of child items
/// FolderName is the name of the folder
/// 
/// </summary>
public class PoserFolderController : MonoBehaviour
{
    public int UniqueID = 0;

	public List<PoserGroupItem> myChildrenList = new List<PoserGroupItem>();
	public string FolderName = "Group01";
	

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	/// <summary>
	/// The first model added sets the folder's position, so the folder starts where that model is.
	/// The model's local position is used as a world position here. Models are reparented without
	/// keeping their world transform explicitly.
	/// </summary>
	public void AddChildren(int _uniqueID, int _type)
	{
		GameObject _tmpGo = poserMainManager.instance.GetModelController(_uniqueID).gameObject;
		Vector3 _tmpPos = _tmpGo.transform.localPosition;
		Vector3 _tmpScale = _tmpGo.transform.localScale;
		Vector3 _tmpRot = _tmpGo.transform.localEulerAngles;

		if (myChildrenList.Count == 0)
		{
			transform.position = _tmpPos;
			
		}

		_tmpGo.transform.parent = transform;

		PoserGroupItem _item = new PoserGroupItem();
		_item.type = (GroupItemType)_type;
		_item.uniqueID = _uniqueID;
		myChildrenList.Add(_item);
	}

	public void DeleteChildren(int _uniqueID, int _type)
	{
	}

	public void SelectAll()
	{
		
	}

	public void DeselectAll()
	{
		
	}

	/// <summary>
	/// Adjust central position when adding a new model to it.
	/// </summary>
	public void AdjustCentral(Vector3 _newPos)
	{
		// Moves the folder by the opposite of the given offset.
		transform.localPosition -= _newPos;
	}
	  
}
