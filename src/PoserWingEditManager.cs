/*
 * Edits one side of a dragon's wings, twelve finger joints in four groups of three, through three
 * sliders that rotate the selected joint while they are held off centre. InitWings picks the
 * dragon and side, then selects group 0, joint 0. Each group or joint tab looks up
 * curSelectedJoint again by name through GetjointObject. On touch release the manager logs one
 * rotate work item holding the rotation from before the drag, recentres the sliders and takes a
 * new start rotation. MirrorWings copies the edited side onto the other as a single full-pose work
 * item.
 */
using UnityEngine;

public class PoserWingEditManager : MonoBehaviour 
{
	/// <summary>
	/// Joint rotation at the start of the current slider drag. It goes into the work item on
	/// release and is taken again after each release, undo, redo or reset.
	/// </summary>
	Quaternion oldValue;
	/// <summary>
	/// Set once any slider has moved the joint during this drag, so a release without movement logs
	/// nothing.
	/// </summary>
	bool isChangedValue = false;

	public GameObject[] spriteJoint;

	public UISprite spriteMainImage;

	public PoserDragonController curDragon;
	/// <summary>
	/// 0 edits the joints named with L, 1 those named with R.
	/// </summary>
	public int WingSide = 0;

	private int groupID = 0;
	private int jointIndex = 0;
	
	public GameObject curSelectedJoint;

	public UISlider sliderX;
	public UISlider sliderY;
	public UISlider sliderZ;

	public PoserTapElementController[] JointSelector;
	public PoserTapElementController[] GroupSelector;

	public UILabel labelTitle;

	/// <summary>
	/// Set by any logged change, undo or redo; ClosePopup then rebuilds the dragon's highlight
	/// meshes.
	/// </summary>
	public bool isChangeAnything = false;

	void Awake()
	{
		// Each tab set starts with its first tab selected.
		for (int i=0; i<4; i++)
		{
			if(i == 0)
			{
				GroupSelector[i].InitWithoutString (this.gameObject, i, true, 8);
			}
			else
			{
				GroupSelector[i].InitWithoutString (this.gameObject, i, false, 8);
			}
		}


		for (int i=0; i<3; i++)
		{
			if(i == 0)
			{
				JointSelector[i].InitWithoutString (this.gameObject, i, true, 9);
			}
			else
			{
				JointSelector[i].InitWithoutString (this.gameObject, i, false, 9);
			}
		}
	}

	void Update () 
	{
		// There is nothing to rotate until UI_SelectJoint has found a joint.
		if (curSelectedJoint == null) return;

		// The release is handled before the axis updates, and the sliders are recentred here, so
		// the updates below leave the joint still on the release frame.
		if (isTouchUP())
		{
			if (isChangedValue)
			{			
				isChangeAnything = true;
				poserMainManager.instance.AddWork_RotateJointDragon(curDragon.uniqueID, oldValue, Quaternion.identity, curSelectedJoint, null);
			}

			sliderX.value = 0.5f;
			sliderY.value = 0.5f;
			sliderZ.value = 0.5f;

			isChangedValue = false;
			oldValue = curSelectedJoint.transform.localRotation;
		}

		updateXAxis(sliderX.value);
		updateYAxis(sliderY.value);
		updateZAxis(sliderZ.value);

	}
	
