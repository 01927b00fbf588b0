using UnityEngine;

/// <summary>
/// Owns the head attachments (hair, face accessory, hair accessory) and remembers their colour
/// indices so replacements keep them.
/// </summary>
public class poserModelHeadController : MonoBehaviour 
{
	public GameObject myHair;				/// Main Hair object. Has physics attached.
	public GameObject myFaceAcce1;			/// Face accessory object. Should be anything on the face of the person. Like glasses, mustache, etc.
	public GameObject myHairAcce1;			/// Hair accessory object.

	public int materialIndex;				/// Material Index for Hair
	public int materialIndex_Glasses;		/// Material Index for Glasses - Color
	public int materialIndex_HairAcce;		/// Material Index for Hair-Acce - Color

	public Vector3 glassesRePosition;		/// For the glasses headpart. Some glasses might need repositioning on the x,y,z something.
	public Vector3 glassedReRotation;		/// For the glasses headpart. Some glasses might need reroatation.
	/// <summary>
	/// Added to every attachment's local position, so all head parts shift together on split
	/// models.
	/// </summary>
	public Vector3 rePositionSplitHeadPos = Vector3.zero;	/// For the hair headpart. Some hair might need reposition. For splitted model.
	public Vector3 glassesReScale = Vector3.one;

	public MeshRenderer EarMeshRenderer;	/// Head's Child object (Invisible body). Change the material follow head.
	public MeshRenderer HeadMeshRenderer;	/// For changing material of the head. - Skin body.

	void Start () 
	{
		
	}

	/// <summary>
	/// Sets head skin material. - Will also apply to Ear's material.
	/// </summary>
	/// <param name="_newMaterial">_new material.</param>
	public void SetHeadMaterial_4Ch(Material _newMaterial)
	{
		// Assigning .material gives the renderer its own material instance rather than changing a
		// shared one.
		if(HeadMeshRenderer != null)
		{
			HeadMeshRenderer.material = _newMaterial;

			if(EarMeshRenderer != null)
			{
				EarMeshRenderer.material = _newMaterial;
			}
		}
	}

	/// <summary>
	/// Sets head skin material. - Will also apply to Ear's material.
	/// </summary>
	/// <param name="_newMaterial">_new material.</param>
	public void SetHeadMaterial(Material _newMaterial)
	{
		if(HeadMeshRenderer != null)
		{
			HeadMeshRenderer.material = _newMaterial;

			if(EarMeshRenderer != null)
			{
				EarMeshRenderer.material = _newMaterial;
			}
		}
	}

	public bool bHasHair()
	{
		if(myHair != null)
		{
			return true;
		}

		return false;
	}

	public bool bHasPhysicsHair()
	{
		if(myHair == null)
		{
			return false;
		}

		// Assumes every hair object carries a poserHairStyleController; without one this throws.
		return myHair.GetComponent <poserHairStyleController>().bHasPhysicsHair();
	}

	public bool GetPhysicsState()
	{
		if(myHair != null)
		{
			return myHair.GetComponent <poserHairStyleController>().isPhysicsOn;
		}

		return false;
	}

	public void TogglePhysics(bool _bOn)
	{
		if(myHair != null)
		{
			myHair.GetComponent <poserHairStyleController>().TogglePhysics(_bOn);
		}
	}

	/// <summary>
	/// Replaces the current hair with a new one and sets up its physics and material.
	/// </summary>
	public void AttachHair(poserModelController _parent, GameObject _newHair)
	{
		if(myHair != null)
		{
			GameObject.DestroyObject(myHair);
		}

		myHair = null;
		myHair = _newHair;

		if(myHair != null)
		{
			myHair.transform.parent = gameObject.transform;
			myHair.transform.localPosition = Vector3.zero + rePositionSplitHeadPos;
			myHair.transform.localEulerAngles = Vector3.zero;
			myHair.transform.localScale = Vector3.one;

			// Physics is initialised after parenting so it starts from the final head-relative
			// placement; the stored hair colour is then reapplied.
			myHair.GetComponent <poserHairStyleController>().InitPhysics(_parent);
			myHair.GetComponent <poserHairStyleController>().ChangeMaterial(materialIndex);
		}
	}

	public void ChangeHairColor(int _index)
	{
		// Stored first so hair attached later uses this colour even when no hair is present now.
		materialIndex = _index;

		if(myHair != null)
		{
			myHair.GetComponent <poserHairStyleController>().ChangeMaterial(materialIndex);
		}
	}

	public void ChangeGlassesColor(int _index)
	{
		materialIndex_Glasses = _index;

		if(myFaceAcce1 != null)
		{
			myFaceAcce1.GetComponent <poserHeadAcceController>().SetMaterial(_index);
		}
	}

	public void ChangeHairAcceColor(int _index)
	{
		materialIndex_HairAcce = _index;

		if(myHairAcce1 != null)
		{
			myHairAcce1.GetComponent <poserHairAcceController>().SetMaterial(_index);
		}
	}

	/// <summary>
	/// Replaces the current face accessory. Passing null only removes the old one.
	/// </summary>
	public void AttachFaceAcce1(GameObject _newAcce)
	{
		if(myFaceAcce1 != null)
		{
			GameObject.DestroyObject(myFaceAcce1);
		}

		// Cleared before the null check so that passing null leaves no stale reference to the
		// destroyed object.
		myFaceAcce1 = null;

		if(_newAcce == null)
		{
			return;
		}

		myFaceAcce1 = _newAcce;
		myFaceAcce1.transform.parent = gameObject.transform;
		// Glasses use their own offset plus the split-head offset, e.g. (0,0.1,0)+(0,0.2,0) gives
		// (0,0.3,0).
		myFaceAcce1.transform.localPosition = glassesRePosition + rePositionSplitHeadPos;
		myFaceAcce1.transform.localEulerAngles = glassedReRotation;
		myFaceAcce1.transform.localScale = glassesReScale;

		myFaceAcce1.GetComponent <poserHeadAcceController>().SetMaterial(materialIndex_Glasses);
	}

	/// <summary>
	/// Replaces the current hair accessory. Passing null only removes the old one.
	/// </summary>
	public void AttachHairAcce(GameObject _newAcce, Transform _reposition, int _material = 0)
	{
		if(myHairAcce1 != null)
		{
			GameObject.DestroyObject(myHairAcce1);
		}

		myHairAcce1 = null;

		if(_newAcce == null)
		{
			return;
		}

		myHairAcce1 = _newAcce;
		myHairAcce1.transform.parent = gameObject.transform;
		myHairAcce1.transform.localPosition = _reposition.localPosition + rePositionSplitHeadPos;
		myHairAcce1.transform.localEulerAngles = _reposition.localEulerAngles;
		myHairAcce1.transform.localScale = _reposition.localScale;

		myHairAcce1.GetComponent <poserHairAcceController>().SetMaterial(_material);
	}
}
