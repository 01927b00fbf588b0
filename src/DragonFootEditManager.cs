/*
 * Drives a popup for posing one toe group of a dragon's foot with four sliders. Picking a group
 * looks up a toe joint and its claw joint by name through GetjointObject and stores their local
 * rotations. Each frame, Update turns how far each slider sits from the middle into a rotation
 * speed. On mouse or touch release it records the change with the undo system, recenters the
 * sliders and stores the rotations again. Undo, Redo, Reset and Mirror also store the rotations
 * afterwards, so the next recorded step starts from the joints' actual rotation.
 */
using UnityEngine;

public class DragonFootEditManager : MonoBehaviour
{
	/// <summary>
	/// Tab controllers, one per toe group. Awake and SelectTapUI index up to 3, so at least four
	/// are expected.
	/// </summary>
	public PoserTapElementController[] ToeGroup;

	public UISlider sliderToeX;

	public UISlider sliderToeY;

	public UISlider sliderToeZ;

	public UISlider sliderClaw;

	public PoserDragonController curDragon;

	public int footType;

	public int footSide;

	private int curGroup;

	private GameObject curToe;

	private GameObject curClaw;

	/// <summary>
	/// Set on any frame a toe slider is off center. Only when it is set does a release add a work
	/// entry.
	/// </summary>
	private bool isChangedValueToe;

	private bool isChangedValueClaw;

	public UILabel labelTitle;

	/// <summary>
	/// Local rotation of the toe when the current drag began, passed to the undo record on release.
	/// </summary>
	private Quaternion prevToeValue;

	private Quaternion prevClawValue;

	private void Awake()
	{
		// The first tab is initialized as selected (true) and the other three as unselected.
		for (int i = 0; i < 4; i++)
		{
			if (i == 0)
			{
				ToeGroup[i].InitWithoutString(base.gameObject, i, true, 10);
			}
			else
			{
				ToeGroup[i].InitWithoutString(base.gameObject, i, false, 10);
			}
		}
	}

	public void SelectTapUI(int _index)
	{
		// Only foot type 0 has a fourth group, so other types hide the fourth tab and loop over
		// three.
		int tabCount = 4;
		if (footType == 0)
		{
			ToeGroup[3].gameObject.SetActive(true);
		}
		else
		{
			ToeGroup[3].gameObject.SetActive(false);
			tabCount = 3;
		}
		for (int i = 0; i < tabCount; i++)
		{
			if (i == _index)
			{
				ToeGroup[i].SetSelect(true);
			}
			else
			{
				ToeGroup[i].SetSelect(false);
			}
		}
	}

	private void Update()
	{
		// Nothing runs until OpenPopup or OnClickToeGroup has resolved a joint.
		if (!(curToe == null))
		{
			if (isTouchUP())
			{
				if (isChangedValueToe)
				{
					poserMainManager.instance.AddWork_RotateJointDragon(curDragon.uniqueID, prevToeValue, Quaternion.identity, curToe, null);
				}
				if (isChangedValueClaw)
				{
					poserMainManager.instance.AddWork_RotateJointDragon(curDragon.uniqueID, prevClawValue, Quaternion.identity, curClaw, null);
				}
				// Recentering stops all rotation. Because the sliders are reset before the update
				// calls below, those calls do nothing on the release frame.
				sliderToeX.value = (sliderToeY.value = (sliderToeZ.value = (sliderClaw.value = 0.5f)));
				isChangedValueClaw = false;
				isChangedValueToe = false;
				prevToeValue = curToe.transform.localRotation;
				prevClawValue = curClaw.transform.localRotation;
			}
			updateToeX(sliderToeX.value);
			updateToeY(sliderToeY.value);
			updateToeZ(sliderToeZ.value);
			updateClaw(sliderClaw.value);
		}
	}