	/// <summary>
	/// Maps the slider's distance from centre to degrees per second: d = |value - 0.5| * 10 and
	/// rate = d^sliderAcce * sliderPower, turning about local X, positive below centre and negative
	/// above. With value 0.3, sliderAcce 2 and sliderPower 10, d = 2 and the joint turns 40 degrees
	/// per second. Exactly 0.5 does nothing.
	/// </summary>
	void updateXAxis(float _value)
	{
		float sliderValue;
		
		if (_value < 0.5f)
		{
			sliderValue = (0.5f - _value) * 10.0f;
			sliderValue = Mathf.Pow(sliderValue, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			
			curSelectedJoint.transform.Rotate(Vector3.right * sliderValue * Time.deltaTime, Space.Self);
			
			isChangedValue = true;
		}
		else if (_value > 0.5f )
		{
			sliderValue = (_value - 0.5f) * 10.0f;
			sliderValue = Mathf.Pow(sliderValue, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			
			curSelectedJoint.transform.Rotate(Vector3.right * -sliderValue * Time.deltaTime, Space.Self);
			
			isChangedValue = true;
		}
	}
	
	/// <summary>
	/// Same mapping as updateXAxis, about the joint's local Y axis.
	/// </summary>
	void updateYAxis(float _value)
	{
		float sliderValue;
		
		if (_value < 0.5f)
		{
			sliderValue = (0.5f - _value) * 10.0f;
			sliderValue = Mathf.Pow(sliderValue, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			
			curSelectedJoint.transform.Rotate(Vector3.up * sliderValue * Time.deltaTime, Space.Self);
			
			isChangedValue = true;
		}
		else if (_value > 0.5f )
		{
			sliderValue = (_value - 0.5f) * 10.0f;
			sliderValue = Mathf.Pow(sliderValue, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			
			curSelectedJoint.transform.Rotate(Vector3.up * -sliderValue * Time.deltaTime, Space.Self);
			
			isChangedValue = true;
		}
	}
	
	/// <summary>
	/// Same mapping, about the local Z axis.
	/// </summary>
	void updateZAxis(float _value)
	{
		float sliderValue;
		
		if (_value < 0.5f)
		{
			sliderValue = (0.5f - _value) * 10.0f;
			sliderValue = Mathf.Pow(sliderValue, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			
			curSelectedJoint.transform.Rotate(Vector3.forward * sliderValue * Time.deltaTime, Space.Self);
			
			isChangedValue = true;
		}
		else if (_value > 0.5f )
		{
			sliderValue = (_value - 0.5f) * 10.0f;
			sliderValue = Mathf.Pow(sliderValue, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			
			curSelectedJoint.transform.Rotate(Vector3.forward * -sliderValue * Time.deltaTime, Space.Self);
			
			isChangedValue = true;
		}
	}
	
	/// <summary>
	/// A left mouse release or the end of the first touch counts as the end of a drag.
	/// </summary>
	bool isTouchUP()
	{
		if(Input.GetMouseButtonUp(0))
		{
			return true;
		}
		else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Shows the marker at groupID*3 + _num, out of twelve, and hides the rest, so group 2, joint 1
	/// lights marker 7. Clearing isChangedValue means a drag still pending on the old joint is not
	/// logged.
	/// </summary>
	public void UI_SelectJoint(int _num)
	{
		int index = groupID*3 + _num;
		for (int i=0; i<12; i++)
		{
			if (i == index)
			{
				spriteJoint[i].gameObject.SetActive(true);
			}
			else
			{
				spriteJoint[i].gameObject.SetActive(false);
			}
		}


		isChangedValue = false;
		jointIndex = _num;
		
		for (int i=0; i<3; i++)
		{
			if (i == jointIndex)
			{
				JointSelector[i].SetSelect(true);
			}
			else
			{
				JointSelector[i].SetSelect(false);
			}
		}

		// The named joint must exist on the dragon, because its rotation is read on the next line.
		curSelectedJoint = GetjointObject (groupID, jointIndex, WingSide);
		oldValue = curSelectedJoint.transform.localRotation;
	}

	/// <summary>
	/// Copies every joint of the edited side onto the matching joint of the other side, negating
	/// euler X and Y and keeping Z. The full pose is captured before and after. One work item is
	/// added only if some target angle actually changed, so mirroring an already mirrored pose adds
	/// no undo step.
	/// </summary>
	public void MirrorWings()
	{
		int target = 0;
		if (WingSide == 0)
		{
			target = 1;
		}

		DragonPoseData outData;
		curDragon.FillCurPose (out outData);

		bool isChange = false;

		for (int i=0; i<4; i++)
		{
			for (int j=0; j<3; j++)
			{
				GameObject src = GetjointObject(i, j, WingSide);
				GameObject tar = GetjointObject(i, j, target);

				Vector3 oldV = tar.transform.localEulerAngles;

				tar.transform.localEulerAngles = new UnityEngine.Vector3(src.transform.localEulerAngles.x * -1.0f , src.transform.localEulerAngles.y * -1.0f, src.transform.localEulerAngles.z);
				

				if (oldV != tar.transform.localEulerAngles)
				{
					isChange = true;
				}
			}
		}

		if (isChange)
		{
			DragonPoseData newOutData;
			curDragon.FillCurPose (out newOutData);
			poserMainManager.instance.AddWork_DragonChangeFullPose (curDragon.uniqueID, outData, newOutData);
		}
	}
		
	/// <summary>
	/// Undo and redo act only on dragon work. The drag start is read again afterwards, so the next
	/// release logs from the restored rotation.
	/// </summary>
	public void Undo()
	{
		poserMainManager.instance.UndoWorkOnlyDragon();
		isChangeAnything = true;

		oldValue = curSelectedJoint.transform.localRotation;
	}

	public void Redo()
	{
		poserMainManager.instance.RedoWorkOnlyDragon();
		isChangeAnything = true;

		oldValue = curSelectedJoint.transform.localRotation;
	}

	/// <summary>
	/// Restores the joint's default rotation and logs it against the drag start, so the reset can
	/// itself be undone. Recentring the sliders stops Update from turning the joint again.
	/// </summary>
	public void Reset()
	{
		curDragon.ResetJoint(curSelectedJoint);
		
		poserMainManager.instance.AddWork_RotateJointDragon(curDragon.uniqueID, oldValue, Quaternion.identity, curSelectedJoint, null);		
		sliderX.value = 0.5f;
		sliderY.value = 0.5f;
		sliderZ.value = 0.5f;

		isChangedValue = false;
		oldValue = curSelectedJoint.transform.localRotation;
	}

	public void OnClickClose()
	{
		poserMainManager.instance.CloseWingEditMode ();
	}

	/// <summary>
	/// Hides the panel, and rebuilds the dragon's highlight meshes only if something changed since
	/// InitWings.
	/// </summary>
	public void ClosePopup()
	{
		gameObject.SetActive (false);

		if (curDragon == null)
		{
			return;
		}

		if (isChangeAnything)
		{
			curDragon.RefreshHighlightMesh();
		}
	}

	/// <summary>
	/// Selecting the current group again is ignored. Otherwise the group image changes, joint 0 of
	/// the new group is selected and the group tabs follow.
	/// </summary>
	public void UI_SelectGroup(int _groupID)
	{
		if (groupID == _groupID)
		{
			return;
		}

		groupID = _groupID;

		switch (_groupID)
		{
		case 0:
			spriteMainImage.spriteName = "Img_PoserUI_Wing04";
			break;
		case 1:
			spriteMainImage.spriteName = "Img_PoserUI_Wing03";
			break;
		case 2:
			spriteMainImage.spriteName = "Img_PoserUI_Wing02";
			break;
		case 3:
			spriteMainImage.spriteName = "Img_PoserUI_Wing01";
			break;
		}

		UI_SelectJoint (0);

		for (int i=0; i<4; i++)
		{
			if (i == groupID)
			{
				GroupSelector[i].SetSelect(true);
			}
			else
			{
				GroupSelector[i].SetSelect(false);
			}
		}
	}

	public void InitWings(PoserDragonController _target, int _wingSide)
	{
		isChangeAnything = false;

		curDragon = _target;
		WingSide = _wingSide;
		// Setting -1 first means UI_SelectGroup(0) never takes its same-group early return, so
		// joint 0 is always looked up for the new dragon and side.
		groupID = -1;
		jointIndex = -1;
		UI_SelectGroup (0);

		if (curSelectedJoint != null)
		{
			oldValue = curSelectedJoint.transform.localRotation;
		}

		if (_wingSide == 0)
		{
			labelTitle.text = string.Format("{0}({1})", poserMainManager.instance.GetXmlString(344), poserMainManager.instance.GetXmlString(114));
		}
		else
		{
			labelTitle.text = string.Format("{0}({1})", poserMainManager.instance.GetXmlString(344), poserMainManager.instance.GetXmlString(115));
		}
	}

	/// <summary>
	/// Builds the joint name from side, group and joint. Group g gives g+1; joint 1 appends 02,
	/// joint 2 appends 03 and joint 0 appends nothing. Group 2, joint 1 on the right gives
	/// Wing_R_Finger_302, and group 0, joint 0 on the left gives Wing_L_Finger_1. Any side other
	/// than 1 counts as L.
	/// </summary>
	public GameObject GetjointObject(int _GroupIndex, int _JointIndex, int _side)
	{
		string side = "L";
		if(_side == 1)
		{
			side = "R";
		}


		string joint = string.Format("{0}", _GroupIndex+1);
		if(_JointIndex == 1){joint+="02";}
		else if (_JointIndex == 2){joint+="03";}

		string jointName = string.Format("Wing_{0}_Finger_{1}", side, joint);

		return curDragon.GetJointAtName(jointName);
	}
	
	/// <summary>
	/// Tab callbacks pass straight through to the selection methods.
	/// </summary>
	public void OnClickTapGroup(int _index)
	{
		UI_SelectGroup (_index);
	}
	
	public void OnClickTapJoint(int _index)
	{
		UI_SelectJoint (_index);
	}
}
