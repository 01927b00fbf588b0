/*
 * Manages the single prop a model's hand holds. setChangeHandProp destroys the current prop and
 * builds a replacement, either from Resources or from the fantasy asset bundle depending on
 * category, then parents it to the hand or to the forearm. The material index is kept across
 * swaps, so each new prop gets the colour set earlier. The transform setters and getters act on
 * the prop's local transform; with no prop, the setters do nothing and the getters return neutral
 * values.
 */
using UnityEngine;

/// <summary>
/// Main controller for the hand object.
/// </summary>
public class PoserModelHandController : MonoBehaviour 
{
	public int parentUniqueID;
	public int HandSide;
	/// <summary>
	/// Starts at -1 so that a first call with index 0 and category 0 does not hit the same-prop
	/// early return.
	/// </summary>
	public int curCategory = -1;

	public Vector3 defaultPosition;
	public Vector3 defaultScale;
	public Vector3 defaultRotate;
	public GameObject myProp;
	public int curPropIndex;
	public int curPropMaterialIndex;

	void Start ()
	{
		
	}

	void Update ()
	{
	
	}

	public int GetPropMaterialIndex()
	{
		return curPropMaterialIndex;
	}

	public void setPropLocalPosition(Vector3 _pos)
	{
		if(myProp != null)
		{
			myProp.transform.localPosition = _pos;
		}
	}

	public void setPropLocalScale(Vector3 _scale)
	{
		if(myProp != null)
		{
			myProp.transform.localScale = _scale;
		}
	}

	public void setPropLocalRotation(Vector3 _rot)
	{
		if(myProp != null)
		{
			myProp.transform.localEulerAngles = _rot;
		}
	}

	public void setTransform(Vector3 _pos, Vector3 _scale, Vector3 _rot)
	{
		if(myProp != null)
		{
			myProp.transform.localPosition = _pos;
			myProp.transform.localScale = _scale;
			myProp.transform.localEulerAngles = _rot;
		}
	}

	public void setTransform(Vector3 _pos, Vector3 _scale, Quaternion _qRot)
	{
		if(myProp != null)
		{
			myProp.transform.localPosition = _pos;
			myProp.transform.localScale = _scale;
			myProp.transform.localRotation = _qRot;
		}
	}

	/// <summary>
	/// The getters return zero position, unit scale and identity rotation when no prop is held.
	/// </summary>
	public Vector3 getPropPos()
	{
		if(myProp == null)
		{
			return Vector3.zero;
		}

		return myProp.transform.localPosition;
	}

	public Vector3 getPropScale()
	{
		if(myProp == null)
		{
			return Vector3.one;
		}
		
		return myProp.transform.localScale;
	}

	public Vector3 getPropRot()
	{
		if(myProp == null)
		{
			return Vector3.zero;
		}
		
		return myProp.transform.localEulerAngles;
	}

	public Quaternion getPropRot_Quaternion()
	{
		if(myProp == null)
		{
			return Quaternion.identity;
		}
		
		return myProp.transform.localRotation;
	}

	/// <summary>
	/// Swaps the held prop. The same index and category is a no-op; index 0 or less clears the
	/// hand. If a prefab is missing, the old prop is already destroyed and the hand holds none.
	/// </summary>
	public void setChangeHandProp(int _parentUniqueID, int _category, int _propIndex, GameObject _parentModel)
	{
		// Example: holding index 3 in category 0, a request for (3, 0) returns here, but (3, 1)
		// rebuilds the prop.
		if(curPropIndex == _propIndex && _category == curCategory)
		{
			return;
		}

		GameObject _newProp = null;
		if(myProp != null)
		{
			GameObject.DestroyObject(myProp);
			myProp = null;
			// Index is zeroed here so that an early return below still records an empty hand.
			curPropIndex = 0;
		}

		if(_propIndex > 0)
		{
			// Category 0 : Basic
			if(_category == 0)
			{
				// The index is zero-padded to two digits, so 7 becomes "07" and 12 stays "12".
				if(Resources.Load ("Props/prefab_Props_Hand_"+string.Format("{0:00}", _propIndex)) == null)
				{
					return;
				}
				
				_newProp = Instantiate(Resources.Load ("Props/prefab_Props_Hand_"+string.Format("{0:00}", _propIndex))) as GameObject;
			}
			// Category 1 : Fantasy
			else if(_category == 1)	
			{
				// Without the fantasy DLC, _newProp stays null and the check below returns.
				if(poserMainManager.instance.CheckDLCState(DLCAssetIndex.eFantasyPack, true))
				{
					_newProp = Instantiate(poserMainManager.instance.myDownloadedBundle[(int)DLCAssetIndex.eFantasyPack].LoadAsset("assets/resources/assetbundleresources/fantasypack/prefab_props_hand_fantasy_"+string.Format("{0:00}", _propIndex)+".prefab")) as GameObject;
				}
			}
			// Category >= 2 : Modern
			else
			{
				if(Resources.Load ("Props/prefab_Props_Hand_Modern_"+string.Format("{0:00}", _propIndex)) == null)
				{
					return;
				}
				
				_newProp = Instantiate(Resources.Load ("Props/prefab_Props_Hand_Modern_"+string.Format("{0:00}", _propIndex))) as GameObject;
			}

			if(_newProp == null)
			{
				return;
			}
			
			// Forearm-only props hang from the forearm matching HandSide on the parent model. All
			// other props hang from this hand.
			if(_newProp.GetComponent <poserPropController>().isForeArmOnly == true)
			{
				_newProp.transform.parent = _parentModel.GetComponent <poserModelController>().GetForeArm(HandSide).transform;
			}
			else
			{
				_newProp.transform.parent = gameObject.transform;
			}
			
			_newProp.GetComponent <poserPropController>().InitHandProp(_parentUniqueID, _propIndex, HandSide, defaultPosition, defaultRotate, defaultScale, false);

			_newProp.GetComponent <poserPropController>().ChangeMaterial(curPropMaterialIndex, false);
		}
		
		// When _propIndex is 0 or less, _newProp is null, so the hand is recorded as empty.
		curPropIndex = _propIndex;
		curCategory = _category;
		myProp = _newProp;

		setMaterial(curPropMaterialIndex);
	}
	
	/// <summary>
	/// The index is stored even without a prop, so the next prop built by setChangeHandProp uses
	/// it.
	/// </summary>
	public void setMaterial(int _index)
	{
		curPropMaterialIndex = _index;
		
		if(myProp != null)
		{
			myProp.GetComponent <poserPropController>().ChangeMaterial(_index, false);
		}
	}

	public void resetProp()
	{

	}
}