	/// <summary>
	/// Example: a value of 0.3 gives rate (0.5-0.3)*10 = 2. With sliderAcce 2 and sliderPower 10,
	/// that becomes 2^2*10 = 40 degrees per second about local X. Values above 0.5 turn the other
	/// way, and exactly 0.5 leaves both the joint and the flag alone.
	/// </summary>
	private void updateToeX(float _value)
	{
		if (_value < 0.5f)
		{
			float rate = (0.5f - _value) * 10f;
			rate = Mathf.Pow(rate, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			curToe.transform.Rotate(Vector3.right * rate * Time.deltaTime, Space.Self);
			isChangedValueToe = true;
		}
		else if (_value > 0.5f)
		{
			float rate = (_value - 0.5f) * 10f;
			rate = Mathf.Pow(rate, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			curToe.transform.Rotate(Vector3.right * -rate * Time.deltaTime, Space.Self);
			isChangedValueToe = true;
		}
	}

	/// <summary>
	/// Same speed curve as updateToeX, about the toe's local Y axis.
	/// </summary>
	private void updateToeY(float _value)
	{
		if (_value < 0.5f)
		{
			float rate = (0.5f - _value) * 10f;
			rate = Mathf.Pow(rate, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			curToe.transform.Rotate(Vector3.up * rate * Time.deltaTime, Space.Self);
			isChangedValueToe = true;
		}
		else if (_value > 0.5f)
		{
			float rate = (_value - 0.5f) * 10f;
			rate = Mathf.Pow(rate, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			curToe.transform.Rotate(Vector3.up * -rate * Time.deltaTime, Space.Self);
			isChangedValueToe = true;
		}
	}

	/// <summary>
	/// Same speed curve, about the toe's local Z axis.
	/// </summary>
	private void updateToeZ(float _value)
	{
		if (_value < 0.5f)
		{
			float rate = (0.5f - _value) * 10f;
			rate = Mathf.Pow(rate, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			curToe.transform.Rotate(Vector3.forward * rate * Time.deltaTime, Space.Self);
			isChangedValueToe = true;
		}
		else if (_value > 0.5f)
		{
			float rate = (_value - 0.5f) * 10f;
			rate = Mathf.Pow(rate, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			curToe.transform.Rotate(Vector3.forward * -rate * Time.deltaTime, Space.Self);
			isChangedValueToe = true;
		}
	}

	/// <summary>
	/// The claw turns only about its local Z axis and sets its own flag, so it is recorded
	/// separately from the toe.
	/// </summary>
	private void updateClaw(float _value)
	{
		if (_value < 0.5f)
		{
			float rate = (0.5f - _value) * 10f;
			rate = Mathf.Pow(rate, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			curClaw.transform.Rotate(Vector3.forward * rate * Time.deltaTime, Space.Self);
			isChangedValueClaw = true;
		}
		else if (_value > 0.5f)
		{
			float rate = (_value - 0.5f) * 10f;
			rate = Mathf.Pow(rate, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
			curClaw.transform.Rotate(Vector3.forward * -rate * Time.deltaTime, Space.Self);
			isChangedValueClaw = true;
		}
	}

	/// <summary>
	/// footType and footSide must be assigned before OnClickToeGroup(0), because both the joint
	/// lookup and the tab count depend on them.
	/// </summary>
	public void OpenPopup(PoserDragonController _srcDragon, int _type, int _side)
	{
		base.gameObject.SetActive(true);
		curDragon = _srcDragon;
		footType = _type;
		footSide = _side;
		OnClickToeGroup(0);
		if (_side == 0)
		{
			labelTitle.text = string.Format("{0}({1})", poserMainManager.instance.GetXmlString(345), poserMainManager.instance.GetXmlString(114));
		}
		else
		{
			labelTitle.text = string.Format("{0}({1})", poserMainManager.instance.GetXmlString(345), poserMainManager.instance.GetXmlString(115));
		}
	}

	public void ClosePopup()
	{
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Only the first touch is checked.
	/// </summary>
	private bool isTouchUP()
	{
		if (Input.GetMouseButtonUp(0))
		{
			return true;
		}
		if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Undo can move the joints, so the stored rotations are refreshed, otherwise the next record
	/// would start from a stale rotation.
	/// </summary>
	public void Undo()
	{
		poserMainManager.instance.UndoWorkOnlyDragon();
		prevToeValue = curToe.transform.localRotation;
		prevClawValue = curClaw.transform.localRotation;
	}

	public void Redo()
	{
		poserMainManager.instance.RedoWorkOnlyDragon();
		prevToeValue = curToe.transform.localRotation;
		prevClawValue = curClaw.transform.localRotation;
	}

	/// <summary>
	/// Records one step covering both joints, using the rotations stored before the reset. The
	/// flags are cleared so the next release does not record again.
	/// </summary>
	public void Reset()
	{
		curDragon.ResetJoint(curClaw);
		curDragon.ResetJoint(curToe);
		poserMainManager.instance.AddWork_RotateJointDragon(curDragon.uniqueID, prevToeValue, prevClawValue, curToe, curClaw);
		prevToeValue = curToe.transform.localRotation;
		prevClawValue = curClaw.transform.localRotation;
		isChangedValueClaw = false;
		isChangedValueToe = false;
	}

	/// <summary>
	/// Copies every group of the current side onto the other side by negating local Euler X and Y
	/// and keeping Z. Full poses are captured before and after, so the whole mirror becomes one
	/// undo step, added only when some target angle changed.
	/// </summary>
	public void Mirror()
	{
		GameObject targetClaw = null;
		GameObject targetToe = null;
		GameObject sourceClaw = null;
		GameObject sourceToe = null;
		int targetSide = 0;
		bool isChanged = false;
		// Side 0 mirrors onto side 1, and any other side mirrors onto side 0.
		if (footSide == 0)
		{
			targetSide = 1;
		}
		// Like the tabs, only type 0 has a fourth toe group.
		int groupCount = ((footType == 0) ? 4 : 3);
		DragonPoseData poseBefore;
		curDragon.FillCurPose(out poseBefore);
		for (int i = 0; i < groupCount; i++)
		{
			targetClaw = GetjointObject(i, false, footType, targetSide);
			targetToe = GetjointObject(i, true, footType, targetSide);
			sourceClaw = GetjointObject(i, false, footType, footSide);
			sourceToe = GetjointObject(i, true, footType, footSide);
			Vector3 oldAngles = targetClaw.transform.localEulerAngles;
			targetClaw.transform.localEulerAngles = new Vector3(sourceClaw.transform.localEulerAngles.x * -1f, sourceClaw.transform.localEulerAngles.y * -1f, sourceClaw.transform.localEulerAngles.z);
			if (oldAngles != targetClaw.transform.localEulerAngles)
			{
				isChanged = true;
			}
			oldAngles = targetToe.transform.localEulerAngles;
			targetToe.transform.localEulerAngles = new Vector3(sourceToe.transform.localEulerAngles.x * -1f, sourceToe.transform.localEulerAngles.y * -1f, sourceToe.transform.localEulerAngles.z);
			if (oldAngles != targetToe.transform.localEulerAngles)
			{
				isChanged = true;
			}
		}
		if (isChanged)
		{
			DragonPoseData poseAfter;
			curDragon.FillCurPose(out poseAfter);
			poserMainManager.instance.AddWork_DragonChangeFullPose(curDragon.uniqueID, poseBefore, poseAfter);
			prevToeValue = curToe.transform.localRotation;
			prevClawValue = curClaw.transform.localRotation;
		}
	}

	public void OnClickClose()
	{
		poserMainManager.instance.CloseDragonFootEditor();
	}

	public void OnClickToeGroup(int _index)
	{
		curToe = GetjointObject(_index, true, footType, footSide);
		curClaw = GetjointObject(_index, false, footType, footSide);
		prevToeValue = curToe.transform.localRotation;
		prevClawValue = curClaw.transform.localRotation;
		isChangedValueToe = false;
		isChangedValueClaw = false;
		SelectTapUI(_index);
		curGroup = _index;
	}

	/// <summary>
	/// Builds a joint name from side letter, type word and index, and appends "1" for a claw. Type
	/// 0 shifts groups 0–2 to indices 1–3 and maps group 3 to 0. Example: type 0, group 3, side 1
	/// gives toe "R_Finger0" and claw "R_Finger01". Type 1, group 2, side 0 gives claw "L_Toe21".
	/// </summary>
	public GameObject GetjointObject(int _GroupIndex, bool _isToe, int _type, int _side)
	{
		int jointIndex = _GroupIndex;
		if (_type == 0)
		{
			if (_GroupIndex == 3)
			{
				jointIndex = 0;
			}
			else
			{
				jointIndex = _GroupIndex + 1;
			}
		}
		string typeWord = "_Toe";
		if (_type == 0)
		{
			typeWord = "_Finger";
		}
		string sideLetter = "L";
		if (_side == 1)
		{
			sideLetter = "R";
		}
		string indexText = string.Format("{0}", jointIndex);
		if (!_isToe)
		{
			indexText += "1";
		}
		// The format places the type word between the side letter and the index.
		string jointName = string.Format("{0}{2}{1}", sideLetter, indexText, typeWord);
		return curDragon.GetJointAtName(jointName);
	}
}
