/*
 * Poses a rigged dragon by keeping an ordered list of joint objects, found depth-first under
 * RootHip, whose indices are shared by the default rotations, highlight parts, selection and pose
 * copying. On Awake a non-preset model builds that list, links each highlight part to its joint,
 * rebuilds the highlight colliders and records every joint's starting rotation; a preset model
 * instead removes its renderers and highlight objects. Poses are copied in, captured, reset or
 * mirrored by writing joint local Euler angles by index or by left/right name markers. Material
 * and visibility mode changes copy shader values from the base material arrays.
 */
using System.Collections.Generic;
using DigitalRubyShared;
using UnityEngine;

public class PoserDragonController : MonoBehaviour
{
	public int uniqueID;

	public int dragonID;

	/// <summary>
	/// Order comes from FindAllChild; pose sources and listDefaultJointRot are read by the same
	/// index, so their joint order must match this list.
	/// </summary>
	public List<GameObject> myJointList = new List<GameObject>();

	public GameObject RootHip;

	public Material[] baseMaterials;

	public Material[] baseMaterials_Wing;

	private Vector3 defaultStirrupPositionLeft;

	private Vector3 defaultStirrupPositionRight;

	public SkinnedMeshRenderer bodyRenderer;

	public SkinnedMeshRenderer bodyRendererBox;

	/// <summary>
	/// Parallel to myJointList: filled by ExportDefaultInfomation and read by ResetPose and
	/// ResetJoint.
	/// </summary>
	private List<Vector3> listDefaultJointRot = new List<Vector3>();

	public PoserHighlightController[] HighlightArrys;

	/// <summary>
	/// -1 means no joint is selected.
	/// </summary>
	private int curSelectedJoint = -1;

	private bool isVisible = true;

	public Vector3 defaultRootPosition;

	private int curMaterialIndex;

	/// <summary>
	/// Read by ChangeMaterial, where mode 2 turns the box renderer on.
	/// </summary>
	private int curVisibleMode;

	public bool isPresetModel;

	private void Awake()
	{
		// The order matters: highlights are matched against the joint list, colliders need those
		// links, and the default rotations are captured last. A joint whose name contains "Pelvis"
		// must exist, since GetPelvis is dereferenced directly.
		if (!isPresetModel)
		{
			FindAllChild(RootHip);
			defaultRootPosition = GetPelvis().transform.localPosition;
			MatchHighlightAndJoint();
			RefreshHighlightMesh();
			ExportDefaultInfomation();
		}
		else
		{
			DestroyRenderer();
			DestroyHighlightAndCollider();
		}
	}

	public GameObject GetPelvis()
	{
		// Returns the first joint whose name contains "Pelvis", or null if there is none.
		for (int i = 0; i < myJointList.Count; i++)
		{
			if (myJointList[i].name.Contains("Pelvis"))
			{
				return myJointList[i];
			}
		}
		return null;
	}

	public void ResetRootTransform()
	{
		GetPelvis().transform.localPosition = defaultRootPosition;
	}

	public GameObject GetRoot()
	{
		return RootHip;
	}

	public void ExportDefaultInfomation()
	{
		// Clears first, so the captured rotations stay index-aligned with myJointList.
		listDefaultJointRot.Clear();
		for (int i = 0; i < myJointList.Count; i++)
		{
			listDefaultJointRot.Add(myJointList[i].transform.localEulerAngles);
		}
	}

	public void ResetPose()
	{
		for (int i = 0; i < myJointList.Count; i++)
		{
			myJointList[i].transform.localEulerAngles = listDefaultJointRot[i];
		}
	}

	public void FindAllChild(GameObject _parent)
	{
		// Appends without clearing. Children named with "highlight_" are left out of the list but
		// are still searched, so joints below them are found.
		if (_parent.transform.childCount <= 0)
		{
			return;
		}
		for (int i = 0; i < _parent.transform.childCount; i++)
		{
			if (!isIgnoreObject(_parent.transform.GetChild(i).name))
			{
				myJointList.Add(_parent.transform.GetChild(i).gameObject);
			}
			FindAllChild(_parent.transform.GetChild(i).gameObject);
		}
	}

	public bool isIgnoreObject(string _name)
	{
		if (_name.Contains("highlight_"))
		{
			return true;
		}
		return false;
	}

	public void SetPresetPose(PresetDragonController _src)
	{
		// Writes by index, so the source must not have more entries than this dragon has joints.
		for (int i = 0; i < _src.listJoints.Count; i++)
		{
			myJointList[i].transform.localEulerAngles = _src.listJoints[i];
		}
	}

