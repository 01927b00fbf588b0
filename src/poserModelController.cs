/*
 * Drives one posable character. On wake-up it walks the bone hierarchy under RootHip and sorts
 * every transform whose name contains "Rot_" into three lists: main joints, sub (twist) joints and
 * finger joints. It then binds each highlight_ mesh to its main joint by name. Selection,
 * mirroring, saving (FillModelData, FillPresetData) and restoring (CopyModelInfo, CopyModelPreset)
 * all address those lists by index, so they depend on the order that traversal produced. Material
 * calls copy colours and textures from packs fetched from poserMainManager into the body, suit,
 * skirt and sub-equipment renderers; costumeMaterialVersion and costumMaterialType pick the
 * branch. Props, hair, glasses, shoes and eyes are handed to the head, hand, shoe and eye
 * controllers, and skirt cloth physics is switched through the Obi components on the generated
 * skirt object.
 */
using UnityEngine;
using System.Collections.Generic;

public class poserModelController : MonoBehaviour
{
	/// <summary>
	/// Set by SetID and by CopyModelInfo from save data, and passed to the hand controllers with
	/// every prop change.
	/// </summary>
	public int uniqueID = 0;
	
	/// <summary>
	/// Selects hand pose presets, eye transforms and the hair prefab family, and is passed to
	/// poserMainManager.GetBaseModelIndex to pick the shoe family.
	/// </summary>
	public int modelID = 0;
	public GameObject RootHip;
	
	/// <summary>
	/// Filled once by MatchHighlightAndJoint during a non-preset Awake. Every loop over it
	/// (selection, mesh refresh, lowest point) assumes that has already happened.
	/// </summary>
	PoserHighlightController[] HighlightArrys = null;
	
	public Texture	myBodyTexture;
	public Texture	myBodyTextureWire;
	public Texture	myBodyTextureNormalMap;
	public Texture mySplatmapTexture;
	
	public Texture myCostumeTexture;
	public Texture myCostumeNormalMap;
	public Texture myCostumeSplatmapTexture;
	
	public Texture mySubCostumeTexture;
	public Texture mySubCostumeNormalMap;
	public Texture mySubCostumeSplatmapTexture;
	
	public int shaderType;
	
	/// <summary>
	/// Holds the skin and costume slots addressed by MaterialArry_Skin, MaterialArry_Costume and
	/// MaterialArry_Costume2. bodyRendererBox is only shown or hidden by ChangeVisibleMode, and
	/// slot 0 of suitRenderer receives sub-costume colours.
	/// </summary>
	public SkinnedMeshRenderer bodyRenderer;
	public SkinnedMeshRenderer bodyRendererBox;
	public SkinnedMeshRenderer suitRenderer;
	
	public poserModelHeadController myHeadController = null;
	public PoserModelHandController myLeftHandController = null;
	public PoserModelHandController myRightHandController = null;
	public PoserModelForeArmController myLeftForeArmController = null;
	public PoserModelForeArmController myRightForeArmController = null;
	
	/// <summary>
	/// Hand pose preset indices, written by SetHandPresetLeft and SetHandPresetRight and stored as
	/// leftHandIndex and rightHandIndex in save data.
	/// </summary>
	public int curLeftHandPose = 0;
	public int curRightHandPose = 0;
	
	/// <summary>
	/// Chooses the Awake branch: false builds the joint lists and highlights, true strips renderers
	/// and colliders and records the hand props.
	/// </summary>
	public bool bPresetModel = false;
		
	public int EquipHairType = 0;
	public int EquipAcceType = 0;
	
	public bool isInitPhysicalCollider = false;
	
	/// <summary>
	/// For a non-costume model this is a private copy made by SetMaterial, destroyed and replaced
	/// on the next call. For a costume model SetMaterialSkin points it at the renderer's skin slot.
	/// </summary>
	Material myBodyMaterial = null;
	Material mySrc4CH_SSSMaterial = null;
	
	public int EquipedDressID = 0;
	
	public int materialIndex_Hair = 0;
	public int materialIndex_Glasses = 0;
	 
	/// <summary>
	/// When this is already true on wake-up, Awake skips the hand prop capture and keeps the
	/// posePreset values the object already holds, instead of reading props that were already
	/// cleared.
	/// </summary>
	public bool bFinishedParseHand = false;
	
	public poserModelEyeController leftEye = null;
	public poserModelEyeController rightEye = null;
	
	int leftEye_MaterialIndex = 0;
	int leftEye_PositionIndex = 0;
	
	int RightEye_MaterialIndex = 0;
	int RightEye_PositionIndex = 0;
	
	public bool _breakingPatchMode = false;
	
	public int EquipHairAcceType = 0;
	public int EquipHairAcceMaterial = 0;
	
	public int myShoeMaterialIndex = 0;		
	public int myShoeIndex = 0;
	public GameObject myShoeObject = null;
	
	public SkirtGenerator mySkirtGenerator = null;
	public GameObject mySkirtObject = null;
	public Obi.ObiCloth mySkirtCloth = null;
	public Obi.ObiClothDragger mySkirtDragger = null;
	public Obi.ObiClothPicker mySkirtPicker = null;
	public Obi.ObiSolver myObiSolver = null;

	/// <summary>
	/// Awake sets this when a SkirtGenerator is present. It switches SetMaterial and
	/// ChangeVisibleMode between per-slot and single-material handling, and SetMaterialCostume does
	/// nothing when it is false.
	/// </summary>
	public bool isCostumeModel = false;
	public bool skirtPhysicsPaused = false;
	/// <summary>
	/// Index of the skin slot in bodyRenderer.materials. The value -1 means the body has no skin
	/// slot, and skin material then goes only to the head.
	/// </summary>
	public int MaterialArry_Skin = 0;
	
	public bool isCompleteModel = false;
	
	public bool is3StepEquips = false;
	
	/// <summary>
	/// The three-step toggles index [0] and [1] directly, so any array used with them needs at
	/// least two entries.
	/// </summary>
	public GameObject[] ExtendEquips;
	public GameObject[] ExtendEquips2;
	
	public PoserObiController[] obiColliders;
	
	public GameObject ExtendJoint = null;
	public bool isExtendJointState = false;
	 
	public bool isAvaliable_HasVisor = false;
	
	public Renderer[] SubEquipRenderer;
	
	public int costumMaterialType = 0;
	public int costumeMaterialVersion = 0;
	
	public bool bEdited_LeftHand = false;
	public bool bEdited_RightHand = false;
	
	/// <summary>
	/// RootHip is added first in Awake, so index 0 is always the hip. SetSelectJoint relies on this
	/// to highlight the skirt.
	/// </summary>
	public List<GameObject> myJointsList = new List<GameObject>();
	/// <summary>
	/// Thirty slots are expected: 0–14 are treated as side 0 and 15–29 as side 1, so the
	/// depth-first order of FindAllChild must produce them in that order.
	/// </summary>
	public List<GameObject> myFingerList = new List<GameObject>();
	public List<GameObject> mySubJointList = new List<GameObject>();
	/// <summary>
	/// Parallel to myJointsList: entry i is the child of joint i whose name is the joint's name
	/// without "Rot_", and myChildJointBackupList holds that child's euler angles at wake-up.
	/// </summary>
	public List<GameObject> myChildJointList = new List<GameObject>();
	public List<Vector3> myChildJointBackupList = new List<Vector3>();
	public List<Vector4> myJointAccumValue = new List<Vector4>();
	public List<Vector4> mySubJointAccumValue = new List<Vector4>();
	
	/// <summary>
	/// -1 means nothing is selected. GetSelectedJoint and GetSelectedJointName index the list
	/// directly, so they need a valid value first.
	/// </summary>
	public int curSelectedJoint = -1;
	public int curSelectedSubJoint = -1;
	
	public List<MelroNex.PhysicalBoneCollider> myPhysicalBoneCollider = new List<MelroNex.PhysicalBoneCollider>();
	
	public int materialIndex = -1;
	
	/// <summary>
	/// Captured in Awake from RootHip's local position; CalculateAnim writes it back so animated
	/// hip translation is discarded.
	/// </summary>
	Vector3 realHipPosition = Vector3.zero;
	
	public int costumeMaterialIndex = -1;
	public int costumeMaterialIndex_Sub = -1;
	
	public bool isAvaliable_HairProp = true;
	/// <summary>
	/// Also gates SetMaterial and narrows ChangeVisibleMode to the box toggle, not just the eye
	/// calls.
	/// </summary>
	public bool isAvaliable_EyeControl = true;
	
	public bool isFirstInit = true;
	
	public void SetTestAnimatorChange()
	{
	}
	
	/// <summary>
	/// Puts ExtendJoint at zero local rotation when toggled on and at 72 degrees about local X when
	/// off; it does nothing if no ExtendJoint is assigned.
	/// </summary>
	public void SetExtendJoint( bool _bToggle )
	{
		if ( ExtendJoint == null )
		{
			return;
		}
		
		if ( _bToggle )
		{
			ExtendJoint.transform.localEulerAngles = Vector3.zero;
		}
		else
		{
			ExtendJoint.transform.localEulerAngles = new Vector3( 72.0f , 0, 0 );
		}
	}
	/// <summary>
	/// True when either extend-equip array has entries.
	/// </summary>
	public bool isExtendEquips()
	{
		if ( ExtendEquips.Length == 0 && ExtendEquips2.Length == 0 )
		{
			return false;
		}
		
		return true;
	}
	
	public bool is3StepExtendEquips()
	{
		return is3StepEquips;
	}
	
	/// <summary>
	/// Reports only the active state of the first ExtendEquips entry, which is taken to stand for
	/// the whole set.
	/// </summary>
	public bool isExtendEquipsOn()
	{
		if ( ExtendEquips.Length == 0 )
		{
			return false;
		}
		
		return ExtendEquips[0].activeSelf;
		
	}
	
	/// <summary>
	/// Steps the chosen set down one stage and wraps, so repeated calls cycle 2 → 1 → 0 → 2. Type 0
	/// drives ExtendEquips; any other type drives ExtendEquips2. The new stage is applied and
	/// returned.
	/// </summary>
	public int toggle3StepExtendEquips( int _type )
	{
		if ( _type == 0 )
		{
			curStepEquips--;
			
			if ( curStepEquips < 0 )
			{
				curStepEquips = 2;
			}
			
			toggle3StepExtendEquips( _type , curStepEquips );
			
			return curStepEquips;
		}
		
		curStepEquips2--;
		if ( curStepEquips2 < 0 )
		{
			curStepEquips2 = 2;
		}
		
		toggle3StepExtendEquips( _type , curStepEquips2 );
		
		return curStepEquips2;
	}
	
	/// <summary>
	/// Both counters start at 2, the stage where both objects are active.
	/// </summary>
	public int curStepEquips = 2;
	public int curStepEquips2 = 2;

