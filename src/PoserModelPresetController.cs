using UnityEngine;
using System.Collections.Generic; 	// List

/// <summary>
/// Used for storing person's posture information.
/// </summary>
public class PoserModelPresetController : MonoBehaviour 
{
	public enum presetModelCategory
	{
		Basic		= 0,
		Normal,
		Sports,
		Couple,
	};

	public int presetVersion = 101;	/// Version of the preset.
	public int presetIndex = 1;		

	public int HandPoseLeft;		/// For having different hand pose, use this.
	public int HandPoseRight;

	public bool isComp_Male_Standard = true;
	public bool isComp_Male_Shoty = true;	
	public bool isComp_Male_Nendoroid = true;
	public bool isComp_Female_Standard = true;
	public bool isComp_Female_Shoty = true;
	public bool isComp_Female_Nendoroid = true;

	public bool debugMode = false;

	private int oldHandLeft = -1;
	private int oldHandRight = -1;

	public bool bCompatibilityModel_Male_Nendoroid = true;
	public bool bCompatibilityModel_Female_Nendoroid = true;

	public GameObject Rot_Hip;		/// For finding all joints on the person. (Reuired: Rot_Hip)

	public List <GameObject> myJoints;	/// Contains all joints on the person.
	public List <GameObject> myTwistJoints;	/// Contains all subjoints on the person.
	public List <GameObject> myFingerJoints;	/// Contains all finger joints on the person.

	void Start () 
	{
		if(debugMode == true)
		{
			Init ();
		}
	}

	void Update () 
	{
		if(debugMode == true)
		{

		}
	}

	/// <summary>
	/// The lists are cleared first, so calling this again collects the same joints. Rot_Hip is
	/// added first and is never name-checked.
	/// </summary>
	public void Init()
	{
		if(myJoints.Count != 0)
		{
			myJoints.Clear();
		}
		myTwistJoints.Clear();
		myFingerJoints.Clear();
		
		myJoints.Add(Rot_Hip);
		FindAllChild(Rot_Hip);
	}

	/// <summary>
	/// For Easier pose saves/loads. These joints will not be saved in preset.
	/// </summary>
	public bool CheckName_Finger(string _originalString)
	{
		if(_originalString.Contains("HandIndex"))
		{
			return true;
		}
		else if(_originalString.Contains("HandMiddle"))
		{
			return true;
		}
		else if(_originalString.Contains("HandPinky"))
		{
			return true;
		}
		else if(_originalString.Contains("HandRing"))
		{
			return true;
		}
		else if(_originalString.Contains("HandThumb"))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// For Easier pose saves/loads. These joints will not be saved in preset.
	/// </summary>
	public bool CheckName_SubJoint(string _originalString)
	{
		if(_originalString.Contains("RightArmTwist"))
		{
			return true;
		}
		else if(_originalString.Contains("RightHandTwist"))
		{
			return true;
		}
		else if(_originalString.Contains("RightUpLegTwist"))
		{
			return true;
		}
		else if(_originalString.Contains("LeftArmTwist"))
		{
			return true;
		}
		else if(_originalString.Contains("LeftHandTwist"))
		{
			return true;
		}
		else if(_originalString.Contains("LeftUpLegTwist"))
		{
			return true;
		}
		
		return false;
		}
	
	/// <summary>
	/// For finding all joints on the model.
	/// </summary>
	/// <param name="_parent">_parent.</param>
	public void FindAllChild(GameObject _parent)
	{
		if(_parent.transform.childCount <= 0)
		{
			return;
		}
		
		for(int i = 0; i < _parent.transform.childCount; i++)
		{
			if(_parent.transform.GetChild(i).name.Contains ("Rot_") == true)
			{
				// Finger is tested before twist, so a name matching both goes to myFingerJoints.
				if(CheckName_Finger(_parent.transform.GetChild(i).name) == true)
				{
					myFingerJoints.Add (_parent.transform.GetChild(i).gameObject);
				}
				else if(CheckName_SubJoint(_parent.transform.GetChild(i).name) == true)
				{
					myTwistJoints.Add (_parent.transform.GetChild(i).gameObject);
				}
				else
				{
					myJoints.Add (_parent.transform.GetChild(i).gameObject);
				}
			}
			
			FindAllChild (_parent.transform.GetChild(i).gameObject);
		}
	}
}
