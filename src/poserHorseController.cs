/*
 * Poses a rigged horse through a flat joint list, collected depth-first from RootHip in Awake,
 * whose order is the index used everywhere else: saved poses, default rotations, highlight
 * myPartsIndex and the stirrup indices. Highlight objects are paired with joints by name and
 * reparented under them; they show selection, serve as colliders and give the model's lowest
 * point. Poses are saved to and loaded from HorsePoseData or presets, copied from another horse,
 * mirrored or reset to the defaults taken at startup. Preset models skip this and strip equipment,
 * renderers and highlights instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using DigitalRubyShared;

public class poserHorseController : MonoBehaviour
{
	public int uniqueID;
	public int horseID;
	public List<GameObject> myJointList = new List<GameObject>();
	public GameObject[] groupEquipBody;
	public GameObject[] groupEquipHead;
	public GameObject[] groupEquipETC;
	/// <summary>
	/// Positions of the stirrup joints in myJointList and of their highlights in HighlightArrys,
	/// set by name in MatchHighlightAndJoint; they stay 0 if no matching highlight exists.
	/// </summary>
	private int indexStirrupLeft;
	private int indexStirrupRight;
	private int indexStirrupLeftHighlight;
	private int indexStirrupRightHighlight;
	/// <summary>
	/// Rotations captured by ExportDefaultInfomation, index-aligned with myJointList; ResetPose and
	/// ResetJoint read them by the same index.
	/// </summary>
	private List<Vector3> listDefaultJointRot = new List<Vector3>();
	public GameObject RootHip;
	private Vector3 defaultStirrupPositionLeft;
	private Vector3 defaultStirrupPositionRight;
	public Texture[] myBodyTexture;
	public Texture[] myBodyTextureWire;
	public Texture myBodyNormalMap;
	public Texture myHairTexture;
	public Texture myHairNormalMap;
	public Texture myExtendTexture;
	public Texture myExtendNormalMap;
	public SkinnedMeshRenderer bodyRenderer;
	public SkinnedMeshRenderer bodyRendererBox;
	public SkinnedMeshRenderer[] EquipsRenderer;
	public MeshRenderer[] EquipsRenderer_Extend;
	public PoserHighlightController[] HighlightArrys;
	private bool isEquipedArmor = true;
	public Vector3 defaultRootPosition;
	public Vector4 testVector = new Vector4(1,1,1,1);
	private int curMaterialIndex_Main;
	/// <summary>
	/// -1 means no joint is selected; GetSelectedJoint needs a real index.
	/// </summary>
	private int curSelectedJoint = -1;
	/// <summary>
	/// 0 and 2 use the normal body textures and other values the wire ones; 2 also shows the box
	/// renderer.
	/// </summary>
	private int curVisibleMode;
	
	private bool isVisible = true;
	private int curMaterialIndex_Hair;
	public bool isPresetModel;

	private void Awake()
	{
		// Order matters: the joint list must exist before highlights can be matched to it by
		// index, and matching sets the stirrup indices that ExportDefaultInfomation reads.
		if ( !isPresetModel )
		{
			FindAllChild(RootHip);

			defaultRootPosition = GetPelvis().transform.localPosition;
			MatchHighlightAndJoint();
			RefreshHighlightMesh();
			ExportDefaultInfomation();
		}
		else
		{
			// Preset models lose their equipment and, when a box renderer is set, the body
			// renderers and highlights; without one the whole RootHip tree is deactivated.
			DestroyRenderer();
			DestroyHighlightAndCollider();
		}
	}

	public GameObject GetPelvis()
	{
		// Returns the first joint whose name contains Pelvis, or null; the callers below assume
		// one exists.
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			if ( myJointList[i].name.Contains("Pelvis") )
				return myJointList[i];
		}
		return null;
	}

	// Update is called once per frame
	void Update ()
	{
		return;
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
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			listDefaultJointRot.Add(myJointList[i].transform.localEulerAngles);	
		}
		defaultStirrupPositionLeft =  myJointList[indexStirrupLeft].transform.localPosition;
		defaultStirrupPositionRight = myJointList[indexStirrupRight].transform.localPosition;
	}

	public void ResetPose()
	{
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			myJointList[i].transform.localEulerAngles = listDefaultJointRot[i];
		}
		myJointList[indexStirrupLeft].transform.localPosition = defaultStirrupPositionLeft;
		myJointList[indexStirrupRight].transform.localPosition = defaultStirrupPositionRight;
	}

	public void FindAllChild(GameObject _parent)
	{
		if ( _parent.transform.childCount <= 0 )
			return;

		// Pre-order depth-first: a child is added before its descendants, and an ignored child is
		// left out while its descendants are still searched.
		for ( int i = 0; i < _parent.transform.childCount; ++i )
		{
			if ( !isIgnoreObject(_parent.transform.GetChild(i).name))
				myJointList.Add(_parent.transform.GetChild(i).gameObject);

			FindAllChild(_parent.transform.GetChild(i).gameObject);
		}
	}

	public bool isIgnoreObject(string _name)
	{
		// All checks are case-sensitive substring matches, so any name containing one of these
		// pieces is kept out of the joint list.
		if ( _name.Contains("HORSEMAN_BONE"))
			return true;

		if ( _name.Contains("horse_BIP_zzz_ChestArmor"))
			return true;

		if ( _name.Contains("horse_BIP_z_eye_left"))
			return true;

		if ( _name.Contains("horse_BIP_z_eye_lRight"))
			return true;

		if ( _name.Contains("Horse_Bridle"))
			return true;

		if ( _name.Contains("Horse_Mask"))
			return true;

		if ( _name.Contains("highlight_"))
			return true;

		return false;
	}

	public void SetStirrupPos(int _side, Vector3 _localPos)
	{
		GetStirrupJoint(_side).transform.localPosition = _localPos;
	}

	public void SetStirrupScale(int _side, Vector3 _localScale )
	{
		GetStirrupJoint(_side).transform.localScale = _localScale;
	}

	public void SetPresetPose(PresetHorseController _src)
	{
		// Applies by index up to the source's count, so the source must use the same joint order
		// and have no more entries than myJointList.
		for ( int i = 0; i < _src.listJoints.Count; ++i )
		{
			myJointList[i].transform.localEulerAngles = _src.listJoints[i];
		}
		SetStirrupPos(0, _src.StirrupPositionLeft);
		SetStirrupPos(1, _src.StirrupPositionRight);
		SetStirrupScale(0, _src.StirrupScaleLeft);
		SetStirrupScale(1, _src.StirrupScaleRight);
	}

	public void SetCopyPose(HorsePoseData _src, bool _bUsePosition )
	{
		for ( int i = 0; i < _src.listJoints.Count; ++i )
		{
			myJointList[i].transform.localEulerAngles = _src.listJoints[i];
		}
		SetStirrupPos(0, _src.StirrupPositionLeft);
		SetStirrupPos(1, _src.StirrupPositionRight);
		SetStirrupScale(0, _src.StirrupScaleLeft);
		SetStirrupScale(1, _src.StirrupScaleRight);

		// Root transform and pelvis offset are applied only on request, so a pose can be copied in
		// place without moving the horse.
		if ( _bUsePosition )
		{
			transform.localPosition = _src.Position;
			transform.localScale = _src.Scale;
			transform.localEulerAngles = _src.Rotation;
			GetPelvis().transform.localPosition = _src.PelvisPos;
		}
	}

	/// <summary>
	/// Counterpart of SetCopyPose with position: captures joint rotations, stirrup position and
	/// scale, armor state, material indices, root transform and pelvis position into a new object.
	/// </summary>
	public void FillCurPose(out HorsePoseData _pOutData )
	{
		_pOutData = new HorsePoseData();

		_pOutData.SetJointsInfo(myJointList);
		_pOutData.SetStirrupPos(0, GetStirrupJoint(0).transform.localPosition);
		_pOutData.SetStirrupPos(1, GetStirrupJoint(1).transform.localPosition);

		_pOutData.SetStirrupScale(0, GetStirrupScale(0));
		_pOutData.SetStirrupScale(1, GetStirrupScale(1));

		_pOutData.isEquipArmor = isEquipedArmor;
		_pOutData.materialIndex_Main = curMaterialIndex_Main;
		_pOutData.materialIndex_Hair = curMaterialIndex_Hair;
		_pOutData.Position = transform.localPosition;
		_pOutData.Scale = transform.localScale;
		_pOutData.Rotation = transform.localEulerAngles;
		_pOutData.PelvisPos = GetPelvis().transform.localPosition;
	}

	public void SetCopyPose(poserHorseController _src )
	{
		// Walks this horse's joint count, so the source needs at least as many joints in the same
		// order; stirrup scale is not copied.
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			myJointList[i].transform.localEulerAngles = _src.myJointList[i].transform.localEulerAngles;
		}

		SetStirrupPos(0, _src.GetStirrupPosition(0));
		SetStirrupPos(1, _src.GetStirrupPosition(1));
	}

	public void ResetJoint(GameObject _target)
	{
		// No effect if the object is not in the joint list.
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			if ( myJointList[i] == _target )
			{
				myJointList[i].transform.localEulerAngles = listDefaultJointRot[i];
				return;
			}
		}
	}

	public void ResetStirrupPosition(GameObject _target)
	{
		// Picks the side by the same names GetStirrupJoint searches for; any other object is
		// ignored.
		if ( _target.name.Contains("horse_stirrup_left"))
		{
			SetStirrupPos(0, defaultStirrupPositionLeft);
		}
		else if ( _target.name.Contains("horse_stirrup_right"))
		{
			SetStirrupPos(1, defaultStirrupPositionRight);
		}
	}

	public void ResetJointScale(GameObject _target)
	{
		_target.transform.localScale = Vector3.one;
	}

	public void SetMirrorPose()
	{
		// Right-named joints swap rotations with their left namesakes, negating x and y;
		// left-named ones are skipped because their right partner already handled them. Each right
		// joint needs a joint with the same name using left instead, or the lookup returns null.
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			if ( myJointList[i].name.Contains("right"))
			{
				Vector3 tempRot = myJointList[i].transform.localEulerAngles;

				string newName = myJointList[i].name;
				newName = newName.Replace("right", "left");

				GameObject tempOtherObject = GetJointAtName(newName);

				Vector3 tempOtherRot = tempOtherObject.transform.localEulerAngles;
	
				myJointList[i].transform.localEulerAngles = new Vector3( tempOtherRot.x * -1f, tempOtherRot.y * -1f , tempOtherRot.z );
				tempOtherObject.transform.localEulerAngles = new Vector3( tempRot.x * -1f, tempRot.y * -1f , tempRot.z );
			}
			else if ( myJointList[i].name.Contains("left"))
			{
				continue;
			}
			else
			{
				// Center joints other than the pelvis get (x, y, -z, -w), the same rotation as
				// (-x, -y, z, w) because q and -q rotate alike.
				if ( !myJointList[i].name.Contains("horse_Pelvis") )
				{
					myJointList[i].transform.localRotation = 
						new Quaternion( 
						               myJointList[i].transform.localRotation.x,
						               myJointList[i].transform.localRotation.y,
						               myJointList[i].transform.localRotation.z * -1f,
						               myJointList[i].transform.localRotation.w * -1f);
				}
			}
		}
	}

	public GameObject GetJointAtName(string _name)
	{
		// Exact, case-sensitive name; the first match wins, and null if none.
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			if ( myJointList[i].name == _name )
				return myJointList[i];
		}
		return null;
	}

	public int GetJointIndex(GameObject _target)
	{
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			if ( myJointList[i] == _target )
				return i;
		}
		return -1;
	}

	public int GetJointIndexAtName(string _name)
	{
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			if ( myJointList[i].name == _name )
				return i;
		}
		return -1;
	}

	public GameObject GetStirrupJoint(int _side )
	{
		string searchName = string.Empty;
		// Side 0 is left and 1 is right; the search is by name, unlike GetStirrupPosition, which
		// uses the cached indices.
		if ( _side == 0 )
		{
			searchName = "horse_stirrup_left";
		}
		else if ( _side == 1 )
		{
			searchName = "horse_stirrup_right";
		}

		return GetJointAtName(searchName);
	}

	public void MatchHighlightAndJoint()
	{
		HighlightArrys = GetComponentsInChildren<PoserHighlightController>();
		for ( int i = 0; i < HighlightArrys.Length; ++i )
		{
			// Drops the first 10 characters of the highlight name and the first 6 of each joint
			// name, then compares case-insensitively; highlight_Pelvis and horse_Pelvis both
			// reduce to Pelvis. Every name must be at least that long or Substring throws.
			string jointName = HighlightArrys[i].gameObject.name.Substring(10);


			for ( int j = 0; j < myJointList.Count; ++j )
			{
				string tempName = myJointList[j].name.Substring(6);

				if ( jointName.ToLower() == tempName.ToLower() )
				{
					HighlightArrys[i].myPartsIndex = j;
					// Reparenting makes the highlight follow its joint as the joint is posed.
					HighlightArrys[i].transform.parent = myJointList[j].transform;
					break;
				}
			}
		}

		for ( int i = 0; i < HighlightArrys.Length; ++i )
		{
			// Stirrup indices come from highlight names with case-sensitive StirrUp, so a horse
			// without those highlights keeps index 0 for both.
			if ( HighlightArrys[i].name.Contains("StirrUp_left"))
			{
				indexStirrupLeft = HighlightArrys[i].myPartsIndex;
				indexStirrupLeftHighlight = i;
			}
			else if ( HighlightArrys[i].name.Contains("StirrUp_right"))
			{
				indexStirrupRight = HighlightArrys[i].myPartsIndex;
				indexStirrupRightHighlight = i;
			}
		}
	}

	public Vector3 GetStirrupPositionForPreset(int _side)
	{
		return GetStirrupJoint(_side).transform.localPosition;
	}
	
	public Vector3 GetStirrupScaleForPreset(int _side)
	{
		return GetStirrupJoint(_side).transform.localScale;
	}

	public void RefreshHighlightMesh_Parts(int _index)
	{
		// Root scale is set to one for the bake and restored after, and the joint's own scale is
		// saved and put back around RefreshColliderMesh. Only the first highlight on that joint is
		// refreshed.
		Vector3 orgThisScale = this.gameObject.transform.localScale;
		this.gameObject.transform.localScale = Vector3.one;
		for ( int i = 0; i < HighlightArrys.Length; ++i)
		{
			if ( HighlightArrys[i].myPartsIndex != _index )
				continue;
			Vector3 orgScale = myJointList[_index].transform.localScale;
			HighlightArrys[i].RefreshColliderMesh();
			myJointList[_index].transform.localScale = orgScale;
			break;
		}
		this.gameObject.transform.localScale = orgThisScale;
	}

	public void RefreshHighlightMesh()
	{
		Vector3 orgThisScale = this.gameObject.transform.localScale;
		this.gameObject.transform.localScale = Vector3.one;
		for ( int i = 0; i < HighlightArrys.Length; ++i)
		{
			HighlightArrys[i].RefreshColliderMesh();
		}
		this.gameObject.transform.localScale = orgThisScale;
	}

	public void SetEquipArmor(bool _bEquiped )
	{
		for ( int i =0; i < groupEquipBody.Length; ++i)
		{
			groupEquipBody[i].SetActive(_bEquiped);
		}
		
		for ( int i =0; i < groupEquipHead.Length; ++i)
		{
			groupEquipHead[i].SetActive(_bEquiped);
		}

		for ( int i =0; i < groupEquipETC.Length; ++i)
		{
			groupEquipETC[i].SetActive(_bEquiped);
		}

		// Stirrup highlights follow the armor state; isEquipedArmor is what FillCurPose saves.
		HighlightArrys[indexStirrupLeftHighlight].gameObject.SetActive(_bEquiped);
		HighlightArrys[indexStirrupRightHighlight].gameObject.SetActive(_bEquiped);
		
		isEquipedArmor = _bEquiped;
	}

	public bool isEquip()
	{
		return isEquipedArmor;
	}

	public void ChangeMaterial(int _index)
	{
		// The index is stored before use and must be valid for whichever texture array the mode
		// selects.
		curMaterialIndex_Main = _index;
		
		if ( curVisibleMode == 0 || curVisibleMode == 2 )	
			bodyRenderer.material.mainTexture = myBodyTexture[_index];
		else
			bodyRenderer.material.mainTexture = myBodyTextureWire[_index];
		
		if ( curVisibleMode == 2 )
			bodyRendererBox.gameObject.SetActive(true);
		else
			bodyRendererBox.gameObject.SetActive(false);
		
	}

	public int GetMaterialIndex()
	{
		return curMaterialIndex_Main;
	}

	public void ChangeVisibleMode(int _visibleMode)
	{
		curVisibleMode = _visibleMode;
		ChangeMaterial(curMaterialIndex_Main);
	}

	public void SelectBodyArmor(bool _bEquip)
	{
		// One color marks selected armor and a grey unselected, applied to each body equipment
		// renderer's material.
		Color tempColor = new Color(0.08235294f, 1f, 0.9254902f);
		if ( !_bEquip )
			tempColor = new Color(0.5450981f, 0.5450981f, 0.5450981f);

		for ( int i =0; i < groupEquipBody.Length; ++i)
		{
			groupEquipBody[i].GetComponent<Renderer>().material.color = tempColor;
		}
	}

	public void DestroyRenderer()
	{
		for ( int i =0; i < groupEquipBody.Length; ++i)
		{
			if ( groupEquipBody[i] != null )
			{
				DestroyObject(groupEquipBody[i]);
				groupEquipBody[i] = null;
			}
		}
		
		for ( int i =0; i < groupEquipHead.Length; ++i)
		{
			if ( groupEquipHead[i] != null )
			{
				DestroyObject(groupEquipHead[i]);
				groupEquipHead[i] = null;
			}
		}
		
		for ( int i =0; i < groupEquipETC.Length; ++i)
		{
			if ( groupEquipETC[i] != null )
			{
				DestroyObject(groupEquipETC[i]);
				groupEquipETC[i] = null;
			}
		}
	}
	public void DestroyHighlightAndCollider()
	{
		// Without a box renderer the whole RootHip tree is deactivated instead, and nothing is
		// destroyed.
		if ( bodyRendererBox == null )
		{
			RootHip.SetActive(false);
			return;
		}

		if ( bodyRenderer != null )
		{
			DestroyObject(bodyRenderer.gameObject);
			bodyRenderer = null;
		}
		if ( bodyRendererBox != null )
			DestroyObject(bodyRendererBox.gameObject);

		
		// Removes the highlight objects still under the bones.
		FindAllChildHighlight(RootHip);
	}

	public void DestroyNoneJoint()
	{
		// DestroyImmediate removes the objects before the call returns rather than at the end of
		// the frame.
		for ( int i =0; i < groupEquipBody.Length; ++i)
		{
			DestroyImmediate(groupEquipBody[i]);
		}
		
		for ( int i =0; i < groupEquipHead.Length; ++i)
		{
			DestroyImmediate(groupEquipHead[i]);
		}
		
		for ( int i =0; i < groupEquipETC.Length; ++i)
		{
			DestroyImmediate(groupEquipETC[i]);
		}
	}

	public GameObject GetSubJointAtName(string _name)
	{
		if ( _name == "horse_Jaw")
			return GetMouseJoint();
		return null;
	}

	public GameObject GetMouseJoint()
	{
		for ( int i = 0; i < myJointList.Count; ++i )
		{
			if ( myJointList[i].name.Contains("horse_Jaw"))
			{
				return myJointList[i];
			}
		}
		return null;
	}

	public void FindAllChildHighlight(GameObject _parent)
	{
		for ( int i = 0; i < _parent.transform.childCount; ++i )
		{
			if ( _parent.transform.GetChild(i).name.Contains("highlight_"))
			{
				DestroyObject(_parent.transform.GetChild(i).gameObject);
			}
			else
				FindAllChildHighlight(_parent.transform.GetChild(i).gameObject);
		}
	}

	public Vector3 GetStirrupPosition(int _side)
	{
		if ( _side == 0 )
			return myJointList[indexStirrupLeft].transform.localPosition;
		else
			return myJointList[indexStirrupRight].transform.localPosition;
	}

	public Vector3 GetStirrupScale(int _side)
	{
		if ( _side == 0 )
			return myJointList[indexStirrupLeft].transform.localScale;
		else
			return myJointList[indexStirrupRight].transform.localScale;
	}

	public float GetLowestParts()
	{
		// Rebakes every highlight first so the bounds match the current pose; starting from 10000
		// it takes the smallest world min y and adds 0.13, so lows of -0.2 and 0.5 give -0.07.
		RefreshHighlightMesh();
		float lowestHeight = 10000f;
		for ( int i =0; i < HighlightArrys.Length; ++i )
		{
			Bounds tempBound = HighlightArrys[i].GetComponent<MeshCollider>().bounds;

			if ( tempBound.min.y < lowestHeight )
			{
				lowestHeight = tempBound.min.y;
			}
		}
		
		return lowestHeight + 0.13f;
	}

	public void SetSelect(bool _bAllBody)
	{
	}

	public void SelectAll(bool _bToggle)
	{
		// Hiding everything also greys the body armor; showing does not color it.
		for ( int i = 0; i < HighlightArrys.Length; ++i)
		{
			HighlightArrys[i].ShowHighlightMesh(_bToggle);
		}

		if ( !_bToggle )
			SelectBodyArmor(false);
	}

	public string GetSelectedJointName()
	{
		if ( curSelectedJoint == -1 )
			return string.Empty;
		
		return myJointList[curSelectedJoint].name;
	}

	public GameObject GetSelectedJoint()
	{
		return myJointList[curSelectedJoint];
	}

	public void SetSelectJoint(int _jointIndex)
	{
		// Shows only highlights whose myPartsIndex equals the new index, and colors the body armor
		// when the joint name contains horse_Spine1.
		curSelectedJoint =_jointIndex;
		for ( int i = 0; i < HighlightArrys.Length; ++i)
		{
			if ( HighlightArrys[i].myPartsIndex == _jointIndex )
			{
				HighlightArrys[i].ShowHighlightMesh(true);
			}
			else
			{
				HighlightArrys[i].ShowHighlightMesh(false);
			}
		}

		if ( myJointList[curSelectedJoint].name.Contains("horse_Spine1"))
		{
			SelectBodyArmor(true);
		}
		else
		{
			SelectBodyArmor(false);
		}

	}

	public GameObject GetSelectedMirrorJoint()
	{
		string jointName = GetMirrorJointName();

		if ( jointName == string.Empty )
			return null;

		return GetJointAtName(jointName);
	}

	public string GetMirrorJointName()
	{
		// left is checked first and every occurrence is replaced, so horse_stirrup_left gives
		// horse_stirrup_right; names with neither give empty, which GetSelectedMirrorJoint turns
		// into null.
		string t = GetSelectedJoint().name;

		if ( t.Contains("left"))
		{
			t = t.Replace("left", "right");
		}
		else if ( t.Contains("right"))
		{
			t = t.Replace("right", "left");
		}
		else
			return string.Empty;

		return t;
	}

	public void SetVisible(bool _bOn )
	{
		if ( _bOn == isVisible )
			return;

		isVisible = _bOn;
		this.gameObject.SetActive(_bOn);
	}

	public void SetStartAnim()
	{
		GetComponent<Animator>().enabled = true;
	}

	public void RemoveMe()
	{
		GetComponent<FingersPanRotateScaleScript>().DestroyThis();
	}
} // class poserHorseController