	/// <summary>
	/// Stage 0 hides both objects, stage 1 shows only entry [1], and any other value shows both.
	/// The counter is stored before applying, so a direct call also keeps the cycling method in
	/// step.
	/// </summary>
	public void toggle3StepExtendEquips( int _type , int _step )
	{
		if ( _type == 0 )
		{
			curStepEquips = _step;
			
			if ( _step == 0 )
			{
				ExtendEquips[0].SetActive(false);
				ExtendEquips[1].SetActive(false);
			}
			else if ( _step == 1 )
			{
				ExtendEquips[0].SetActive(false);
				ExtendEquips[1].SetActive(true);
			}
			else
			{
				ExtendEquips[0].SetActive(true);
				ExtendEquips[1].SetActive(true);
			}
		}
		else
		{
			curStepEquips2 = _step;
			
			if ( _step == 0 )
			{
				ExtendEquips2[0].SetActive(false);
				ExtendEquips2[1].SetActive(false);
			}
			else if ( _step == 1 )
			{
				ExtendEquips2[0].SetActive(false);
				ExtendEquips2[1].SetActive(true);
			}
			else
			{
				ExtendEquips2[0].SetActive(true);
				ExtendEquips2[1].SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Sets every entry of ExtendEquips to one state; ExtendEquips2 is left as it is.
	/// </summary>
	public void toggleExtendEquips( bool _bOn )
	{
		for ( int i = 0 ; i < ExtendEquips.Length ; i++ )
		{
			ExtendEquips[i].SetActive(_bOn);
		}
	}
	
	/// <summary>
	/// The local flag is set even when no solver exists, so skirtPhysicsPaused reflects the
	/// request, not the solver.
	/// </summary>
	public void PauseSkirtPhysics()
	{
		
		if ( myObiSolver != null )
		{
			myObiSolver.poserPausePhysics = true;
		}
		
		skirtPhysicsPaused = true;
	}
	
	public void ResumeSkirtPhysics()
	{
		if ( myObiSolver != null )
		{
			myObiSolver.poserPausePhysics = false;
		}
		
		skirtPhysicsPaused = false;
	}
	
	/// <summary>
	/// Builds a fresh skirt through the generator and re-reads its cloth, dragger and picker
	/// components. It then reapplies the stored skirtPhysicsOn state and costume colours, because
	/// the new object starts from its own defaults.
	/// </summary>
	public void ReloadSkirt()
	{
		if ( mySkirtGenerator != null )
		{
			mySkirtObject = mySkirtGenerator.GenerateSkirt();
			mySkirtGenerator.SetLoadedSkirt(mySkirtObject);
			
			mySkirtCloth = mySkirtObject.GetComponent<Obi.ObiCloth>();
			mySkirtDragger = mySkirtObject.GetComponent<Obi.ObiClothDragger>();
			mySkirtPicker = mySkirtObject.GetComponent<Obi.ObiClothPicker>();
			
			ToggleSkirtPhysics( skirtPhysicsOn );
			SetMaterialCostume_Skirt();
		}
	}
	
	/// <summary>
	/// Returns early without a cloth, so skirtPhysicsOn is left unchanged when there is no skirt.
	/// When physics turns on, drag mode follows the global skirtDragModeOn setting on
	/// poserMainManager; turning physics off always disables dragging.
	/// </summary>
	public void ToggleSkirtPhysics( bool _bOn )
	{
		if ( mySkirtCloth == null )
		{
			return;
		}
		
		skirtPhysicsOn = _bOn;
		mySkirtCloth.enabled = _bOn;
		
		if ( !_bOn )
		{
			ToggleSkirtDragMode( _bOn );
		}
		else
		{
			if ( poserMainManager.instance.skirtDragModeOn )
			{
				ToggleSkirtDragMode( true );
			}else{
				ToggleSkirtDragMode( false );
			}
		}
	}
	
	/// <summary>
	/// Needs both dragger and picker. While physics is off, both are forced off whatever _bOn asks
	/// for, so dragging can never run on a disabled cloth.
	/// </summary>
	public void ToggleSkirtDragMode( bool _bOn )
	{
		if ( mySkirtDragger == null )
		{
			return;
		}
		
		if ( mySkirtPicker == null )
		{
			return;
		}
		
		if ( !skirtPhysicsOn )
		{
			mySkirtDragger.enabled = false;
			mySkirtPicker.enabled = false;
			
			return;
		}
		
		mySkirtDragger.enabled = _bOn;
		mySkirtPicker.enabled = _bOn;
	}
	
	/// <summary>
	/// A skirt touch counts only for a costume model with physics on and an enabled picker. If any
	/// check fails the result is false without asking the picker.
	/// </summary>
	public bool isTouchDownSkirt()
	{
		if ( isCostumeModel == false )
		{
			return false;
		}
		
		if ( skirtPhysicsOn == false )
		{
			return false;
		}
		
		if ( mySkirtPicker == null )
		{
			return false;
		}
		
		if ( mySkirtPicker.enabled == false )
		{
			return false;
		}
		
		return mySkirtPicker.isTouchTarget();
	}
	
	/// <summary>
	/// Defaults to true, so the first ReloadSkirt enables the cloth.
	/// </summary>
	public bool skirtPhysicsOn = true;
	
	/// <summary>
	/// Non-preset models build their joint data here. Preset models instead lose their visuals and
	/// colliders and have their hand props recorded, then cleared.
	/// </summary>
	void Awake()
	{
		if ( bPresetModel == false )
		{
			// The hip goes in first so it occupies index 0 before the traversal appends the rest.
			myJointsList.Add ( RootHip );
			
			// Order matters: FindAllChild fills myJointsList, which FindRealJoint and
			// MatchHighlightAndJoint then read by index.
			FindAllChild( RootHip );
			FindRealJoint();
			
			MatchHighlightAndJoint();
	
			realHipPosition = RootHip.transform.localPosition;			
			
			// HandSide 0 for left and 1 for right matches the _handSide and _side convention used
			// throughout this class.
			if ( myLeftHandController != null )
			{
				myLeftHandController.HandSide = 0;
			}
			
			if ( myRightHandController != null )
			{
				myRightHandController.HandSide = 1;
			}
			
			//start skirt
			myObiSolver = GetComponent<Obi.ObiSolver>();
			mySkirtGenerator = GetComponent<SkirtGenerator>();
			
			if ( mySkirtGenerator != null )
			{
				isCostumeModel = true;
				
				// Keeps a separate copy of the costume slot's material at wake-up;
				// SetMaterialCostume later edits the live slot.
				mySrc4CH_SSSMaterial = new Material ( bodyRenderer.materials[ MaterialArry_Costume ] );
			}
			//end
			
		}
		else
		{
			// Preset models are display-only here, so their body renderers, physical colliders and
			// highlight meshes are removed first.
			DestroyHighlightAndCollider();
			
			if ( bFinishedParseHand == false )
			{
				if ( myLeftHandController != null )
				{
					// Props with index 0 or less are treated as no prop, so only a real prop has
					// its scale, position and rotation recorded into the posePreset fields.
					posePreset_LeftHandPropIndex = myLeftHandController.curPropIndex;
					if ( posePreset_LeftHandPropIndex > 0 )
					{
						posePreset_LeftHandScale = myLeftHandController.getPropScale();
						posePreset_LeftHandPosition = myLeftHandController.getPropPos();
						posePreset_LeftHandRot = myLeftHandController.getPropRot();
					}
					
					// Clears the prop after recording it; the recorded values are what
					// FillPresetData and CopyModelInfo(poserModelController) read for a preset
					// source.
					myLeftHandController.setChangeHandProp( 0,0,0,gameObject);
				}
			
				if ( myRightHandController != null )
				{
					posePreset_RightHandPropIndex = myRightHandController.curPropIndex;
					
					if ( posePreset_RightHandPropIndex > 0 )
					{
						posePreset_RightHandScale = myRightHandController.getPropScale();
						posePreset_RightHandPosition = myRightHandController.getPropPos();
						posePreset_RightHandRot = myRightHandController.getPropRot();
					}
					
					myRightHandController.setChangeHandProp( 0,0,0,gameObject);
				}			
				
				bFinishedParseHand = true;
			}
		}	
	}
	
	public int ParentGroup = -1;
	
	private bool TogglePhysicsHair = true;
	
	public bool GetHairPhysicsToggle()
	{
		return TogglePhysicsHair;
	}
	
	/// <summary>
	/// If neither body renderer exists, it only hides RootHip and skips the collider and highlight
	/// sweeps. Otherwise it destroys the renderer objects, then removes colliders and highlight
	/// meshes under the hip.
	/// </summary>
	public void DestroyHighlightAndCollider()
	{
		if ( bodyRenderer == null && bodyRendererBox == null )
		{
			RootHip.SetActive(false);
			return;
		}
		
		if ( bodyRenderer != null )
		{
			GameObject.DestroyObject( bodyRenderer.gameObject );
			bodyRenderer = null;
		}
	
		if ( bodyRendererBox != null )
		{
			GameObject.DestroyObject( bodyRendererBox.gameObject );
		}			
		
		FindAllColliderAndDelete( RootHip );
		FindAllChildHighlight( RootHip );
	}

	public GameObject GetForeArm( int _handSide)
	{
		if ( _handSide == 0 )
		{
			return myLeftForeArmController.gameObject;
		}
		
		return myRightForeArmController.gameObject;
	}
	
	/// <summary>
	/// Depth-first sweep. A child carrying a PhysicalBoneCollider is destroyed whole and not
	/// searched further. Unity's destroy is deferred to the end of the frame, so childCount stays
	/// stable while the loop runs.
	/// </summary>
	public void FindAllColliderAndDelete( GameObject _parent )
	{
		for ( int i = 0 ; i < _parent.transform.childCount ; i++ )
		{

			if ( _parent.transform.GetChild( i ).GetComponent<MelroNex.PhysicalBoneCollider>() != null )
			{
				GameObject.DestroyObject( _parent.transform.GetChild( i ).gameObject);
			}
			else
			{
				FindAllColliderAndDelete( _parent.transform.GetChild( i ).gameObject );
			}
		}
	}
	
	/// <summary>
	/// Same sweep as the collider one, but it matches children whose name contains "highlight_".
	/// </summary>
	public void FindAllChildHighlight( GameObject _parent )
	{
		for ( int i = 0 ; i < _parent.transform.childCount ; i++ )
		{
			if ( _parent.transform.GetChild( i ).name.Contains( "highlight_" ) )
			{
				GameObject.DestroyObject( _parent.transform.GetChild( i ).gameObject);
			}
			else
			{
				FindAllChildHighlight( _parent.transform.GetChild( i ).gameObject );
			}
		}		
	}

	/// <summary>
	/// Stores the identifiers only; no material, prop or joint changes follow from it.
	/// </summary>
	public void SetID( int _id , int _uniqueID , int _dressID )
	{
		uniqueID = _uniqueID;
		
		modelID = _id;
	
		EquipedDressID = _dressID;
	}
	
	/// <summary>
	/// Returns the first sub joint whose name contains the given text, or -1 when none does.
	/// Passing a main joint's name finds a sub joint whose name includes it.
	/// </summary>
	public int GetSubJointIndex( string _jointName )
	{
		for ( int i = 0 ; i < mySubJointList.Count ; i++ )
		{
			if ( mySubJointList[i].name.Contains( _jointName ) )
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// A "Rot_" bone whose name contains one of these six twist names goes to the sub joint list
	/// instead of the main list.
	/// </summary>
	public bool CheckName_SubJoint( string _originalString )
	{
		if ( _originalString.Contains("RightArmTwist") )
		{
			return true;
		}
		if ( _originalString.Contains("RightHandTwist") )
		{
			return true;
		}
		if ( _originalString.Contains("RightUpLegTwist") )
		{
			return true;
		}
		if ( _originalString.Contains("LeftArmTwist") )
		{
			return true;
		}
		if ( _originalString.Contains("LeftHandTwist") )
		{
			return true;
		}
		if ( _originalString.Contains("LeftUpLegTwist") )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Default slots are 1 and 2; SetMaterialCostume writes the costume into the first and the
	/// second costume layer or inner layer into the second.
	/// </summary>
	public int MaterialArry_Costume = 1;
	public int MaterialArry_Costume2 = 2;
	
	/// <summary>
	/// Copies colour, light wrap and rim values from _src into the body's skin slot. _Color2 to
	/// _Color4 are copied only for 4-channel sources, and _isGray sets _MainTexGray to 1 or 0. With
	/// no skin slot (-1), _src goes straight to the head and nothing else changes.
	/// </summary>
	public void SetMaterialSkin( Material _src , bool _isSrc4Channel, bool _isGray )
	{
		if ( MaterialArry_Skin == -1 )
		{
			myHeadController.SetHeadMaterial_4Ch( _src );
			
			return;
		}
		
		bodyRenderer.materials[ MaterialArry_Skin].SetColor( "_Color" , _src.GetColor("_Color") );
		if ( _isSrc4Channel )
		{
			bodyRenderer.materials[ MaterialArry_Skin].SetColor( "_Color2" , _src.GetColor("_Color2") );
			bodyRenderer.materials[ MaterialArry_Skin].SetColor( "_Color3" , _src.GetColor("_Color3") );
			bodyRenderer.materials[ MaterialArry_Skin].SetColor( "_Color4" , _src.GetColor("_Color4") );
		}
		
		bodyRenderer.materials[ MaterialArry_Skin].SetColor( "_LightWrap" , _src.GetColor("_LightWrap") );
		bodyRenderer.materials[ MaterialArry_Skin].SetFloat( "_RimPower"  , _src.GetFloat("_RimPower") );
		bodyRenderer.materials[ MaterialArry_Skin].SetColor( "_RimColor" , _src.GetColor("_RimColor") );
		
		if ( _isGray )
		{
			bodyRenderer.materials[ MaterialArry_Skin].SetFloat( "_MainTexGray" , 1.0f );
		}
		else
		{
			bodyRenderer.materials[ MaterialArry_Skin].SetFloat( "_MainTexGray" , 0.0f );
		}
		
		// The head receives the body slot after it has been updated, so head and body end with the
		// same values.
		myHeadController.SetHeadMaterial_4Ch( bodyRenderer.materials[ MaterialArry_Skin ] );
		
		myBodyMaterial = bodyRenderer.materials[ MaterialArry_Skin ];
	}
	
	/// <summary>
	/// A negative index is only recorded and changes no material. For non-costume models,
	/// non-negative indices are ignored entirely.
	/// </summary>
	public void SetMaterialCostume( int _index )
	{
		if ( _index < 0 )
		{
			costumeMaterialIndex = _index;
			return;
		}
		
		if ( !isCostumeModel )
		{
			return;
		}
		
		// Version 0 takes colours from one pack at _index into the costume slot, then syncs the
		// skirt so it matches the new costume colours.
		if ( costumeMaterialVersion == 0 )
		{
			Material _src = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialSchoolGirl , _index );
			
			costumeMaterialIndex = _index;
			
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color" , _src.GetColor("_Color") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color2" , _src.GetColor("_Color2") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color3" , _src.GetColor("_Color3") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color4" , _src.GetColor("_Color4") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_LightWrap" , _src.GetColor("_LightWrap") );
			bodyRenderer.materials[ MaterialArry_Costume].SetFloat( "_RimPower"  , _src.GetFloat("_RimPower") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_RimColor" , _src.GetColor("_RimColor") );
		
            SetMaterialCostume_Skirt();
		}
		else if ( costumeMaterialVersion == 3 )
		{
			// Version 3 reads three packs at the same _index: the armor pack feeds the first
			// costume slot, the inner pack the second, and the weapon pack every sub-equipment
			// renderer. Textures are swapped as well as colours.
			Material _srcArmor = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialArmorArmor , _index );
			Material _srcSkin = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialArmorInner , _index );
			Material _srcSubEquip = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialArmorWeapon , _index );
		
			costumeMaterialIndex = _index;
			
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color" , _srcArmor.GetColor("_Color") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color2" , _srcArmor.GetColor("_Color2") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color3" , _srcArmor.GetColor("_Color3") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color4" , _srcArmor.GetColor("_Color4") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_LightWrap" , _srcArmor.GetColor("_LightWrap") );
			bodyRenderer.materials[ MaterialArry_Costume].SetFloat( "_RimPower"  , _srcArmor.GetFloat("_RimPower") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_RimColor" , _srcArmor.GetColor("_RimColor") );
		
			bodyRenderer.materials[ MaterialArry_Costume ].SetTexture( "_MainTex" , _srcArmor.GetTexture("_MainTex") );
			bodyRenderer.materials[ MaterialArry_Costume ].SetTexture( "_BumpMap" , _srcArmor.GetTexture("_BumpMap") );	
		
			
			bodyRenderer.materials[ MaterialArry_Costume2].SetColor( "_Color" , _srcSkin.GetColor("_Color") );
			bodyRenderer.materials[ MaterialArry_Costume2].SetColor( "_Color2" , _srcSkin.GetColor("_Color2") );
			bodyRenderer.materials[ MaterialArry_Costume2].SetColor( "_Color3" , _srcSkin.GetColor("_Color3") );
			bodyRenderer.materials[ MaterialArry_Costume2].SetColor( "_Color4" , _srcSkin.GetColor("_Color4") );
			bodyRenderer.materials[ MaterialArry_Costume2].SetColor( "_LightWrap" , _srcSkin.GetColor("_LightWrap") );
			bodyRenderer.materials[ MaterialArry_Costume2].SetFloat( "_RimPower"  , _srcSkin.GetFloat("_RimPower") );
			bodyRenderer.materials[ MaterialArry_Costume2].SetColor( "_RimColor" , _srcSkin.GetColor("_RimColor") );
		
			bodyRenderer.materials[ MaterialArry_Costume2 ].SetTexture( "_MainTex" , _srcSkin.GetTexture("_MainTex") );
			bodyRenderer.materials[ MaterialArry_Costume2 ].SetTexture( "_BumpMap" , _srcSkin.GetTexture("_BumpMap") );		
			
			// Uses each renderer's own material, so every sub-equipment renderer gets the same
			// values independently.
			for ( int i = 0 ; i < SubEquipRenderer.Length ; i++ )
			{
				SubEquipRenderer[i].material.SetColor( "_Color" , _srcSubEquip.GetColor("_Color") );
				SubEquipRenderer[i].material.SetColor( "_Color2" , _srcSubEquip.GetColor("_Color2") );
				SubEquipRenderer[i].material.SetColor( "_Color3" , _srcSubEquip.GetColor("_Color3") );
				SubEquipRenderer[i].material.SetColor( "_Color4" , _srcSubEquip.GetColor("_Color4") );
				SubEquipRenderer[i].material.SetColor( "_LightWrap" , _srcSubEquip.GetColor("_LightWrap") );
				SubEquipRenderer[i].material.SetFloat( "_RimPower"  , _srcSubEquip.GetFloat("_RimPower") );
				SubEquipRenderer[i].material.SetColor( "_RimColor" , _srcSubEquip.GetColor("_RimColor") );
		
				SubEquipRenderer[i].material.SetTexture( "_MainTex" , _srcSubEquip.GetTexture("_MainTex") );
				SubEquipRenderer[i].material.SetTexture( "_BumpMap" , _srcSubEquip.GetTexture("_BumpMap") );					
			}
			
		}
		else if ( costumeMaterialVersion > 0 )
		{
			// Any other positive version chooses a pack by costumMaterialType. Only type 5 also
			// loads a second pack, for the second costume slot.
			Material _src = null;
			Material _src2 = null;
			
			switch (costumMaterialType)
			{
			case 0:
				_src = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialSchoolBoy , _index );
				break;
			case 1:
				_src = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialMaleSuperHeroSurvival , _index );
				break;
			case 2:
				_src = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialFemaleSuperHeroCasual , _index );
				break;
			case 3:
				_src = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialFemaleTinyA , _index );
				break;
			case 4:
				_src = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialFemaleTinyB , _index );
				break;
			case 5:
				_src = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialMaleTiny , _index );
				_src2 = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialMaleTiny_Pants , _index ); 
				break;
			}
			
			// The index is recorded before the slots are written. A negative version matches none
			// of these branches and leaves both index and materials unchanged.
			costumeMaterialIndex = _index;
			
			bodyRenderer.materials[ MaterialArry_Costume] = _src;
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color" , _src.GetColor("_Color") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color2" , _src.GetColor("_Color2") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color3" , _src.GetColor("_Color3") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_Color4" , _src.GetColor("_Color4") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_LightWrap" , _src.GetColor("_LightWrap") );
			bodyRenderer.materials[ MaterialArry_Costume].SetFloat( "_RimPower"  , _src.GetFloat("_RimPower") );
			bodyRenderer.materials[ MaterialArry_Costume].SetColor( "_RimColor" , _src.GetColor("_RimColor") );
			
			// Applied only for type 5 when its second pack was found, so other types never touch
			// the second costume slot here.
			if ( costumMaterialType == 5 && _src2 != null )
			{
				bodyRenderer.materials[ MaterialArry_Costume2 ].SetColor( "_Color" , 		_src2.GetColor("_Color") );
				bodyRenderer.materials[ MaterialArry_Costume2 ].SetColor( "_Color2" , 		_src2.GetColor("_Color2") );
				bodyRenderer.materials[ MaterialArry_Costume2 ].SetColor( "_Color3" , 		_src2.GetColor("_Color3") );
				bodyRenderer.materials[ MaterialArry_Costume2 ].SetColor( "_Color4" , 		_src2.GetColor("_Color4") );
				bodyRenderer.materials[ MaterialArry_Costume2 ].SetColor( "_LightWrap" , 	_src2.GetColor("_LightWrap") );
				bodyRenderer.materials[ MaterialArry_Costume2 ].SetFloat( "_RimPower"  , 	_src2.GetFloat("_RimPower") );
				bodyRenderer.materials[ MaterialArry_Costume2 ].SetColor( "_RimColor" , 	_src2.GetColor("_RimColor") );
			}
			
			// The suit layer is recoloured only when a sub-costume texture is assigned. Types 3
			// and 4 share one skirt pack, and type 5 has no case, so its _subSRC stays null and
			// the suit is skipped.
			if ( mySubCostumeTexture != null )
			{
				Material _subSRC = null;
				
				switch (costumMaterialType)
				{
				case 0:
					_subSRC = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialSchoolBoySuit , _index );
					break;
				case 1:
					_subSRC = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialMaleSuperHeroSurvivalJacket , _index );
					break;
				case 2:
					_subSRC = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialFemaleSuperHeroCasualJacket , _index );
					break;
				case 3:
				case 4:
					_subSRC = poserMainManager.instance.GetPackagedMaterial( MaterialPackIndex.eMaterialFemaleTiny_Skirt , _index );
					break;
				}
				
				if ( suitRenderer != null && _subSRC != null )
				{
					suitRenderer.materials[0].SetColor( "_Color" , _subSRC.GetColor("_Color") );
					suitRenderer.materials[0].SetColor( "_Color2" , _subSRC.GetColor("_Color2") );
					suitRenderer.materials[0].SetColor( "_Color3" , _subSRC.GetColor("_Color3") );
					suitRenderer.materials[0].SetColor( "_Color4" , _subSRC.GetColor("_Color4") );
					suitRenderer.materials[0].SetColor( "_LightWrap" , _subSRC.GetColor("_LightWrap") );
					suitRenderer.materials[0].SetFloat( "_RimPower"  , _subSRC.GetFloat("_RimPower") );
					suitRenderer.materials[0].SetColor( "_RimColor" , _subSRC.GetColor("_RimColor") );										
				}
			}
			
            SetMaterialCostume_Skirt();
		}			
	}
	
	/// <summary>
	/// Holds the skirt's own _Color2 so SelectHighlightSkirt can restore it after showing the
	/// highlight colour.
	/// </summary>
	Color _backupSkirtColor = Color.white;
	/// <summary>
	/// Channels are given in 0–255 and divided by 255, e.g. 21/255 ≈ 0.082 for red.
	/// </summary>
	Color _colorHighlight = new Color( 21/255.0f , 255/255.0f , 236/255.0f );
	
	/// <summary>
	/// Switches only the skirt's _Color2 between the highlight colour and the stored colour; other
	/// skirt channels are left alone.
	/// </summary>
	public void SelectHighlightSkirt( bool _isOn)
	{
		if ( mySkirtObject == null )
		{
			return;
		}
		
		if ( _isOn )
		{
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color2" , _colorHighlight );
		}
		else
		{
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color2" , _backupSkirtColor );
		}
	}
	
	/// <summary>
	/// Copies costume colours onto the skirt material. Versions 1 and 2 read suitRenderer slot 0;
	/// every other version reads the body's costume slot.
	/// </summary>
	public void SetMaterialCostume_Skirt()
	{
		if ( mySkirtObject == null )
		{
			return;
		}
		
		if ( costumeMaterialVersion == 0 )
		{
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_Color") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color2" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_Color2") );
			
			// The backup is taken right after _Color2 is written, so highlight-off restores the
			// costume colour rather than an older one.
			_backupSkirtColor = mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.GetColor( "_Color2" );
			
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color3" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_Color3") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color4" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_Color4") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_LightWrap" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_LightWrap") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetFloat( "_RimPower"  , bodyRenderer.materials[ MaterialArry_Costume].GetFloat("_RimPower") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_RimColor" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_RimColor") );
		}
		else if ( costumeMaterialVersion == 1 || costumeMaterialVersion == 2 )
		{
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color" , suitRenderer.materials[ 0 ].GetColor("_Color") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color2" , suitRenderer.materials[ 0 ].GetColor("_Color2") );
			
			_backupSkirtColor = mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.GetColor( "_Color2" );
			
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color3" , suitRenderer.materials[ 0 ].GetColor("_Color3") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color4" , suitRenderer.materials[ 0 ].GetColor("_Color4") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_LightWrap" , suitRenderer.materials[ 0 ].GetColor("_LightWrap") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetFloat( "_RimPower"  , suitRenderer.materials[ 0 ].GetFloat("_RimPower") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_RimColor" , suitRenderer.materials[ 0 ].GetColor("_RimColor") );
		}
		else
		{
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_Color") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color2" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_Color2") );
			
			_backupSkirtColor = mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.GetColor( "_Color2" );
			
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color3" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_Color3") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_Color4" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_Color4") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_LightWrap" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_LightWrap") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetFloat( "_RimPower"  , bodyRenderer.materials[ MaterialArry_Costume].GetFloat("_RimPower") );
			mySkirtObject.GetComponent<SkinnedMeshRenderer>().material.SetColor( "_RimColor" , bodyRenderer.materials[ MaterialArry_Costume].GetColor("_RimColor") );
		}		
	}
	
	/// <summary>
	/// Matches finger-tip bones; FindAllChild drops these so the finger list holds only posable
	/// joints.
	/// </summary>
	public bool CheckName_Finger4( string _string )
	{
		if ( _string.Contains("Index4") )
		{
			return true;
		}	
		if ( _string.Contains("Middle4") )
		{
			return true;
		}
		if ( _string.Contains("Pinky4") )
		{
			return true;
		}
		if ( _string.Contains("Ring4") )
		{
			return true;
		}
		if ( _string.Contains("Thumb4") )
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Any "Rot_" name containing a finger base name goes to the finger list, unless it is also a
	/// tip.
	/// </summary>
	public bool CheckName_Finger( string _originalString )
	{
		
		if ( _originalString.Contains("HandIndex") )
		{
			return true;
		}	
		if ( _originalString.Contains("HandMiddle") )
		{
			return true;
		}
		if ( _originalString.Contains("HandPinky") )
		{
			return true;
		}
		if ( _originalString.Contains("HandRing") )
		{
			return true;
		}
		if ( _originalString.Contains("HandThumb") )
		{
			return true;
		}
	
		return false;
	}
	
	/// <summary>
	/// Depth-first, pre-order walk that appends to the three lists in the order children appear.
	/// Only names containing "Rot_" are kept. Finger names win over twist names, and anything else
	/// goes to the main list.
	/// </summary>
	public void FindAllChild( GameObject _parent )
	{
		if ( _parent.transform.childCount <= 0 )
		{
			return;
		}
		
		for ( int i = 0 ; i < _parent.transform.childCount ; i++ )
		{
			if ( _parent.transform.GetChild( i ).name.Contains( "Rot_") )
			{
				if ( CheckName_Finger( _parent.transform.GetChild( i ).name ) )
				{
					if ( CheckName_Finger4( _parent.transform.GetChild( i ).name ) == false )
					{
						myFingerList.Add ( _parent.transform.GetChild( i ).gameObject );	
					}
				}
				else if ( CheckName_SubJoint ( _parent.transform.GetChild( i ).name ) )
				{
					mySubJointList.Add ( _parent.transform.GetChild( i ).gameObject );
				}
				else
				{	
					myJointsList.Add ( _parent.transform.GetChild( i ).gameObject );
				}
			}
			// Recursion runs for every child, including the ones just classified, so nested joints
			// are found too.
			FindAllChild( _parent.transform.GetChild( i ).gameObject );
		}
	}	

	/// <summary>
	/// For each main joint, looks for a direct child named like the joint minus its "Rot_" prefix.
	/// Each match is recorded along with its euler angles at that moment, for use by CalculateAnim.
	/// </summary>
	public void FindRealJoint()
	{
		for ( int i = 0 ; i < myJointsList.Count ; i++)
		{
			// Substring(4) drops the four characters of "Rot_"; for example "Rot_LeftArm" becomes
			// "LeftArm".
			string _name = myJointsList[i].name.Substring( 4 );			//Rot_ kick;
			
			for ( int j = 0 ; j < myJointsList[i].transform.childCount ; j++ )
			{
				if ( myJointsList[i].transform.GetChild( j ).name == _name )
				{
					myChildJointList.Add ( myJointsList[i].transform.GetChild( j ).gameObject );
					myChildJointBackupList.Add( myJointsList[i].transform.GetChild( j ).gameObject.transform.localEulerAngles );
				}
			}
		}
	}	
	
	
	/// <summary>
	/// Enabling the Animator on this object is the only effect.
	/// </summary>
	public void SetStartAnim()
	{
		GetComponent<Animator>().enabled =true;
	}
	
	/// <summary>
	/// Folds each animated child's rotation into its "Rot_" parent, then resets the child to rest.
	/// This moves an animated frame onto the posable joints that save, mirror and selection act on.
	/// </summary>
	public void CalculateAnim()
	{
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			myJointsList[i].transform.localRotation *= myChildJointList[i].transform.localRotation;
			
			// parent' = parent × child × rest⁻¹. With the child then set back to rest, parent' ×
			// rest = parent × child, so the combined rotation seen on screen is unchanged.
			myJointsList[i].transform.localRotation *= Quaternion.Inverse( Quaternion.Euler( myChildJointBackupList[i] ) );
			// Puts the child back to its rest rotation so melronex animated frame starts from the
			// same base; the index i is shared with myJointsList, so both lists must stay the same
			// length and order.
			myChildJointList[i].transform.localRotation = Quaternion.Euler( myChildJointBackupList[i] );
		}
		
		RootHip.transform.localPosition = realHipPosition;
	}
	
	/// <summary>
	/// Links each highlight mesh to a main joint by name. The joint index goes into myPartsIndex,
	/// and the highlight is reparented under that joint so it follows the joint's motion.
	/// </summary>
	public void MatchHighlightAndJoint()
	{		
		HighlightArrys = GetComponentsInChildren<PoserHighlightController>();
		for ( int i = 0 ; i < HighlightArrys.Length ; i++ )
		{
			// Substring(10) drops the ten characters of "highlight_"; for example
			// "highlight_LeftArm" becomes "LeftArm", which is compared with joint names minus
			// "Rot_".
			string _name = HighlightArrys[i].gameObject.name.Substring(10);			//highlight_ kick;
			
			for ( int j = 0 ; j < myJointsList.Count ; j++ )
			{
				string _jointName = myJointsList[j].name.Substring( 4 );	
				
				if ( _jointName == _name )
				{
					// Only the first joint with a matching name is used; a highlight with no match
					// keeps its existing myPartsIndex and parent.
					HighlightArrys[i].myPartsIndex = j;
					HighlightArrys[i].transform.parent = myJointsList[j].transform;
					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the model, head, hands and both feet to unit scale, rebuilds the highlight and Obi
	/// colliders, and then restores every saved scale. The rebuild therefore runs with every
	/// user-edited scale set to neutral.
	/// </summary>
	public void RefreshHighlightMesh()
	{
		Vector3 _originalScale = gameObject.transform.localScale;
		Vector3 _originalScale_Head = myHeadController.gameObject.transform.localScale;
		Vector3 _originalScale_LeftHand = myLeftHandController.gameObject.transform.localScale;
		Vector3 _originalScale_RightHand = myRightHandController.gameObject.transform.localScale;
		
		gameObject.transform.localScale = Vector3.one;
		myHeadController.gameObject.transform.localScale = Vector3.one;
		myLeftHandController.gameObject.transform.localScale = Vector3.one;
		myRightHandController.gameObject.transform.localScale = Vector3.one;
		
		
		// The foot scales must be read before SetFootScale overwrites them, or the restore at the
		// end would write back 1.
		float footScale_Left = GetFootScale( 0);
		float footScale_Right = GetFootScale( 1);
		
		SetFootScale( 0 , 1.0f );
		SetFootScale( 1 , 1.0f );
		
		for ( int i = 0 ; i < HighlightArrys.Length ; i++ )
		{
			HighlightArrys[i].RefreshColliderMesh();
		}
		
		for ( int i = 0 ; i < obiColliders.Length ; i++ )
		{
			obiColliders[i].RefreshCollider();
		}
		
		// Restores the saved scales in the same set that was cleared, so the call leaves the
		// visible pose unchanged.
		gameObject.transform.localScale = _originalScale;
		myHeadController.gameObject.transform.localScale = _originalScale_Head;
		myLeftHandController.gameObject.transform.localScale = _originalScale_LeftHand;
		myRightHandController.gameObject.transform.localScale = _originalScale_RightHand;
		
		SetFootScale( 0 , footScale_Left );
		SetFootScale( 1 , footScale_Right );
			
	}
	
	/// <summary>
	/// Shows or hides every highlight mesh and the skirt highlight. The shoe is deselected whatever
	/// the toggle is.
	/// </summary>
	public void SelectAll( bool _bToggle )
	{
		for ( int i = 0 ; i < HighlightArrys.Length ; i++ )
		{
			HighlightArrys[i].ShowHighlightMesh( _bToggle );
		}
		
		//start shoe
		if ( myShoeObject != null )
		{
			myShoeObject.GetComponent<ShoeController>().DeselectShoe();
		}
		//end
		//start skirt
		SelectHighlightSkirt( _bToggle );
		//end
	
	}
	
	/// <summary>
	/// Redraws highlights for the current curSelectedJoint without changing the selection or the
	/// skirt.
	/// </summary>
	public void ShowJointHighlight()
	{
		for ( int i = 0 ; i < HighlightArrys.Length ; i++ )
		{
			if ( HighlightArrys[i].myPartsIndex == curSelectedJoint )
			{
				HighlightArrys[i].ShowHighlightMesh( true );
			}
			else
			{
				HighlightArrys[i].ShowHighlightMesh( false );
			}
		}
		
		
	}
	
	public GameObject GetSelectedJoint()
	{
		return myJointsList[ curSelectedJoint ];
	}
	
	/// <summary>
	/// Finds a toe by exact name in the main joint list and returns null when it is absent. Side 1
	/// looks for the right toe and any other side the left.
	/// </summary>
	public GameObject GetToeJoint( int _side )
	{
		string _Name = "Rot_LeftToeBase";
		
		if ( _side == 1 )
		{
			_Name = "Rot_RightToeBase";
		}
		
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			if ( myJointsList[i].name == _Name )
			{
				return myJointsList[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Swaps hand poses and props between the hands and mirrors each prop's rotation. Both sides'
	/// values are read before anything is written, because the preset and prop calls overwrite what
	/// they replace.
	/// </summary>
	public void SetMirrorHands()
	{
		int _src0_HandIndex = curLeftHandPose;
		int _src1_HandIndex = curRightHandPose;
		
		int leftHandProp = myLeftHandController.curPropIndex;				//오른손과 바과줘야할 prop
		int leftHandCategory = myLeftHandController.curCategory;
		Vector3 leftHandValue_Pos = myLeftHandController.getPropPos();
		Vector3 leftHandValue_Scale = myLeftHandController.getPropScale();
		Vector3 leftHandValue_Rot = myLeftHandController.getPropRot();
		Quaternion leftHandValue_Rot_Quaternion = myLeftHandController.getPropRot_Quaternion();
		
		int rightHandProp = myRightHandController.curPropIndex;
		int rightHandCategory = myRightHandController.curCategory;
		Vector3 rightHandValue_Pos = myRightHandController.getPropPos();
		Vector3 rightHandValue_Scale = myRightHandController.getPropScale();
		Vector3 rightHandValue_Rot = myRightHandController.getPropRot();
		Quaternion rightHandValue_Rot_Quaternion = myRightHandController.getPropRot_Quaternion();
		
		// The right pose index goes to the left hand and the left to the right.
		SetHandPresetLeft( _src1_HandIndex );
		SetHandPresetRight( _src0_HandIndex );
		
		myLeftHandController.setChangeHandProp( uniqueID , rightHandCategory , rightHandProp , gameObject );
		// (-x, y, z, -w) is the same rotation as (x, -y, -z, w), a reflection across the local YZ
		// plane. For example, (0.1, 0.2, 0.3, 0.927) becomes (-0.1, 0.2, 0.3, -0.927).
		myLeftHandController.setTransform( rightHandValue_Pos , rightHandValue_Scale, new Quaternion( rightHandValue_Rot_Quaternion.x *-1, rightHandValue_Rot_Quaternion.y , rightHandValue_Rot_Quaternion.z , rightHandValue_Rot_Quaternion.w*-1) );
		
		myRightHandController.setChangeHandProp( uniqueID , leftHandCategory , leftHandProp , gameObject );		
		myRightHandController.setTransform( leftHandValue_Pos , leftHandValue_Scale, new Quaternion( leftHandValue_Rot_Quaternion.x *-1, leftHandValue_Rot_Quaternion.y , leftHandValue_Rot_Quaternion.z , leftHandValue_Rot_Quaternion.w*-1) );
	}
	
	//start shoe
	public void SetSelectShoe( bool _isOn , int _side )
	{
		// With no shoe object the selection request is ignored.
		if ( myShoeObject == null )
		{
			return;
		}
		
		myShoeObject.GetComponent<ShoeController>().SetSelectShoe( _isOn, _side );
	}
	
	public void SetChangeShoeMaterial( int _material )
	{
		if ( myShoeObject == null )
		{
			return;	
		}	
		
		myShoeObject.GetComponent<ShoeController>().SetMaterial( _material );
		
		// The index is stored only after a shoe accepted it, so a missing shoe leaves
		// myShoeMaterialIndex unchanged.
		myShoeMaterialIndex = _material;
	}
	
	
	public void SetChangeShoe( int _newIndex )
	{
		
		// Returns early when asked for the shoe already worn, so the current object and its
		// material survive.
		if ( _newIndex == myShoeIndex )
		{
			return;
		}
		
		if ( myShoeObject != null )
		{
			GameObject.DestroyObject( myShoeObject );
		}
		
		myShoeObject = null;
		
		// Zero or a negative index means no shoe: the old one is already destroyed and the index
		// is reset to 0.
		if ( _newIndex <= 0 )
		{
			myShoeIndex = 0;
			return;
		}
		
		string _path = string.Empty;
	
		// The family comes from the base model index and the number is padded to two digits; for
		// example base model 1 with index 3 loads "props/shoe/Shoes_Female_Standard03".
		switch ( poserMainManager.instance.GetBaseModelIndex( modelID ) )
		{
		case 0:
			_path = string.Format("props/shoe/Shoes_Male_Standard{0:00}" , _newIndex );
			break;
		case 1:
			_path = string.Format("props/shoe/Shoes_Female_Standard{0:00}" , _newIndex );
			break;
		case 2:
			_path = string.Format("props/shoe/Shoes_Male_Shorty{0:00}" , _newIndex );
			break;
		case 3:
			_path = string.Format("props/shoe/Shoes_Female_Shorty{0:00}" , _newIndex );
			break;
		case 4:
			_path = string.Format("props/shoe/Shoes_Tiny{0:00}" , _newIndex );
			break;
		case 5:
			_path = string.Format("props/shoe/Shoes_Male_Superhero{0:00}" , _newIndex );
			break;
		case 6:
			_path = string.Format("props/shoe/Shoes_Female_Superhero{0:00}" , _newIndex );
			break;
		case 7:
			_path = string.Format("props/shoe/Shoes_Male_Bigman{0:00}" , _newIndex );
			break;
		}
		
		myShoeObject = GameObject.Instantiate( Resources.Load( _path ) ) as GameObject;
		
		// The shoe is parented to the model root with identity local transform before InitParent,
		// so it starts aligned with the body.
		myShoeObject.transform.parent = gameObject.transform;
		
		myShoeObject.transform.localPosition = Vector3.zero;
		myShoeObject.transform.localRotation = Quaternion.identity;
		myShoeObject.transform.localScale = Vector3.one;
		
		myShoeObject.GetComponent<ShoeController>().InitParent( this );
		myShoeIndex = _newIndex;		
		
		// The stored material index is reapplied to the new shoe, so a shoe change keeps its
		// colour.
		myShoeObject.GetComponent<ShoeController>().SetMaterial( myShoeMaterialIndex );
	}
	//end
	
	public void SetMirrorPose()
	{
		// Hands are mirrored first, before the joint loop below changes anything.
		SetMirrorHands();
		
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			// Each Right joint swaps rotation and scale with its Left partner, found by replacing
			// "Right" with "Left" in the name. Left joints are skipped in their own turn so each
			// pair is swapped only once.
			if ( myJointsList[i].name.Contains( "Right" ) )
			{
				
				Quaternion tempR = myJointsList[i].transform.localRotation;
				
				string _Name = myJointsList[i].name;
				_Name = _Name.Replace( "Right" , "Left" );
				
				GameObject targetJoint = GetJointAtName( _Name );
				Quaternion tempL = targetJoint.transform.localRotation;
				
				Vector3 tempLScale = targetJoint.transform.localScale;
				Vector3 tempRScale = myJointsList[i].transform.localScale;
			
				// Each side receives the other's rotation reflected as in SetMirrorHands.
				myJointsList[i].transform.localRotation = new Quaternion( tempL.x * -1, tempL.y , tempL.z ,tempL.w * -1 ); 
				targetJoint.transform.localRotation = new Quaternion( tempR.x*-1 , tempR.y , tempR.z, tempR.w *-1 );
				// Scales are swapped as they are, with no reflection.
				myJointsList[i].transform.localScale = tempLScale;
				targetJoint.transform.localScale = tempRScale;
				
				GameObject mySubJointR = null;
				GameObject mySubJointL = null;
				
				// Sub joints are found by substring of the main joint names. They are swapped only
				// when both sides have one, keeping x and z and negating y; for example (10, 20,
				// 0) on the right becomes (10, -20, 0) on the left.
				int FindSubRIndex = GetSubJointIndex(myJointsList[i].name );

				if ( FindSubRIndex >= 0 )
				{
					mySubJointR = mySubJointList[ FindSubRIndex ];
				}
				
				int FindSubLIndex = GetSubJointIndex( _Name );

				if ( FindSubLIndex >= 0 )
				{
					mySubJointL = mySubJointList[ FindSubLIndex ];
				}
				
				if ( mySubJointL !=null && mySubJointR != null )
				{
					Vector3 _subL = mySubJointL.transform.localEulerAngles;
					Vector3 _subR = mySubJointR.transform.localEulerAngles;
					
					mySubJointL.transform.localEulerAngles = new Vector3( _subR.x , _subR.y *-1 , _subR.z  );
					mySubJointR.transform.localEulerAngles = new Vector3( _subL.x , _subL.y * -1 , _subL.z );
				}
				
			}
			else if ( myJointsList[i].name.Contains( "Left" ) )
			{
				// Already handled with its Right partner; swapping here would undo the exchange.
				continue;
			}
			else
			{				
				// Centre joints, whose names contain neither side, are reflected in place.
				myJointsList[i].transform.localRotation = new Quaternion( myJointsList[i].transform.localRotation.x * -1, myJointsList[i].transform.localRotation.y , myJointsList[i].transform.localRotation.z ,myJointsList[i].transform.localRotation.w * -1 ); 
			}
		}	
	}
	
	/// <summary>
	/// Returns null when no sub joint matched the current main joint.
	/// </summary>
	public GameObject GetSelectedSubJoint()
	{
		if ( curSelectedSubJoint < 0 )
		{
			return null;
		}
		
		return  mySubJointList[ curSelectedSubJoint ];
	}
	
	public GameObject GetSelectedMirrorSubJoint()
	{
		// Uses the mirror of the selected main joint's name; GetSubJointIndex matches by
		// substring, so a centre joint's empty name, which every name contains, gets none.
		string _mirrorName = GetMirrorJointName();
		
		if ( _mirrorName == string.Empty )
		{
			return null;
		}
		
		int _mirrorJointIndex = GetSubJointIndex( _mirrorName );
		
		if ( _mirrorJointIndex < 0 )
		{
			return null;
		}
		
		return mySubJointList[ _mirrorJointIndex ];
	}
	
	/// <summary>
	/// Replaces only the first side word it finds, checking Left first; for example "Rot_LeftArm"
	/// becomes "Rot_RightArm". Centre joints return an empty string.
	/// </summary>
	public string GetMirrorJointName()
	{

		string curName = GetSelectedJoint().name;
		string mirrorName = string.Empty;
		
		if ( curName.Contains ( "Left" ) )
		{
			mirrorName = curName.Replace( "Left" , "Right" );
		}
		else if ( curName.Contains ( "Right" ) )
		{
			mirrorName = curName.Replace( "Right" , "Left" );
		}
		else
		{
			return string.Empty;
		}
		
		return mirrorName;
	}
	
	public GameObject GetSelectedMirrorJoint()
	{	
		string mirrorName = GetMirrorJointName();
		
		if ( mirrorName == string.Empty )
		{
			return null;
		}
		
		return GetJointAtName( mirrorName );
	}
	
	/// <summary>
	/// Exact name match in the main list only; returns null if absent.
	/// </summary>
	public GameObject GetJointAtName( string _name )
	{
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			if ( myJointsList[i].name == _name )
			{
				return myJointsList[i];
			}
		}
		
		return null;
	}

	/// <summary>
	/// Exact match among sub joints first. The two toe names then fall back to the main list
	/// through GetToeJoint; any other unknown name gives null.
	/// </summary>
	public GameObject GetSubJointAtName( string _name )
	{
		for ( int i = 0 ; i < mySubJointList.Count ; i++ )
		{
			if ( mySubJointList[i].name == _name )
			{
				return mySubJointList[i];
			}
		}

		if ( _name == "Rot_LeftToeBase" )
		{
			return GetToeJoint( 0 );
		}
		if ( _name == "Rot_RightToeBase" )
		{
			return GetToeJoint( 1 );
		}	

		return null;
	}
	
	/// <summary>
	/// Returns a fixed value per twist name, and 0 when nothing is selected or the name is not
	/// listed. Right names are tested before Left names.
	/// </summary>
	public float GetSubJointForceValue()
	{
		if ( curSelectedSubJoint < 0 )
		{
			return 0.0f;
		}
		
		string curName = GetSelectedSubJoint().name;
		
		if ( curName.Contains( "RightArmTwist" ) )
		{
			return 0.0f;
		}
		if ( curName.Contains( "RightHandTwist" ) )
		{
			return 0.6666f;
		}
		if ( curName.Contains( "RightUpLegTwist" ) )
		{
			return 0.66f;
		}
		if ( curName.Contains( "LeftArmTwist" ) )
		{
			return 0.0f;
		}
		if ( curName.Contains( "LeftHandTwist" ) )
		{
			return 0.6666f;
		}
		if ( curName.Contains( "LeftUpLegTwist" ) )
		{
			return 0.66f;
		}
		
		return 0.0f;
	}
	
	public string GetSelectedJointName()
	{
		return myJointsList[ curSelectedJoint ].name;
	}
	
	public string GetJointName( int _jointIndex )
	{
		return myJointsList[ _jointIndex ].name;
	}
	
	/// <summary>
	/// curSelectedSubJoint becomes -1 when no sub joint's name contains this joint's name.
	/// </summary>
	public void SetSelectSubJoint( int _jointIndex )
	{
		string _jointName = myJointsList[ _jointIndex ].name;
		
		curSelectedSubJoint = GetSubJointIndex( _jointName );	
	}
	
	/// <summary>
	/// Sets both selections, then shows only the highlight meshes bound to this joint.
	/// </summary>
	public void SetSelectJoint( int _jointIndex )
	{
		curSelectedJoint = _jointIndex;
		
		SetSelectSubJoint( curSelectedJoint );
		
		for ( int i = 0 ; i < HighlightArrys.Length ; i++ )
		{
			if ( HighlightArrys[i].myPartsIndex == _jointIndex )
			{
				HighlightArrys[i].ShowHighlightMesh( true );
			}
			else
			{
				HighlightArrys[i].ShowHighlightMesh( false );
			}
		}
		
		// Index 0 is RootHip, so selecting the hip also highlights the skirt.
		if ( _jointIndex == 0 )
		{
			SelectHighlightSkirt(true);
		}
		else
		{
			SelectHighlightSkirt(false);
		}
	}
	
	void Start () 
	{
		SetTestAnimatorChange();
	}
	
	/// <summary>
	/// Does nothing when eye control is unavailable, not even storing the index. Index 0 or below
	/// loads the skin in gray mode. Costume models then reapply their textures per slot, while
	/// others get a fresh material copy.
	/// </summary>
	public void SetMaterial( int _materialIndex)
	{	
		
		if ( !isAvaliable_EyeControl )
		{
			return;
		}
		
		materialIndex = _materialIndex;
		
		//start costume
		if ( isCostumeModel )
		{
			if ( costumeMaterialVersion == 0 )
			{
				if ( materialIndex <= 0 )
				{
					SetMaterialSkin( poserMainManager.instance.GetModelMaterial(materialIndex) , false , true );
				}
				else
				{
					SetMaterialSkin( poserMainManager.instance.GetModelMaterial(materialIndex) , false , false );
				}
			
				// Version 0 puts the body textures into both the costume slot and, if present, the
				// skin slot.
				bodyRenderer.materials[ MaterialArry_Costume].SetTexture( "_MainTex" , myBodyTexture );
       	 		bodyRenderer.materials[ MaterialArry_Costume ].SetTexture( "_BumpMap"  , myBodyTextureNormalMap);	
       	 		bodyRenderer.materials[ MaterialArry_Costume ].SetTexture( "_ColorSplat" , mySplatmapTexture );	
			
				if ( MaterialArry_Skin != -1)
				{
					bodyRenderer.materials[ MaterialArry_Skin].SetTexture( "_MainTex" , myBodyTexture );
       	 			bodyRenderer.materials[ MaterialArry_Skin ].SetTexture( "_BumpMap"  , myBodyTextureNormalMap);	
       	 			bodyRenderer.materials[ MaterialArry_Skin ].SetTexture( "_ColorSplat" , mySplatmapTexture );	
				}
			}
			else if ( costumeMaterialVersion == 1 )
			{
				if ( materialIndex <= 0 )
				{
					SetMaterialSkin( poserMainManager.instance.GetModelMaterial(materialIndex) , false , true );
				}
				else
				{
					SetMaterialSkin( poserMainManager.instance.GetModelMaterial(materialIndex) , false , false );
				}
				
				bodyRenderer.materials[ MaterialArry_Costume].SetTexture( "_MainTex" , myCostumeTexture );
       	 		bodyRenderer.materials[ MaterialArry_Costume ].SetTexture( "_BumpMap"  , myCostumeNormalMap);	
       	 		bodyRenderer.materials[ MaterialArry_Costume ].SetTexture( "_ColorSplat" , myCostumeSplatmapTexture );	
				
				
				if ( MaterialArry_Skin != -1 )
				{
					bodyRenderer.materials[ MaterialArry_Skin].SetTexture( "_MainTex" , myBodyTexture );
       	 			bodyRenderer.materials[ MaterialArry_Skin ].SetTexture( "_BumpMap"  , myBodyTextureNormalMap);	
       	 			bodyRenderer.materials[ MaterialArry_Skin ].SetTexture( "_ColorSplat" , mySplatmapTexture );
				}
			}
			else if ( costumeMaterialVersion == 3 )
			{
				// Version 3 only updates skin colour; its textures come from SetMaterialCostume.
				if ( materialIndex <= 0 )
				{
					SetMaterialSkin( poserMainManager.instance.GetModelMaterial(materialIndex) , false , true );
				}
				else
				{
					SetMaterialSkin( poserMainManager.instance.GetModelMaterial(materialIndex) , false , false );
				}
			}
			else 
			{
				if ( materialIndex <= 0 )
				{
					SetMaterialSkin( poserMainManager.instance.GetModelMaterial(materialIndex) , false , true );
				}
				else
				{
					SetMaterialSkin( poserMainManager.instance.GetModelMaterial(materialIndex) , false , false );
				}
				
				bodyRenderer.materials[ MaterialArry_Costume].SetTexture( "_MainTex" , myCostumeTexture );
       	 		bodyRenderer.materials[ MaterialArry_Costume ].SetTexture( "_BumpMap"  , myCostumeNormalMap);	
       	 		bodyRenderer.materials[ MaterialArry_Costume ].SetTexture( "_ColorSplat" , myCostumeSplatmapTexture );		
				
				// Type 5 gives its second costume slot the same textures as the first.
				if ( costumMaterialType == 5 )
				{
					bodyRenderer.materials[ MaterialArry_Costume2].SetTexture( "_MainTex" , myCostumeTexture );
       	 		bodyRenderer.materials[ MaterialArry_Costume2 ].SetTexture( "_BumpMap"  , myCostumeNormalMap);	
       	 		bodyRenderer.materials[ MaterialArry_Costume2 ].SetTexture( "_ColorSplat" , myCostumeSplatmapTexture );	
				}
				
				if ( MaterialArry_Skin != -1)
				{
					bodyRenderer.materials[ MaterialArry_Skin].SetTexture( "_MainTex" , myBodyTexture );
       	 			bodyRenderer.materials[ MaterialArry_Skin ].SetTexture( "_BumpMap"  , myBodyTextureNormalMap);	
       	 			bodyRenderer.materials[ MaterialArry_Skin ].SetTexture( "_ColorSplat" , mySplatmapTexture );	
				}
			}
			
		}
		else
		{
			// The previous copy is destroyed immediately, so repeated calls do not pile up
			// materials.
			if ( myBodyMaterial != null )
			{
				GameObject.DestroyImmediate( myBodyMaterial );
			}
			
			// A new copy keeps texture changes on this model from reaching the shared material
			// held by poserMainManager.
			myBodyMaterial = new Material( poserMainManager.instance.GetModelMaterial(materialIndex) );
		
       		myBodyMaterial.SetTexture( "_MainTex" , myBodyTexture );
       	 	myBodyMaterial.SetTexture( "_BumpMap"  , myBodyTextureNormalMap);	
			
			// Assigned after the textures are set, and the head shares the same instance.
			bodyRenderer.material = myBodyMaterial;
		
			if ( myHeadController != null )
       	 	{
       	 		myHeadController.SetHeadMaterial( myBodyMaterial );
       	 	}
		}
	}
	
	/// <summary>
	/// Mode 0 shows the normal texture with the box hidden, mode 1 the wire texture with the box
	/// hidden, and mode 2 the normal texture with the box shown. Other values change nothing.
	/// </summary>
	public void ChangeVisibleMode(int _modeIndex)
	{
		// Without eye control only the box visibility changes; textures are left alone.
		if ( !isAvaliable_EyeControl )
		{		
			switch ( _modeIndex )
			{
			case 0:
				if ( bodyRendererBox != null )
				{
					bodyRendererBox.gameObject.SetActive(false);	
				}
				break;
			case 1:
				if ( bodyRendererBox != null )
				{
					bodyRendererBox.gameObject.SetActive(false);	
				}
				break;
			case 2:
				if ( bodyRendererBox != null )
				{
					bodyRendererBox.gameObject.SetActive(true);	
				}
				break;	
			}
			return;
		}
		
		// Non-costume models use myBodyMaterial, so SetMaterial must have run first.
		if ( isCostumeModel == false )
		{
			switch ( _modeIndex )
			{
			case 0:
       	 		myBodyMaterial.SetTexture( "_MainTex" , myBodyTexture );	
				if ( bodyRendererBox != null )
				{
					bodyRendererBox.gameObject.SetActive(false);	
				}
				break;
			case 1:
       	 		myBodyMaterial.SetTexture( "_MainTex" , myBodyTextureWire);	
				if ( bodyRendererBox != null )
				{
					bodyRendererBox.gameObject.SetActive(false);	
				}
				break;
			case 2:
       	 		myBodyMaterial.SetTexture( "_MainTex" , myBodyTexture );	
				if ( bodyRendererBox != null )
				{
					bodyRendererBox.gameObject.SetActive(true);	
				}
				break;	
			}
			
			bodyRenderer.material = myBodyMaterial;
		}
		else
		{
			switch ( _modeIndex )
			{
			case 0:
				if ( MaterialArry_Skin != -1 )
				{
       	 			bodyRenderer.materials[MaterialArry_Skin].SetTexture( "_MainTex" , myBodyTexture );	
				}
				
				if ( bodyRendererBox != null )
				{
					bodyRendererBox.gameObject.SetActive(false);	
				}
				break;
			case 1:
				if ( MaterialArry_Skin != -1 )
				{
       	 			bodyRenderer.materials[MaterialArry_Skin].SetTexture( "_MainTex" , myBodyTextureWire);	
				}
				
				if ( bodyRendererBox != null )
				{
					bodyRendererBox.gameObject.SetActive(false);	
				}
				break;
			case 2:
				if ( MaterialArry_Skin != -1 )
				{
       	 			bodyRenderer.materials[MaterialArry_Skin].SetTexture( "_MainTex" , myBodyTexture );	
				}
				
				if ( bodyRendererBox != null )
				{
					bodyRendererBox.gameObject.SetActive(true);	
				}
				break;	
			}			
		}	
	}
	
	/// <summary>
	/// Hand prop data recorded for preset models in Awake. FillPresetData writes it out, and
	/// CopyModelInfo uses it when the source is a preset.
	/// </summary>
	public Vector3 posePreset_LeftHandPosition = new Vector3( 0 , 0 , 0);
	public Vector3 posePreset_LeftHandScale = new Vector3( 1 , 1, 1 );
	public Vector3 posePreset_LeftHandRot = new Vector3( 0 , 0 , 0 );
	
	public Vector3 posePreset_RightHandPosition = new Vector3( 0 , 0 , 0);
	public Vector3 posePreset_RightHandScale = new Vector3( 1 , 1, 1 );
	public Vector3 posePreset_RightHandRot = new Vector3( 0 , 0 , 0 );
	
	public int posePreset_LeftHandPropCategory = -1;
	public int posePreset_LeftHandPropIndex = -1;
	
	public int posePreset_RightHandPropCategory = -1;
	public int posePreset_RightHandPropIndex = -1;
	
	/// <summary>
	/// Builds save data for a preset model. Joints and sub joints come from the live transforms,
	/// props from the recorded posePreset fields, and hair, face accessory, hand, head and foot
	/// scales are written as neutral values.
	/// </summary>
	public void FillPresetData( out poserModelSaveData pOutData )
	{
		pOutData = new poserModelSaveData();
	
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			// Stored in list order, so loading depends on the target having the same joint order.
			pOutData.myJointList.Add( myJointsList[i].transform.localEulerAngles );
		}
	
		for ( int i = 0 ; i < mySubJointList.Count ; i++ )
		{
			pOutData.mySubJoints.Add( mySubJointList[i].transform.localEulerAngles );
		}
	
		pOutData.materialIndex = materialIndex;
		pOutData.leftHandIndex = curLeftHandPose;
		pOutData.rightHandIndex = curRightHandPose;
		pOutData._uniqueID = uniqueID;		
		pOutData._modelType = modelID;		
		pOutData._version = 106;
		pOutData.hairType = 0;
		pOutData.faceAcceType = 0;
		pOutData.myPosition = transform.position;
		pOutData.myRotation = transform.eulerAngles;
	
		pOutData.EquipLeftHandPropIndex = posePreset_LeftHandPropIndex;
		pOutData.EquipRightHandPropIndex = posePreset_RightHandPropIndex;
	
		pOutData.EquipLeftHandPropCategory = posePreset_LeftHandPropCategory;
		pOutData.EquipRightHandPropCategory = posePreset_RightHandPropCategory;
	
		pOutData.LeftHandProp_LocalPos = posePreset_LeftHandPosition;
		pOutData.LeftHandProp_LocalRot = posePreset_LeftHandRot;
		pOutData.LeftHandProp_LocalScale = posePreset_LeftHandScale;
	
		pOutData.RightHandProp_LocalPos = posePreset_RightHandPosition;
		pOutData.RightHandProp_LocalRot = posePreset_RightHandRot;
		pOutData.RightHandProp_LocalScale = posePreset_RightHandScale;
	
		pOutData.scaleLeftHand = Vector3.one;
		pOutData.scaleRightHand = Vector3.one;
		pOutData.scaleHead = Vector3.one;
		
		pOutData.scaleLeftFoot = 1.0f;
		pOutData.scaleRightFoot = 1.0f;
		pOutData.shoeIndex = myShoeIndex;
		pOutData.shoeMaterial = myShoeMaterialIndex;
		
		pOutData.materialIndex_Hair = 0;
		
		pOutData.EquipBody = EquipedDressID;
	}
	
	/// <summary>
	/// Builds full save data from the live model. Hand props, scales, head items, shoe, foot scales
	/// and finger edits are all read from their controllers or transforms.
	/// </summary>
	public void FillModelData( out poserModelSaveData pOutData )
	{
		pOutData = new poserModelSaveData();
	
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			pOutData.myJointList.Add( myJointsList[i].transform.localEulerAngles );
		}
	
		for ( int i = 0 ; i < mySubJointList.Count ; i++ )
		{
			pOutData.mySubJoints.Add( mySubJointList[i].transform.localEulerAngles );
		}
	
		pOutData.materialIndex = materialIndex;
		
		pOutData.leftHandIndex = curLeftHandPose;
		pOutData.rightHandIndex = curRightHandPose;
	
		pOutData._uniqueID = uniqueID;		
		pOutData._modelType = modelID;		
		pOutData._version = 106;
	
		pOutData.hairType = EquipHairType;
		pOutData.faceAcceType = EquipAcceType;
		pOutData.hairAcceType = EquipHairAcceType;
		pOutData.hairAcceMaterial = EquipHairAcceMaterial;
		pOutData.myPosition = transform.position;
		pOutData.myRotation = transform.eulerAngles;
	
		pOutData.EquipLeftHandPropIndex = myLeftHandController.curPropIndex;
		pOutData.EquipRightHandPropIndex = myRightHandController.curPropIndex;
	
		pOutData.EquipLeftHandPropCategory = myLeftHandController.curCategory;
		pOutData.LeftHandProp_Material = myLeftHandController.curPropMaterialIndex;
		pOutData.LeftHandProp_LocalPos = myLeftHandController.getPropPos();
		pOutData.LeftHandProp_LocalRot = myLeftHandController.getPropRot();
		pOutData.LeftHandProp_LocalScale = myLeftHandController.getPropScale();
	
		pOutData.EquipRightHandPropCategory = myRightHandController.curCategory;
		pOutData.RightHandProp_Material = myRightHandController.curPropMaterialIndex;
		pOutData.RightHandProp_LocalPos = myRightHandController.getPropPos();
		pOutData.RightHandProp_LocalRot = myRightHandController.getPropRot();
		pOutData.RightHandProp_LocalScale = myRightHandController.getPropScale();

		pOutData.scaleLeftHand = myLeftHandController.gameObject.transform.localScale;
		pOutData.scaleRightHand = myRightHandController.gameObject.transform.localScale;
		pOutData.scaleHead = myHeadController.gameObject.transform.localScale;
		
		pOutData.materialIndex_Hair = materialIndex_Hair;
		pOutData.Glasses_Material = materialIndex_Glasses;
		
		pOutData.EquipBody = EquipedDressID;
		
		// Eye data is written only when eye control is available; otherwise those fields keep
		// whatever new poserModelSaveData sets.
		if ( isAvaliable_EyeControl )
		{
			pOutData.LeftEye_Direction = leftEye.GetDirection();
			pOutData.LeftEye_Material = leftEye.GetMaterialIndex();
		
			pOutData.RightEye_Direction = rightEye.GetDirection();
			pOutData.RightEye_Material = rightEye.GetMaterialIndex();
		}
		
		pOutData.hairAcceType = EquipHairAcceType;
		pOutData.hairAcceMaterial = EquipHairAcceMaterial;
		
		pOutData.shoeIndex = myShoeIndex;
		pOutData.shoeMaterial = myShoeMaterialIndex;
		
		pOutData.scaleLeftFoot = GetFootScale( 0 );
		pOutData.scaleRightFoot = GetFootScale( 1 );
		
		pOutData.isEditedLeftHand = bEdited_LeftHand;
		pOutData.isEditedRightHand = bEdited_RightHand;
		
		// Only edited hands store finger angles: 15 per side, taken from slots 0–14 for the left
		// and 15–29 for the right.
		if ( bEdited_LeftHand == true )
		{
			for ( int i = 0 ; i < 15 ; i++ )
			{
				pOutData.EditedLeftFingerList.Add( myFingerList[i].transform.localEulerAngles );
			}
		}
		
		if ( bEdited_RightHand == true )
		{
			for ( int i = 0 ; i < 15 ; i++ )
			{
				pOutData.EditedRightFingerList.Add( myFingerList[i + 15].transform.localEulerAngles );
			}
		}
	}
	
	/// <summary>
	/// Restores a model from save data. Joint angles go first, then hand presets, props, scales,
	/// head item materials and skin. Eyes, feet and shoe follow, then custom fingers override the
	/// presets, and collider meshes are rebuilt last.
	/// </summary>
	public void CopyModelInfo( poserModelSaveData srcModelData , bool _acceptPosition )
	{
		uniqueID = srcModelData._uniqueID;
		
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			// Indexes the saved lists with this model's counts, so the data needs at least as many
			// entries as this model has joints.
			myJointsList[i].transform.localEulerAngles = srcModelData.myJointList[i]; 	
		}
		
		for ( int i = 0 ; i < mySubJointList.Count ; i++ )
		{
			mySubJointList[i].transform.localEulerAngles = srcModelData.mySubJoints[i];
		}
		
		if ( _acceptPosition )
		{
			transform.position = srcModelData.myPosition;	
			transform.eulerAngles = srcModelData.myRotation;
		}
		
		// Hand presets are set before custom fingers below, so edited fingers win over the preset
		// pose.
		SetHandPresetLeft( srcModelData.leftHandIndex );
		SetHandPresetRight( srcModelData.rightHandIndex );
		
		SetHairProp( srcModelData.hairType );
		SetGlassesProp( srcModelData.faceAcceType );

		SetHairAcceProp ( srcModelData.hairAcceType );
	
		// The prop is attached before its transform is set.
		myLeftHandController.setChangeHandProp( uniqueID , srcModelData.EquipLeftHandPropCategory , srcModelData.EquipLeftHandPropIndex , gameObject );
		myRightHandController.setChangeHandProp( uniqueID , srcModelData.EquipRightHandPropCategory , srcModelData.EquipRightHandPropIndex , gameObject );
	
		myLeftHandController.setTransform( srcModelData.LeftHandProp_LocalPos , srcModelData.LeftHandProp_LocalScale , srcModelData.LeftHandProp_LocalRot );
		myRightHandController.setTransform( srcModelData.RightHandProp_LocalPos , srcModelData.RightHandProp_LocalScale , srcModelData.RightHandProp_LocalRot );
	
		myLeftHandController.gameObject.transform.localScale = srcModelData.scaleLeftHand;
		myRightHandController.gameObject.transform.localScale = srcModelData.scaleRightHand;
		myHeadController.gameObject.transform.localScale = srcModelData.scaleHead;
		
		myLeftHandController.setMaterial( srcModelData.LeftHandProp_Material );
		myRightHandController.setMaterial( srcModelData.RightHandProp_Material );
	
		ChangeMaterialHair( srcModelData.materialIndex_Hair );
		ChangeMaterialGlasses( srcModelData.Glasses_Material );
		ChangeMaterialHairAcce( srcModelData.hairAcceMaterial );
		
		// Runs after the head items so skin is applied last among the materials.
		SetMaterial( srcModelData.materialIndex );
		
		if ( isAvaliable_EyeControl )
		{
			leftEye.SetDirection( poserMainManager.instance.GetEyeTransform( modelID , 0 , srcModelData.LeftEye_Direction ) , srcModelData.LeftEye_Direction , myHeadController.rePositionSplitHeadPos );
			leftEye.SetMaterial( poserMainManager.instance.GetEyeMaterial( srcModelData.LeftEye_Material ) , srcModelData.LeftEye_Material );
	
			rightEye.SetDirection( poserMainManager.instance.GetEyeTransform( modelID , 1 , srcModelData.RightEye_Direction ) , srcModelData.RightEye_Direction , myHeadController.rePositionSplitHeadPos );
			rightEye.SetMaterial( poserMainManager.instance.GetEyeMaterial( srcModelData.RightEye_Material ) , srcModelData.RightEye_Material );
		}
		
		
		SetFootScale( 0 , srcModelData.scaleLeftFoot );
		SetFootScale( 1 , srcModelData.scaleRightFoot );
		
		// The shoe must exist before its material can be set; SetChangeShoeMaterial does nothing
		// without a shoe object.
		SetChangeShoe( srcModelData.shoeIndex );
		SetChangeShoeMaterial( srcModelData.shoeMaterial );
		
		
		if ( srcModelData.isEditedLeftHand == true )
		{
			// Saved finger lists hold 15 entries per side, hence _isTotalList false.
			SetCustomFinger( 0 , srcModelData.EditedLeftFingerList , false );
		}
		
		if ( srcModelData.isEditedRightHand == true )
		{
			SetCustomFinger( 1 , srcModelData.EditedRightFingerList , false );
		}
		
		// Scales changed above, so the highlight and cloth colliders are rebuilt to match.
		RefreshHighlightMesh();
	}
	

	/// <summary>
	/// Uses the main joint at list slot 3 for side 0 and slot 7 otherwise, returning the x
	/// component of its scale as the uniform value. Returns 1 when the list is empty.
	/// </summary>
	public float GetFootScale( int _side )
	{
		
		if ( myJointsList.Count <= 0 )
		{
			return 1.0f;
		}
		
		int _jointIndex = 3;
		
		if ( _side != 0 )
		{
			_jointIndex = 7;
		}
		
		return myJointsList[_jointIndex].transform.localScale.x;
	}

	/// <summary>
	/// Writes a uniform scale to the same slot GetFootScale reads; for example 1.2 becomes (1.2,
	/// 1.2, 1.2). Does nothing when the list is empty.
	/// </summary>
	public void SetFootScale( int _side , float _scale )
	{
		
		if ( myJointsList.Count <= 0 )
		{
			return ;
		}
		
		int _jointIndex = 3;
		
		if ( _side != 0 )
		{
			_jointIndex = 7;
		}
		
		myJointsList[_jointIndex].transform.localScale = new Vector3( _scale , _scale , _scale );
	}


	/// <summary>
	/// Applies a stored preset pose. Rotations come from the preset, only the height comes from its
	/// position, and hand presets are always set. Props are copied only when _isAttachedProps is
	/// true, and finger lists only when non-empty.
	/// </summary>
	public void CopyModelPreset( RenewalPoserPresetController srcData , bool _bAcceptHeadProp = false, bool _isAttachedProps = false )
	{
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			myJointsList[i].transform.localEulerAngles = srcData.myJointList[i]; 	
		}
		
		for ( int i = 0 ; i < mySubJointList.Count ; i++ )
		{
			mySubJointList[i].transform.localEulerAngles = srcData.mySubJoints[i];
		}
	
		// Keeps the current x and z so the model stays where it was placed and takes only y from
		// the preset.
		transform.position = new Vector3 ( transform.position.x , srcData.myPosition.y , transform.position.z );	
		transform.eulerAngles = srcData.myRotation;
		
		SetHandPresetLeft( srcData.leftHandIndex );
		SetHandPresetRight( srcData.rightHandIndex );
		
		if ( _bAcceptHeadProp )
		{
		}
		
		if ( _isAttachedProps )
		{
			myLeftHandController.setChangeHandProp( uniqueID , srcData.EquipLeftHandPropCategory , srcData.EquipLeftHandPropIndex , gameObject );
			myRightHandController.setChangeHandProp( uniqueID , srcData.EquipRightHandPropCategory , srcData.EquipRightHandPropIndex , gameObject );
	
			myLeftHandController.setTransform( srcData.LeftHandProp_LocalPos , srcData.LeftHandProp_LocalScale , srcData.LeftHandProp_LocalRot );
			myRightHandController.setTransform( srcData.RightHandProp_LocalPos , srcData.RightHandProp_LocalScale , srcData.RightHandProp_LocalRot );	
		}
		
		
		// Edit flags are cleared first; SetCustomFinger sets them again only for sides the preset
		// carries.
		bEdited_LeftHand = false;
		bEdited_RightHand = false;
		
		if ( srcData.myLeftFingerList.Count > 0 )
		{
			SetCustomFinger( 0 , srcData.myLeftFingerList , false);
		}
		
		if ( srcData.myRightFingerList.Count > 0 )
		{
			SetCustomFinger( 1 , srcData.myRightFingerList , false);
		}
		
		// The skirt is regenerated so its cloth starts from the new pose.
		ReloadSkirt();
		
		RefreshHighlightMesh();
	}	
	
	
	/// <summary>
	/// Copies 15 finger angles for one side from another model's full 30-slot list, reading and
	/// writing the same slots, and marks that side edited.
	/// </summary>
	public void SetCustomFinger( int _side , List<GameObject> _fingerObjectList )
	{
		int _listOffset = 0;
		
		if ( _side == 0 )
		{
			bEdited_LeftHand = true;
		}
		else
		{
			bEdited_RightHand = true;
			_listOffset = 15;
		}
		
		for ( int i = 0 ; i < 15 ; i++ )
		{
			myFingerList[ i + _listOffset].transform.localEulerAngles = _fingerObjectList[ i + _listOffset].transform.localEulerAngles;
		}
	}
	
	/// <summary>
	/// Writes 15 finger angles for one side and marks it edited. With _isTotalList true, the source
	/// is a 30-entry list and the right side reads entries 15–29. With false, the source holds only
	/// this side's 15 entries, so reading starts at 0.
	/// </summary>
	public void SetCustomFinger( int _side , List<Vector3> _fingerList, bool _isTotalList = true )
	{
		int _listOffset = 0;
		int _listOffset2 = 0;
		
		if ( _side == 0 )
		{
			bEdited_LeftHand = true;
		}
		else
		{
			_listOffset = 15;
			bEdited_RightHand = true;
			
			if ( _isTotalList )
			{
				_listOffset2 = 15;
			}
		}
		
		for ( int i = 0 ; i < 15 ; i++ )
		{
			myFingerList[ i + _listOffset].transform.localEulerAngles = _fingerList[ i + _listOffset2 ];
		}
	}
	
	/// <summary>
	/// Copies a pose from another live model. Rotations are always copied. Eye fields, materials,
	/// scale and feet are copied only from a non-preset source; head items and props are optional.
	/// The highlight colliders are rebuilt last.
	/// </summary>
	public void CopyModelInfo( poserModelController srcModel , bool _acceptPositionY = false, bool _bAcceptHeadProp = false, bool _isAttachedProps = false )
	{
		curLeftHandPose = srcModel.curLeftHandPose;
		curRightHandPose = srcModel.curRightHandPose;
		
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			// Copies quaternions index by index, so both models need the same joint order and at
			// least as many source entries.
			myJointsList[i].transform.localRotation = srcModel.myJointsList[i].transform.localRotation;
		}
		
		for ( int i = 0 ; i < mySubJointList.Count ; i++ )
		{
			mySubJointList[i].transform.localRotation = srcModel.mySubJointList[i].transform.localRotation;
		}
		
		// Preset sources had their visuals stripped in Awake, so only non-preset sources supply
		// materials, eye data and scales.
		if ( !srcModel.bPresetModel )
		{
			materialIndex_Hair = srcModel.materialIndex_Hair;
			
			myLeftHandController.curPropMaterialIndex = srcModel.myLeftHandController.curPropMaterialIndex;
			myRightHandController.curPropMaterialIndex = srcModel.myRightHandController.curPropMaterialIndex;
			
			// Only the eye fields are written, and only from a source with eyes; nothing here
			// reapplies eye direction or material.
			if ( srcModel.leftEye != null )
			{
				// Only the eye fields are written here; nothing reapplies the eye direction or
				// material.
				leftEye.myMaterial = srcModel.leftEye.GetMaterialIndex();
				leftEye.myEyePosition = srcModel.leftEye.GetDirection();
				rightEye.myMaterial = srcModel.rightEye.GetMaterialIndex();
				rightEye.myEyePosition = srcModel.rightEye.GetDirection();
			}
			
			transform.localScale = srcModel.transform.localScale;
			
			SetFootScale( 0 , srcModel.GetFootScale( 0 ) );
			SetFootScale( 1 , srcModel.GetFootScale( 1 ) );
			
		}
		
		if ( _acceptPositionY )
		{
			transform.position = new Vector3 ( transform.position.x , srcModel.transform.position.y , transform.position.z );	
		}
		
		// Presets come first so the custom finger copies below override them.
		SetHandPresetLeft( srcModel.curLeftHandPose );
		SetHandPresetRight( srcModel.curRightHandPose );
		
		if ( srcModel.bEdited_LeftHand )
		{
			SetCustomFinger( 0 , srcModel.myFingerList);
		}
		
		if ( srcModel.bEdited_RightHand )
		{
			SetCustomFinger( 1 ,  srcModel.myFingerList );
		}
		
		if ( _bAcceptHeadProp == true )
		{
			SetHairProp( srcModel.EquipHairType );
			SetGlassesProp( srcModel.EquipAcceType );
			SetHairAcceProp( srcModel.EquipHairAcceType );
		}
		else
		{
			
		}	
		
		// Preset sources supply their recorded posePreset fields because their live hand props
		// were cleared in Awake.
		if ( _isAttachedProps == true)
		{
			if ( srcModel.bPresetModel )
			{
				SetEquipProp( 0 , srcModel.posePreset_LeftHandPropCategory , srcModel.posePreset_LeftHandPropIndex , srcModel.posePreset_LeftHandPosition , srcModel.posePreset_LeftHandScale , srcModel.posePreset_LeftHandRot );
				SetEquipProp( 1 , srcModel.posePreset_RightHandPropCategory , srcModel.posePreset_RightHandPropIndex , srcModel.posePreset_RightHandPosition , srcModel.posePreset_RightHandScale , srcModel.posePreset_RightHandRot );
			
			}
			else
			{
				SetEquipProp( 0 , srcModel.myLeftHandController.curCategory , srcModel.myLeftHandController.curPropIndex , srcModel.myLeftHandController.getPropPos() , srcModel.myLeftHandController.getPropScale() , srcModel.myLeftHandController.getPropRot() );
				SetEquipProp( 1 , srcModel.myRightHandController.curCategory , srcModel.myRightHandController.curPropIndex , srcModel.myRightHandController.getPropPos() , srcModel.myRightHandController.getPropScale() , srcModel.myRightHandController.getPropRot() );
			
			}			
		}
		
		// Hand and head scales are copied only when the source has a left hand controller.
		if ( srcModel.myLeftHandController != null )
		{
			myLeftHandController.gameObject.transform.localScale = srcModel.myLeftHandController.gameObject.transform.localScale;
			myRightHandController.gameObject.transform.localScale = srcModel.myRightHandController.gameObject.transform.localScale;
			myHeadController.gameObject.transform.localScale = srcModel.myHeadController.gameObject.transform.localScale;
		}

		RefreshHighlightMesh();			
	}
	
	/// <summary>
	/// Resets all joint rotations to identity, hand poses to preset 0, props and head items to
	/// none, the position to the origin and the hand, head and foot scales to 1, then rebuilds
	/// colliders.
	/// </summary>
	public void SetDefaultPose()
	{
		for ( int i = 0 ; i < myJointsList.Count ; i++ )
		{
			myJointsList[i].transform.localRotation = Quaternion.identity;
		}
		
		for ( int i = 0 ; i < mySubJointList.Count ; i++ )
		{
			mySubJointList[i].transform.localRotation = Quaternion.identity;
		}

		curLeftHandPose = 0;
		curRightHandPose = 0;
		
		SetHandPresetLeft( 0 );
		SetHandPresetRight( 0 );
	
		// Category and index 0 clear the prop.
		SetEquipProp( 0 , 0 , 0 );
		SetEquipProp( 1 , 0 , 0 );
		
		SetHairProp( 0 );
		SetGlassesProp( 0 );
		
		gameObject.transform.position = Vector3.zero;
		
		myLeftHandController.gameObject.transform.localScale = Vector3.one;
		myRightHandController.gameObject.transform.localScale = Vector3.one;
		myHeadController.gameObject.transform.localScale = Vector3.one;
		
		SetFootScale( 0 , 1.0f );
		SetFootScale( 1 , 1.0f );
		
		RefreshHighlightMesh();
	}
	
	/// <summary>
	/// Removal is delegated to the FingersPanRotateScaleScript on this object.
	/// </summary>
	public void RemoveMe()
	{		
		GetComponent<DigitalRubyShared.FingersPanRotateScaleScript>().DestroyThis();
	}
	
	
	/// <summary>
	/// The preset is applied before the index is stored.
	/// </summary>
	public void SetHandPresetLeft ( int index )
	{
		_ChangeLeftHandPreset( poserMainManager.instance.GetHandPosePreset( modelID , index ) );
		
		curLeftHandPose = index;
	}
	
	/// <summary>
	/// Only sets the flag; the finger transforms are not touched.
	/// </summary>
	public void SetEditHand( int _side , bool _bEdited)
	{
		if ( _side == 0 )
		{
			bEdited_LeftHand = _bEdited;
		}
		else
		{
			bEdited_RightHand = _bEdited;
		}
		
		
	}
	
	public void SetHandPresetRight( int index )
	{
		_ChangeRightHandPreset( poserMainManager.instance.GetHandPosePreset( modelID , index ) );
		
		curRightHandPose = index;
	}
	
	/// <summary>
	/// Copies the first 15 preset positions and rotations straight onto finger slots 0–14.
	/// </summary>
	public void _ChangeLeftHandPreset( poserFingerPresetController _target )
	{
		for ( int i = 0 ; i < 15 ; i++ )
		{
			myFingerList[i].transform.localPosition = _target.myLeftFingerJoints_Pos[i];
			myFingerList[i].transform.localEulerAngles = _target.myLeftFingerJoints_Rot[i];
		}
	}
	
	/// <summary>
	/// The right hand is built from the preset's left-hand data by mirroring it onto slots 15–29.
	/// </summary>
	public void _ChangeRightHandPreset( poserFingerPresetController _target )
	{
		for( int i = 0 ; i < 15 ; i++ )
		{
			// Position x is negated, e.g. (0.02, 0.01, 0) becomes (-0.02, 0.01, 0).
			myFingerList[i + 15].transform.localPosition = new Vector3( _target.myLeftFingerJoints_Pos[i].x*-1 , _target.myLeftFingerJoints_Pos[i].y , _target.myLeftFingerJoints_Pos[i].z );
			
			Quaternion tempRot = Quaternion.Euler( _target.myLeftFingerJoints_Rot[i] );
			
			// (x, -y, -z, w) reflects the rotation across the YZ plane, matching the negated x
			// position.
			myFingerList[i + 15].transform.localRotation = new Quaternion( tempRot.x , tempRot.y *-1 , tempRot.z * -1 , tempRot.w );
		}
	}
	
	/// <summary>
	/// Rebuilds the highlight colliders, then returns the lowest bottom of their world bounds plus
	/// 0.13. For example, a lowest min.y of -0.2 gives -0.07; with no highlights the result is
	/// 10000.13.
	/// </summary>
	public float GetLowestParts()
	{
		RefreshHighlightMesh();
		
		float fMinY = 10000;
		for ( int i = 0 ; i < HighlightArrys.Length ; i++ )
		{					
			Bounds _bound = HighlightArrys[i].GetComponent<MeshCollider>().bounds;
			
			if ( _bound.min.y < fMinY )
			{
				fMinY = _bound.min.y;
			}
		}
		
		return fMinY+0.13f;
	}
	
	public bool isVisible = true;
	
	/// <summary>
	/// Skips SetActive when the state already matches.
	/// </summary>
	public void SetVisible( bool _bOn )
	{
		if ( _bOn == isVisible )
		{
			return;
		}
		isVisible = _bOn;
		gameObject.SetActive( _bOn );
	}
	
	/// <summary>
	/// Side 0 goes to the left hand and any other value to the right; uniqueID and this object are
	/// passed along.
	/// </summary>
	public void SetEquipProp( int _handSide , int _category , int _index )
	{
	
		if ( _handSide == 0 )
		{
			myLeftHandController.setChangeHandProp( uniqueID , _category , _index , gameObject );
		}
		else
		{
			myRightHandController.setChangeHandProp( uniqueID , _category , _index , gameObject );
		}
	}
	
	/// <summary>
	/// Attaches the prop first, then applies its local transform, so the transform lands on the new
	/// prop.
	/// </summary>
	public void SetEquipProp( int _handSide , int _category , int _index , Vector3 _localPos , Vector3 _localScale , Vector3 _localRot )
	{
		SetEquipProp( _handSide , _category , _index );
		
		if ( _handSide == 0 )
		{
			myLeftHandController.setTransform( _localPos , _localScale , _localRot );
		}
		else
		{
			myRightHandController.setTransform( _localPos , _localScale , _localRot );
		}
	}	

	/// <summary>
	/// Side 0 reads the left hand and any other value the right.
	/// </summary>
	public int curMaterialHandProp( int _handSide )
	{
		if ( _handSide == 0 )
		{
			return myLeftHandController.GetPropMaterialIndex();
		}
	
		return myRightHandController.GetPropMaterialIndex();
		
	}

	public void ChangeMaterialHandProp( int _handside , int _index )
	{
		if ( _handside == 0 )
		{
			myLeftHandController.setMaterial( _index );
		}
		else
		{
			myRightHandController.setMaterial( _index );
		}
	}
	
	/// <summary>
	/// Stores the index so save data and later hair swaps use it, then recolours through the head.
	/// </summary>
	public void ChangeMaterialHair( int _index )
	{
		materialIndex_Hair = _index;
		myHeadController.ChangeHairColor( _index );
	}

	public void ChangeMaterialGlasses( int _index )
	{
		materialIndex_Glasses = _index;
		myHeadController.ChangeGlassesColor( _index );
	}
	
	public void ChangeMaterialHairAcce( int _index )
	{
		EquipHairAcceMaterial = _index;
		myHeadController.ChangeHairAcceColor( _index );
	}
	
	/// <summary>
	/// Ignored without eye control; side 0 is the left eye and any other side the right.
	/// </summary>
	public void ChangeMaterialEye( int _side ,int _index )
	{
		if ( !isAvaliable_EyeControl )
		{
			return;
		}
		
		if ( _side == 0 )
		{
			leftEye.SetMaterial( poserMainManager.instance.GetEyeMaterial( _index ) , _index );
		}
		else
		{
			rightEye.SetMaterial( poserMainManager.instance.GetEyeMaterial( _index ) , _index );
		}
	}
	
	/// <summary>
	/// Returns 0 when eye control is unavailable.
	/// </summary>
	public int GetEyeMaterial( int _side )
	{
		if ( !isAvaliable_EyeControl )
		{
			return 0;
		}
		
		if ( _side == 0 )
		{
			return leftEye.GetMaterialIndex();
		}
		
		
		return rightEye.GetMaterialIndex();
	}

	/// <summary>
	/// Index 0 or below passes null to AttachHair. A positive index loads a prefab from the family
	/// chosen by modelID; for example modelID 12 with index 5 loads
	/// "Props/prefab_Hair_Male_Standard_05". A modelID in none of the groups also passes null.
	/// </summary>
	public void SetHairProp( int _index )
	{
		
		GameObject prop = null;
		
		if ( _index > 0 )
		{
			if ( modelID == 0 || modelID == 12 || modelID == 15 || modelID == 16 || modelID == 17 )
			{
				prop = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_Hair_Male_Standard_{0:00}" , _index ) ) ) as GameObject;
			}
			else if ( modelID == 1 || modelID == 6 || modelID == 7 || modelID == 13 || modelID == 14 )
			{
				prop = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_Hair_Female_Standard_{0:00}" , _index ) ) ) as GameObject;
			}
			else if ( modelID == 2 )
			{
				prop = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_Hair_Male_Shorty_{0:00}" , _index ) ) ) as GameObject;
			}
			else if ( modelID == 3 || modelID == 8 )
			{
				prop = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_Hair_Female_Shorty_{0:00}" , _index ) ) ) as GameObject;
			}
			else if ( modelID == 4 || modelID == 5 || modelID == 27 || modelID == 28 || modelID == 29 )
			{
				prop = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_Hair_Tiny_{0:00}" , _index ) ) ) as GameObject;
			}
			else if ( modelID == 9 || modelID == 20 || modelID == 21 || modelID == 22 || modelID == 30 || modelID == 31 )
			{
				prop = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_Hair_male_Superhero_{0:00}" , _index ) ) ) as GameObject;
			}
			else if ( modelID == 10 || modelID == 18 || modelID == 19 )
			{
				prop = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_Hair_Female_Superhero_{0:00}" , _index ) ) ) as GameObject;
			}
			else if ( modelID == 11 )
			{
				prop = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_Hair_Male_Bigman_{0:00}" , _index ) ) ) as GameObject;
			}
			
		}
		
		// The stored hair colour is reapplied after attaching, so a new hair piece takes the
		// current colour.
		myHeadController.AttachHair( this , prop );
		myHeadController.ChangeHairColor( materialIndex_Hair );		
		
		EquipHairType = _index;
	}
	
	/// <summary>
	/// Index 0 or below passes null; otherwise it loads "Props/prefab_Glasses_NN" with a two-digit
	/// number.
	/// </summary>
	public void SetGlassesProp( int _index )
	{
		GameObject prop1 = null;
		
		if ( _index > 0 )
		{
			prop1 = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_Glasses_{0:00}" , _index ) ) ) as GameObject;
		}
		
		myHeadController.AttachFaceAcce1( prop1  );
		
		EquipAcceType = _index;
	}
	
	public void SetHairAcceProp( int _index )
	{
		GameObject prop1 = null;
		
		if ( _index > 0 )
		{
			prop1 = GameObject.Instantiate( Resources.Load ( string.Format("Props/prefab_HairAcce_{0:00}" , _index ) ) ) as GameObject;
		}
		
		// Passes the model's transform info from poserMainManager and the stored material so the
		// accessory is placed and coloured on attach.
		myHeadController.AttachHairAcce( prop1 , poserMainManager.instance.GetModelHairAcceTransformInfo( modelID ) , EquipHairAcceMaterial );
		
		EquipHairAcceType = _index;
	}
	
	
	/// <summary>
	/// The flag is stored here because GetHairPhysicsToggle reads it back.
	/// </summary>
	public void SetHairPhysics( bool _bOn )
	{
		TogglePhysicsHair = _bOn;
		
		myHeadController.TogglePhysics( _bOn );
	}
	
	/// <summary>
	/// Fetches the target transform for this model, side and position index from poserMainManager,
	/// then applies it with the head's reposition value.
	/// </summary>
	public void SetEyeDirection( int _side , int _posIndex )
	{
		
		if ( !isAvaliable_EyeControl )
		{
			return;
		}
		
		GameObject target = poserMainManager.instance.GetEyeTransform( modelID , _side , _posIndex );
		
		if ( _side == 0 )
		{
			leftEye.SetDirection( target , _posIndex , myHeadController.rePositionSplitHeadPos );
		}
		else
		{
			rightEye.SetDirection( target , _posIndex , myHeadController.rePositionSplitHeadPos );
		}
	}
	
	/// <summary>
	/// Returns a fixed 4 when eye control is unavailable.
	/// </summary>
	public int GetEyeDirection( int _side )
	{	
		if ( !isAvaliable_EyeControl )
		{
			return 4;
		}
		
		if ( _side == 0 )
		{
			return leftEye.GetDirection(); 
		}
		
		return rightEye.GetDirection(); 
	}
}