	public void SetCopyPose(DragonPoseData _src, bool _bUsePosition)
	{
		for (int i = 0; i < _src.listJoints.Count; i++)
		{
			myJointList[i].transform.localEulerAngles = _src.listJoints[i];
		}
		// Also restores the root transform and the pelvis offset saved by FillCurPose.
		if (_bUsePosition)
		{
			base.transform.localPosition = _src.Position;
			base.transform.localScale = _src.Scale;
			base.transform.localEulerAngles = _src.Rotation;
			GetPelvis().transform.localPosition = _src.PelvisPos;
		}
	}

	public void FillCurPose(out DragonPoseData _pOutData)
	{
		_pOutData = new DragonPoseData();
		_pOutData.SetJointsInfo(myJointList);
		_pOutData.materialIndex_Main = curMaterialIndex;
		_pOutData.Position = base.transform.localPosition;
		_pOutData.Scale = base.transform.localScale;
		_pOutData.Rotation = base.transform.localEulerAngles;
		_pOutData.PelvisPos = GetPelvis().transform.localPosition;
	}

	public void SetCopyPose(poserHorseController _src)
	{
		// Loops over this dragon's joint count, so the source must have at least as many joints.
		for (int i = 0; i < myJointList.Count; i++)
		{
			myJointList[i].transform.localEulerAngles = _src.myJointList[i].transform.localEulerAngles;
		}
	}

	public void ResetJoint(GameObject _target)
	{
		// Looks up the joint's index to find its recorded default rotation; a target not in the
		// list is left unchanged.
		for (int i = 0; i < myJointList.Count; i++)
		{
			if (myJointList[i] == _target)
			{
				myJointList[i].transform.localEulerAngles = listDefaultJointRot[i];
				break;
			}
		}
	}

