/*
 * Keeps a posable vehicle's joints, their default pose, its highlight parts and its body material.
 * On Awake a non-preset model records its root position, moves each highlight under the joint
 * whose name matches, rebuilds the collider meshes and snapshots default rotations and positions.
 * A preset model instead has its body renderer's object and its highlight objects destroyed. Poses
 * move in and out through VehiclePoseData (FillCurPose, SetCopyPose) or straight from another
 * controller. The reset methods read the defaults by index, so the defaults must be captured after
 * the joint lists are filled.
 */
using UnityEngine;
using System.Collections.Generic;
using DigitalRubyShared;

public class PoserVehicleController : MonoBehaviour 
{
	public int uniqueID;
	public int bikeID;
	public GameObject RootHip;
	public Material[] baseMaterials;
	public SkinnedMeshRenderer bodyRenderer;
	public PoserHighlightController[] HighlightArrys;

	/// <summary>
	/// Joints whose local euler angles are posed. Index i here lines up with listDefaultJointRot,
	/// with the rotation lists in pose data and with each highlight's myPartsIndex.
	/// </summary>
	public List<GameObject> myJointRotList = new List<GameObject> (); 
	/// <summary>
	/// Joints whose local position is posed, indexed in step with listDefaultJointPos.
	/// </summary>
	public List<GameObject> myJointPosList = new List<GameObject> ();
	/// <summary>
	/// Default rotations captured by ExportDefaultInfomation. ResetPose and ResetJoint read them by
	/// index, so they must be captured again if myJointRotList changes.
	/// </summary>
	List<Vector3> listDefaultJointRot = new List<Vector3>();
	List<Vector3> listDefaultJointPos = new List<Vector3>();
	public Vector3 defaultRootPosition;
	
	/// <summary>
	/// Index into myJointRotList of the joint picked by SetSelectJoint; -1 means none is picked.
	/// </summary>
	int curSelectedJoint = -1;
	bool isVisible = true;
	private int curMaterialIndex = 0;
	private int curVisibleMode = 0;

	public bool isPresetModel;

	public bool bHasFork;
	public int BreakAxis = 2;

	/// <summary>
	/// Slot in bodyRenderer.materials whose properties ChangeMaterial overwrites.
	/// </summary>
	public int MainMaterialArry = 1;
	