	public void ResetJointScale(GameObject _target)
	{
		// Works on any object; the target is not checked against the joint list.
		_target.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Each pair swaps rotations and negates x and y. Because the loop only acts on right-side
	/// names, each pair is swapped once. A joint whose left partner is missing is left as it is.
	/// </summary>
	public void SetMirrorPose()
	{
		for (int i = 0; i < myJointList.Count; i++)
		{
			// Names containing "R_" are tested before "_R", and only the first matching branch
			// runs for a joint.
			if (myJointList[i].name.Contains("R_"))
			{
				Vector3 rightAngles = myJointList[i].transform.localEulerAngles;
				string leftName = myJointList[i].name;
				leftName = leftName.Replace("R_", "L_");
				GameObject leftJoint = GetJointAtName(leftName);
				if (leftJoint == null)
				{
					continue;
				}
				Vector3 leftAngles = leftJoint.transform.localEulerAngles;
				myJointList[i].transform.localEulerAngles = new Vector3(leftAngles.x * -1f, leftAngles.y * -1f, leftAngles.z);
				leftJoint.transform.localEulerAngles = new Vector3(rightAngles.x * -1f, rightAngles.y * -1f, rightAngles.z);
			}
			else if (myJointList[i].name.Contains("_R"))
			{
				Vector3 rightAngles = myJointList[i].transform.localEulerAngles;
				string leftName = myJointList[i].name;
				leftName = leftName.Replace("_R", "_L");
				GameObject leftJoint = GetJointAtName(leftName);
				if (leftJoint == null)
				{
					continue;
				}
				Vector3 leftAngles = leftJoint.transform.localEulerAngles;
				myJointList[i].transform.localEulerAngles = new Vector3(leftAngles.x * -1f, leftAngles.y * -1f, leftAngles.z);
				leftJoint.transform.localEulerAngles = new Vector3(rightAngles.x * -1f, rightAngles.y * -1f, rightAngles.z);
			}
		}
	}

	public GameObject GetJointAtName(string _name)
	{
		// Returns the first exact, case-sensitive name match, or null.
		for (int i = 0; i < myJointList.Count; i++)
		{
			if (myJointList[i].name == _name)
			{
				return myJointList[i];
			}
		}
		return null;
	}

	public int GetJointIndex(GameObject _target)
	{
		// Returns -1 when the object is not a listed joint.
		for (int i = 0; i < myJointList.Count; i++)
		{
			if (myJointList[i] == _target)
			{
				return i;
			}
		}
		return -1;
	}

	public int GetJointIndexAtName(string _name)
	{
		for (int i = 0; i < myJointList.Count; i++)
		{
			if (myJointList[i].name == _name)
			{
				return i;
			}
		}
		return -1;
	}

	public void MatchHighlightAndJoint()
	{
		HighlightArrys = GetComponentsInChildren<PoserHighlightController>();
		for (int i = 0; i < HighlightArrys.Length; i++)
		{
			// Drops the first 10 characters, the length of the "highlight_" prefix, then compares
			// with each joint name ignoring case. A matched part stores the joint index and is
			// reparented under that joint. Unmatched parts keep their index and parent.
			string highlightJointName = HighlightArrys[i].gameObject.name.Substring(10);
			for (int j = 0; j < myJointList.Count; j++)
			{
				string jointName = myJointList[j].name;
				if (highlightJointName.ToLower() == jointName.ToLower())
				{
					HighlightArrys[i].myPartsIndex = j;
					HighlightArrys[i].transform.parent = myJointList[j].transform;
					break;
				}
			}
		}
	}

	public void RefreshHighlightMesh_Parts(int _index)
	{
		// The root scale is set to one while the collider is rebuilt and then restored. The
		// joint's own scale is saved and written back around the rebuild. Only the first part with
		// this index is refreshed.
		Vector3 rootScale = base.gameObject.transform.localScale;
		base.gameObject.transform.localScale = Vector3.one;
		for (int i = 0; i < HighlightArrys.Length; i++)
		{
			if (HighlightArrys[i].myPartsIndex == _index)
			{
				Vector3 jointScale = myJointList[_index].transform.localScale;
				HighlightArrys[i].RefreshColliderMesh();
				myJointList[_index].transform.localScale = jointScale;
				break;
			}
		}
		base.gameObject.transform.localScale = rootScale;
	}

	public void RefreshHighlightMesh()
	{
		// Rebuilds every part's collider at unit root scale, then restores the root scale.
		Vector3 rootScale = base.gameObject.transform.localScale;
		base.gameObject.transform.localScale = Vector3.one;
		for (int i = 0; i < HighlightArrys.Length; i++)
		{
			HighlightArrys[i].RefreshColliderMesh();
		}
		base.gameObject.transform.localScale = rootScale;
	}

	public void ChangeMaterial(int _index)
	{
		// Slot 1 of the body renderer gets nine shader values from baseMaterials, and slot 0 gets
		// only the colour from baseMaterials_Wing. Both arrays must hold _index.
		curMaterialIndex = _index;
		bodyRenderer.materials[1].SetColor("_Color", baseMaterials[_index].GetColor("_Color"));
		bodyRenderer.materials[1].SetFloat("_DiffuseAmbOcclusion", baseMaterials[_index].GetFloat("_DiffuseAmbOcclusion"));
		bodyRenderer.materials[1].SetFloat("_DiffuseAmbLight", baseMaterials[_index].GetFloat("_DiffuseAmbLight"));
		bodyRenderer.materials[1].SetTexture("_MainTex", baseMaterials[_index].GetTexture("_MainTex"));
		bodyRenderer.materials[1].SetFloat("_MainTexGray", baseMaterials[_index].GetFloat("_MainTexGray"));
		bodyRenderer.materials[1].SetColor("_LightWrap", baseMaterials[_index].GetColor("_LightWrap"));
		bodyRenderer.materials[1].SetColor("_RimColor", baseMaterials[_index].GetColor("_RimColor"));
		bodyRenderer.materials[1].SetColor("_SpecColor", baseMaterials[_index].GetColor("_SpecColor"));
		bodyRenderer.materials[1].SetFloat("_Shininess", baseMaterials[_index].GetFloat("_Shininess"));
		bodyRenderer.materials[0].SetColor("_Color", baseMaterials_Wing[_index].GetColor("_Color"));
		if (curVisibleMode == 2)
		{
			bodyRendererBox.gameObject.SetActive(true);
		}
		else
		{
			bodyRendererBox.gameObject.SetActive(false);
		}
	}

	public int GetMaterialIndex()
	{
		return curMaterialIndex;
	}

	public void ChangeVisibleMode(int _visibleMode)
	{
		curVisibleMode = _visibleMode;
		// Re-applies the current material so the box renderer's on/off state follows the new mode.
		ChangeMaterial(curMaterialIndex);
	}

	public void DestroyRenderer()
	{
	}

	public void DestroyHighlightAndCollider()
	{
		// If neither renderer is set, the whole joint tree is hidden and no highlight objects are
		// removed.
		if (bodyRenderer == null && bodyRendererBox == null)
		{
			RootHip.SetActive(false);
			return;
		}
		if (bodyRenderer != null)
		{
			Object.DestroyObject(bodyRenderer.gameObject);
			bodyRenderer = null;
		}
		if (bodyRendererBox != null)
		{
			Object.DestroyObject(bodyRendererBox.gameObject);
		}
		// Runs only after at least one renderer was found.
		FindAllChildHighlight(RootHip);
	}

	public void DestroyNoneJoint()
	{
	}

	public GameObject GetSubJointAtName(string _name)
	{
		// "Head" is redirected to the first joint whose name contains "Jaw"; other names use an
		// exact match.
		if (_name == "Head")
		{
			return GetMouseJoint();
		}
		return GetJointAtName(_name);
	}

	public GameObject GetMouseJoint()
	{
		for (int i = 0; i < myJointList.Count; i++)
		{
			if (myJointList[i].name.Contains("Jaw"))
			{
				return myJointList[i];
			}
		}
		return null;
	}

	public void FindAllChildHighlight(GameObject _parent)
	{
		for (int i = 0; i < _parent.transform.childCount; i++)
		{
			// A highlight child is destroyed without searching inside it. Unity defers the destroy
			// until the end of the frame, so childCount does not shift during the loop.
			if (_parent.transform.GetChild(i).name.Contains("highlight_"))
			{
				Object.DestroyObject(_parent.transform.GetChild(i).gameObject);
			}
			else
			{
				FindAllChildHighlight(_parent.transform.GetChild(i).gameObject);
			}
		}
	}

	public float GetLowestParts()
	{
		// Colliders are rebuilt first so their bounds match the current pose.
		RefreshHighlightMesh();
		// Start value: any collider whose world-space bottom is lower replaces it. For minimum Y
		// values of 0.5 and -0.2, the result is -0.2 + 0.13 = -0.07. With no parts, it returns
		// 10000.13.
		float lowestY = 10000f;
		for (int i = 0; i < HighlightArrys.Length; i++)
		{
			Bounds bounds = HighlightArrys[i].GetComponent<MeshCollider>().bounds;
			if (bounds.min.y < lowestY)
			{
				lowestY = bounds.min.y;
			}
		}
		return lowestY + 0.13f;
	}

	public void SetSelect(bool _bAllBody)
	{
	}

	public void SelectAll(bool _bToggle)
	{
		for (int i = 0; i < HighlightArrys.Length; i++)
		{
			HighlightArrys[i].ShowHighlightMesh(_bToggle);
		}
	}

	public string GetSelectedJointName()
	{
		// Returns an empty string when nothing is selected, so it is safe before any selection.
		if (curSelectedJoint == -1)
		{
			return string.Empty;
		}
		return myJointList[curSelectedJoint].name;
	}

	public GameObject GetSelectedJoint()
	{
		// Needs a selection: at -1 the list index is out of range.
		return myJointList[curSelectedJoint];
	}

	public void SetSelectJoint(int _jointIndex)
	{
		// Only parts linked to this index are shown. An index that no part carries hides all of
		// them.
		curSelectedJoint = _jointIndex;
		for (int i = 0; i < HighlightArrys.Length; i++)
		{
			if (HighlightArrys[i].myPartsIndex == _jointIndex)
			{
				HighlightArrys[i].ShowHighlightMesh(true);
			}
			else
			{
				HighlightArrys[i].ShowHighlightMesh(false);
			}
		}
	}

	public GameObject GetSelectedMirrorJoint()
	{
		string mirrorJointName = GetMirrorJointName();
		if (mirrorJointName == string.Empty)
		{
			return null;
		}
		return GetJointAtName(mirrorJointName);
	}

	public string GetMirrorJointName()
	{
		// Markers are checked in the order "_L", "L_", "_R", "R_", and Replace swaps every
		// occurrence. For example, "Leg_L" gives "Leg_R" and "R_Wing" gives "L_Wing". A name
		// without a marker gives an empty string, which GetSelectedMirrorJoint turns into null.
		string name = GetSelectedJoint().name;
		string result = string.Empty;
		if (name.Contains("_L"))
		{
			result = name.Replace("_L", "_R");
		}
		else if (name.Contains("L_"))
		{
			result = name.Replace("L_", "R_");
		}
		else if (name.Contains("_R"))
		{
			result = name.Replace("_R", "_L");
		}
		else
		{
			if (!name.Contains("R_"))
			{
				return string.Empty;
			}
			result = name.Replace("R_", "L_");
		}
		return result;
	}

	public void SetVisible(bool _bOn)
	{
		// isVisible starts true, and repeated calls with the same value do nothing.
		if (_bOn == isVisible)
		{
			return;
		}
		isVisible = _bOn;
		base.gameObject.SetActive(_bOn);
	}

	public void SetStartAnim()
	{
		GetComponent<Animator>().enabled = true;
	}

	public void RemoveMe()
	{
		GetComponent<FingersPanRotateScaleScript>().DestroyThis();
	}
}