	void Awake()
	{
		if (!isPresetModel)
		{
			// Taken before anything moves the pelvis, so that ResetRootTransform can restore it.
			defaultRootPosition = GetPelvis().transform.localPosition;
			// Runs first so that each highlight carries a myPartsIndex and sits under its joint
			// before the collider meshes are rebuilt.
			MatchHighlightAndJoint();
			RefreshHighlightMesh();

			// Snapshots the pose as loaded; this is the default that the Reset methods restore.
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
		return RootHip;
	}

	void Update ()
	{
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
		listDefaultJointRot.Clear();
		for (int i=0; i<myJointRotList.Count; i++)
		{
			listDefaultJointRot.Add(myJointRotList[i].transform.localEulerAngles );
		}
		
		listDefaultJointPos.Clear();
		for (int i=0; i<myJointPosList.Count; i++)
		{
			listDefaultJointPos.Add(myJointPosList[i].transform.localPosition);
		}
	}

	/// <summary>
	/// Needs ExportDefaultInfomation to have run on the same joint lists, because the defaults are
	/// read by index.
	/// </summary>
	public void ResetPose()
	{
		for (int i=0; i<myJointRotList.Count; i++)
		{
			myJointRotList[i].transform.localEulerAngles = listDefaultJointRot[i];
		}

		for (int i=0; i<myJointPosList.Count; i++)
		{
			myJointPosList[i].transform.localPosition = listDefaultJointPos[i];
		}
	}

	/// <summary>
	/// Walks the hierarchy depth-first and appends, in pre-order, each descendant whose name lacks
	/// highlight_. Children of a skipped object are still visited, so Hip &gt; Spine &gt;
	/// highlight_Spine &gt; X adds Spine, then X. The walk appends without clearing the list, so a
	/// second call on the same root adds every joint again.
	/// </summary>
	public void FindAllChild(GameObject _parent)
	{
		if (_parent.transform.childCount <= 0) return;

		
		for (int i=0; i<_parent.transform.childCount; i++)
		{
			if (!isIgnoreObject(_parent.transform.GetChild(i).name))
			{
				myJointRotList.Add(_parent.transform.GetChild(i).gameObject);
			}
			
			FindAllChild(_parent.transform.GetChild(i).gameObject);
		}
	}

	public bool isIgnoreObject(string _name)
	{
		// The match is case-sensitive and may fall anywhere in the name.
		if (_name.Contains("highlight_"))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The loops run over the source's counts, so the data must not hold more entries than this
	/// model has joints. bikeID is always taken from the data. Root position, scale and rotation
	/// are applied only when _bUsePosition is set, and the data's material index is not applied
	/// here.
	/// </summary>
	public void SetCopyPose(VehiclePoseData _src, bool _bUsePosition)
	{
		for (int i=0; i<_src.listJointRot.Count; i++)
		{
			myJointRotList[i].transform.localEulerAngles = _src.listJointRot[i];
		}

		for (int i=0; i<_src.listJointPos.Count; i++)
		{
			myJointPosList[i].transform.localPosition = _src.listJointPos[i];
		}


		bikeID = _src.vehicleType;

		if (_bUsePosition)
		{
			// Local, as FillCurPose stores it.
			transform.localPosition = _src.Position;
			transform.localScale = _src.scale;
			transform.localEulerAngles = _src.rootRotation;
		}
	}

	/// <summary>
	/// Builds a fresh snapshot: joint data through SetJointsInfo, the current material index,
	/// bikeID and the root's local transform.
	/// </summary>
	public void FillCurPose(out VehiclePoseData _pOutData)
	{
		_pOutData = new VehiclePoseData();
		
		_pOutData.SetJointsInfo(myJointRotList, myJointPosList);
		_pOutData.materialIndex_Main = curMaterialIndex;
		_pOutData.vehicleType = bikeID;
		
		_pOutData.Position = transform.localPosition;
		_pOutData.scale = transform.localScale;
		_pOutData.rootRotation = transform.localEulerAngles;
	}

	/// <summary>
	/// Rotations are copied for each of this model's joints, so the source needs at least as many.
	/// Positions are copied only when both position lists have the same length; otherwise they stay
	/// as they are.
	/// </summary>
	public void SetCopyPose(PoserVehicleController _src)
	{
		for (int i=0; i<myJointRotList.Count; i++)
		{
			myJointRotList[i].transform.localEulerAngles = _src.myJointRotList[i].transform.localEulerAngles;
		}
		
		if (myJointPosList.Count == _src.myJointPosList.Count)		// 갯수가 다를수 있음
		{
			for (int i=0; i<myJointPosList.Count; i++)
			{
				myJointPosList[i].transform.localPosition = _src.myJointPosList[i].transform.localPosition;
			}
		}
	}

	/// <summary>
	/// Finds the target by reference and restores only its default rotation. An object that is not
	/// in myJointRotList is left unchanged.
	/// </summary>
	public void ResetJoint(GameObject _target)
	{
		for (int i=0; i<myJointRotList.Count; i++)
		{
			if (myJointRotList[i] == _target)
			{
				myJointRotList[i].transform.localEulerAngles = listDefaultJointRot[i];
				break;
			}
		}
	}
	
	/// <summary>
	/// Same as ResetJoint, for positions in myJointPosList.
	/// </summary>
	public void ResetPosition(GameObject _target)
	{
		for (int i=0; i<myJointPosList.Count; i++)
		{
			if (myJointPosList[i] == _target)
			{
				myJointPosList[i].transform.localPosition = listDefaultJointPos[i];
				break;
			}
		}
	}
	
	/// <summary>
	/// Scale has no stored default, so it is set straight to one.
	/// </summary>
	public void ResetJointScale(GameObject _target)
	{
		_target.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Uses an exact, case-sensitive name match. The first match wins, and null means no joint has
	/// that name.
	/// </summary>
	public GameObject GetJointAtName(string _name)
	{
		for (int i=0; i<myJointRotList.Count; i++)
		{
			if (myJointRotList[i].name == _name)
			{
				return myJointRotList[i];
			}
		}
		return null;
	}
	
	public int GetJointIndex(GameObject _target)
	{
		for (int i=0; i<myJointRotList.Count; i++)
		{
			if (myJointRotList[i] == _target)
			{
				return i;
			}
		}
		return -1;
	}

	public int GetJointIndexAtName(string _name)
	{
		for (int i=0; i<myJointRotList.Count; i++)
		{
			if (myJointRotList[i].name == _name)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Drops the first ten characters of each highlight's name and compares the rest, ignoring
	/// case, with the joint names, so highlight_Spine matches Spine. On the first match the
	/// highlight records the joint index and is moved under that joint. A highlight with no match
	/// keeps its old parent and index, and a name shorter than ten characters makes Substring
	/// throw.
	/// </summary>
	public void MatchHighlightAndJoint()
	{
		HighlightArrys = GetComponentsInChildren<PoserHighlightController>();

		for (int i=0; i<HighlightArrys.Length; i++)
		{
			string targetName = HighlightArrys[i].gameObject.name.Substring(10);

			for (int jointIndex=0; jointIndex<myJointRotList.Count; jointIndex++)
			{
				string sourceName = (myJointRotList[jointIndex]).name;

				if (targetName.ToLower() == sourceName.ToLower())
				{
					HighlightArrys[i].myPartsIndex = jointIndex;

					// As a child, the highlight follows the joint when it is posed.
					HighlightArrys[i].transform.parent = myJointRotList[jointIndex].transform;		// change parent
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds only the first highlight tied to joint _index. The root scale is forced to one
	/// during the rebuild and restored afterwards. The joint's own local scale is saved and written
	/// back after the rebuild.
	/// </summary>
	public void RefreshHighlightMesh_Parts(int _index)
	{
		Vector3 oldS = gameObject.transform.localScale;
		gameObject.transform.localScale = Vector3.one;
		
		for (int i=0; i<HighlightArrys.Length; i++)
		{
			if (HighlightArrys[i].myPartsIndex == _index)
			{
				Vector3 curS = myJointRotList[_index].transform.localScale;
				HighlightArrys[i].RefreshColliderMesh();
				myJointRotList[_index].transform.localScale = curS;
				break;
			}
		}
		
		gameObject.transform.localScale = oldS;
	}
	
	/// <summary>
	/// Uses the same unit root-scale wrap as RefreshHighlightMesh_Parts, over every highlight.
	/// </summary>
	public void RefreshHighlightMesh()
	{
		Vector3 oldS = gameObject.transform.localScale;
		gameObject.transform.localScale = Vector3.one;
		
		for (int i=0; i<HighlightArrys.Length; i++)
		{
			HighlightArrys[i].RefreshColliderMesh();
		}
		
		gameObject.transform.localScale = oldS;
	}

	/// <summary>
	/// Copies shader properties from baseMaterials[_index] onto the body's MainMaterialArry slot
	/// instead of swapping the material. Reading renderer.materials gives the renderer its own
	/// instances, so other objects that share the asset are not touched.
	/// </summary>
	public void ChangeMaterial(int _index)
	{
		curMaterialIndex = _index;

		bodyRenderer.materials[MainMaterialArry].SetColor("_Color", baseMaterials[_index].GetColor("_Color"));
		bodyRenderer.materials[MainMaterialArry].SetFloat("_DiffuseAmbOcclusion", baseMaterials[_index].GetFloat("_DiffuseAmbOcclusion"));
		bodyRenderer.materials[MainMaterialArry].SetFloat("_DiffuseAmbLight", baseMaterials[_index].GetFloat("_DiffuseAmbLight"));
		bodyRenderer.materials[MainMaterialArry].SetTexture("_MainTex", baseMaterials[_index].GetTexture("_MainTex"));
		bodyRenderer.materials[MainMaterialArry].SetFloat("_MainTexGray", baseMaterials[_index].GetFloat("_MainTexGray"));
		bodyRenderer.materials[MainMaterialArry].SetColor("_LightWrap", baseMaterials[_index].GetColor("_LightWrap"));
		bodyRenderer.materials[MainMaterialArry].SetColor("_RimColor", baseMaterials[_index].GetColor("_RimColor"));
		bodyRenderer.materials[MainMaterialArry].SetColor("_SpecColor", baseMaterials[_index].GetColor("_SpecColor"));
		bodyRenderer.materials[MainMaterialArry].SetFloat("_Shininess", baseMaterials[_index].GetFloat("_Shininess"));
	}

	public int GetMaterialIndex()
	{
		return curMaterialIndex;
	}

	public void ChangeVisibleMode(int _visibleMode)
	{
		curVisibleMode = _visibleMode;

		// Re-applies the current material after the mode is stored.
		ChangeMaterial(curMaterialIndex);
	}


	public void DestroyRenderer()
	{
	}

	/// <summary>
	/// Destroys the body renderer's GameObject, then every highlight_ object under RootHip.
	/// </summary>
	public void DestroyHighlightAndCollider()
	{
		if (bodyRenderer != null)
		{
			DestroyObject(bodyRenderer.gameObject);
			bodyRenderer = null;
		}

		// 하이라이트 콜라이더 삭제
		FindAllChildHighlight(RootHip);
	}
	
	public void DestroyNoneJoint()
	{
	}
	
	public GameObject GetSubJointAtName(string _name)
	{
		if (_name == "Head")
		{
		}

		return null;
	}

	/// <summary>
	/// Destroys each child whose name contains highlight_ and recurses only into the others, so
	/// nothing under a highlight is visited. DestroyObject takes effect at frame end, so childCount
	/// does not shrink during the walk.
	/// </summary>
	public void FindAllChildHighlight(GameObject _parent)
	{
		for (int i=0; i<_parent.transform.childCount; i++)
		{
			if (_parent.transform.GetChild(i).name.Contains("highlight_"))
			{
				DestroyObject(_parent.transform.GetChild(i).gameObject);
			}
			else
			{
				FindAllChildHighlight(_parent.transform.GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// Rebuilds every collider, then takes the smallest world-space bounds min.y over all
	/// highlights and adds 0.13. Colliders with min.y of -0.5 and 0.2 give -0.37. With no
	/// highlights the result is 10000.13.
	/// </summary>
	public float GetLowestParts()
	{
		RefreshHighlightMesh();

		float lowest = 10000;
		for (int i=0; i<HighlightArrys.Length; i++)
		{
			Bounds temp = HighlightArrys[i].GetComponent<MeshCollider>().bounds;
			
			if (temp.min.y < lowest)
			{
				lowest = temp.min.y;
			}
		}
		
		return (lowest + 0.13f);
	}

	public void SetSelect(bool _bAllBody)
	{
	}

	/// <summary>
	/// Shows or hides every highlight mesh without changing curSelectedJoint.
	/// </summary>
	public void SelectAll(bool _bToggle)
	{
		for (int i=0; i<HighlightArrys.Length; i++)
		{
			HighlightArrys[i].ShowHighlightMesh( _bToggle );
		}
	}

	public string GetSelectedJointName()
	{
		// Returns an empty string when nothing is selected.
		if (curSelectedJoint == -1) return string.Empty;

		return myJointRotList [curSelectedJoint].name;
	}

	public GameObject GetSelectedJoint()
	{
		return myJointRotList [curSelectedJoint];
	}

	/// <summary>
	/// Shows each highlight whose myPartsIndex equals the index and hides the rest.
	/// </summary>
	public void SetSelectJoint(int _jointIndex)
	{
		curSelectedJoint = _jointIndex;
		
		for (int i=0; i<HighlightArrys.Length; i++)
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

	public void SetVisible(bool _bOn)
	{
		// Skips the call when the state is unchanged; isVisible starts true, which matches an
		// active object.
		if (_bOn == isVisible) return;
		
		isVisible = _bOn;
		gameObject.SetActive(_bOn);
	}

	public void RemoveMe()
	{
		// Removal goes through the FingersPanRotateScaleScript on the same object, which must be
		// present.
		GetComponent<FingersPanRotateScaleScript>().DestroyThis();
	}
}
