/*
 * Rebuilds a saved posing scene from ObscuredPrefs and shares screenshots of it. Every key starts
 * with the slot number, and per-object keys add the object's index, so slot 2, model 0 reads keys
 * such as "2_0_model_ModelID". LoadFile_ProjectData reads the save version first, restores camera,
 * lights and display mode, then recreates human models, props, horses, dragons and vehicles in
 * that order, each from a stored count. Higher version numbers unlock extra keys, and when a key
 * is missing its default is used. PostScreenshot captures the screen without part of the UI and
 * hands the image to a native share sheet or a Twitter composer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DigitalRubyShared;
using VoxelBusters.NativePlugins;
using Random = UnityEngine.Random;


public partial class poserMainManager : MonoBehaviour {


	/// <summary>
	/// Returns true on every path, including when the slot holds nothing loadable, so the result
	/// does not tell callers whether anything was restored.
	/// </summary>
	public bool LoadFile_ProjectData (int _slotNumber) {
		// A slot that was never written has no version key and yields 0, which is below 100, so
		// the method skips all restoring and leaves the scene untouched.
		int fileVersion = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_SaveVersion", 0);

		if (fileVersion >= 100) {

			// The model count is read here, and the loop below reads exactly that many per-model
			// key groups.
			int savedModelNum = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_ModelNum", 0);
			


			// Runs before any saved object is created, so everything restored below is built on
			// top of the state this call leaves.
			onProcessNewProject ();

			
			// The seeds restored in this method (UniqueSeed here, then prop, horse, dragon and
			// vehicle seeds) are read from their own keys alongside the saved unique IDs.
			UniqueSeed = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_UniqueSeed",   0);


			//camera Position
			Vector3 scenePos = ObscuredPrefs.GetVector3 (_slotNumber.ToString () + "_CameraPos", Vector3.zero);
			// Both vectors default to zero when their keys are absent.
			Vector3 sceneRot = ObscuredPrefs.GetVector3 (_slotNumber.ToString () + "_CameraRot", Vector3.zero);
			// A zero position is treated as "no saved camera", so a camera saved exactly at the
			// origin is ignored and the current camera is kept.
			if (scenePos != Vector3.zero) {
				Camera.main.transform.position = scenePos;
				Camera.main.transform.localEulerAngles = sceneRot;

				// The orbit target is only moved when the camera itself is restored, so camera and
				// target stay paired.
				gestureCameraConroller.OrbitTarget.transform.position = ObscuredPrefs.GetVector3 (_slotNumber.ToString () + "_CameraTargetPos", Vector3.zero);
			}
			//camera Position end



			//scene Lights
			if (fileVersion >= 110) {
				// Lights are only read for version 110 and later; older saves keep the current
				// light setup. The literal vectors and 0.7 intensities apply only when a key is
				// missing from a newer save.
				lightDirection.transform.localEulerAngles = ObscuredPrefs.GetVector3 (_slotNumber.ToString () + "_MainLightRot", new Vector3(45.0f, 177.0f, 0.0f));
				lightDirection.GetComponent<Light> ().intensity = ObscuredPrefs.GetFloat (_slotNumber.ToString () + "_MainLightIntensity", 0.7f);

				lightBack.transform.localEulerAngles = ObscuredPrefs.GetVector3 (_slotNumber.ToString () + "_BackLightRot",new Vector3(30.0f, 1.0f, 1.0f));
				lightBack.GetComponent<Light> ().intensity = ObscuredPrefs.GetFloat (_slotNumber.ToString () + "_BackLightIntensity", 0.7f);
			}


			// Scene Color mode
			curModelVisibleMode = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_MaterialNum", 0);


			// Mode 0 and mode 1 pick their own icons, and any other value, including out-of-range
			// ones, falls through to the third icon.
			if (curModelVisibleMode == 0) {
				materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial01";
			} else if (curModelVisibleMode == 1) {
				materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial02";
			} else {
				materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial03";
			}

			//model
			for (int i = 0; i < savedModelNum; i++) {
				// Both IDs default to 0 when their keys are absent.
				int curModelID = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_ModelID", 0);
				int uniqueID = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_uniqueID",   0);

				// The dress index defaults to 1, unlike the other per-model integers, which
				// default to 0.
				int dressIndex = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_dress_index",  1);


				// The model object is created before its save data is filled in, and the data is
				// applied to it after all keys are read.
				GameObject newCharacterObject = LoadNewModel (curModelID, true, uniqueID, 0, dressIndex);



				// The fields restored below are collected into one poserModelSaveData and applied
				// in a single CopyModelInfo call.
				poserModelSaveData newModelInfo = new poserModelSaveData ();
				newModelInfo._uniqueID = uniqueID;

				newModelInfo.leftHandIndex = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_leftHandNum", 0);
				newModelInfo.rightHandIndex = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_rightHandNum", 0);

				// The position is read for every version, while rotation and the other fields
				// below depend on the version checks.
				newModelInfo.myPosition = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_ModelPosition",  Vector3.zero);
				if (fileVersion >= 101) {
					// The fallback reads myLoadedModelList[i], so this line requires that list to
					// already hold at least i+1 entries when the key is missing.
					newModelInfo.myRotation = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_ModelRotation", myLoadedModelList [i].transform.eulerAngles);
				} else {
					newModelInfo.myRotation = Vector3.zero;
				}
	



				// The save data always carries unit scale; a stored whole-model scale is applied
				// directly to the transform at the end of this iteration instead.
				newModelInfo.myScale = Vector3.one;



				if (fileVersion >= 102) {
					// Saves older than 102 get 0 for the hair and accessory types.
					newModelInfo.hairType = ObscuredPrefs.GetInt(_slotNumber.ToString () +"_" + i.ToString() + "_model_hairType", 0);
					newModelInfo.faceAcceType = ObscuredPrefs.GetInt(_slotNumber.ToString () +"_" + i.ToString() + "_model_faceAcce1", 0);
					newModelInfo.hairAcceType = ObscuredPrefs.GetInt(_slotNumber.ToString () +"_" + i.ToString() + "_model_hairAcce1", 0);
				} else {
					newModelInfo.hairType = 0;
					newModelInfo.faceAcceType = 0;
					newModelInfo.hairAcceType = 0;
				}

		

				//Joint Main
				int mainJointCount = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_mainJoint_count",  0);
				// The saved count decides how many joint keys exist, so a count of 0 leaves
				// myJointList with no added entries.
				for (int j = 0; j < mainJointCount; j++) {
					Vector3 newRotation = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_mainjoint_" + j.ToString () + "_rot",  Vector3.zero);
					newModelInfo.myJointList.Add (newRotation);
				}



				//Joint sub
				int subJointCount = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_subJoint_count",  0);
				// Sub-joints use their own count and their own "_subjoint_" key prefix, so the two
				// lists can differ in length.
				for (int j = 0; j < subJointCount; j++) {
					Vector3 newRotation = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_subjoint_" + j.ToString () + "_rot",  Vector3.zero);
					newModelInfo.mySubJoints.Add (newRotation);
				}


				//Equip Item
				if (fileVersion >= 103) {
					// Hand props and joint scales exist only from version 103. For older saves
					// these fields keep whatever a new poserModelSaveData holds, and the prop
					// scales and joint scales default to Vector3.one rather than zero.
					newModelInfo.EquipLeftHandPropIndex = ObscuredPrefs.GetInt(_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_lefthand_id",  0);
					newModelInfo.LeftHandProp_LocalPos = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_lefthand_pos", Vector3.zero);
					newModelInfo.LeftHandProp_LocalScale = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_lefthand_scale",  Vector3.one);
					newModelInfo.LeftHandProp_LocalRot = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_lefthand_rot",  Vector3.zero);

					newModelInfo.EquipRightHandPropIndex = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_righthand_id", 0);
					newModelInfo.RightHandProp_LocalPos = ObscuredPrefs.GetVector3 ( _slotNumber.ToString () + "_" + i.ToString () + "_model_prop_righthand_pos", Vector3.zero);
					newModelInfo.RightHandProp_LocalScale = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_righthand_scale",  Vector3.one);
					newModelInfo.RightHandProp_LocalRot = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_righthand_rot", Vector3.zero);

					newModelInfo.scaleLeftHand = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_jointscale_lefthand",  Vector3.one);
					newModelInfo.scaleRightHand = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_jointscale_righthand",  Vector3.one);
					newModelInfo.scaleHead = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_jointscale_head",  Vector3.one);
				}



				if (fileVersion >= 106) {
					// Version 106 added per-part materials, prop categories, eyes, shoes and foot
					// scale; older saves leave these fields at their constructed values.
					newModelInfo.materialIndex = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_MaterialType",  0);

					newModelInfo.materialIndex_Hair = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_MaterialType_Hair", 0);

					newModelInfo.EquipLeftHandPropCategory = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_lefthand_category", 0);
					newModelInfo.EquipRightHandPropCategory = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_righthand_category", 0);
					newModelInfo.LeftHandProp_Material = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_lefthand_material", 0);
					newModelInfo.RightHandProp_Material = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_prop_righthand_material", 0);

					newModelInfo.Glasses_Material = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_glasses_materialIndex", 0);
					// Eye directions default to 4, unlike the material indices here, which default
					// to 0.
					newModelInfo.LeftEye_Direction = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_leftEye_Direction", 4);
					newModelInfo.LeftEye_Material = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_leftEye_Material",  0);

					newModelInfo.RightEye_Direction = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_rightEye_Direction",  4);
					newModelInfo.RightEye_Material = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_rightEye_Material",  0);

					newModelInfo.hairAcceMaterial = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_MaterialType_HairAcce",  0);

					newModelInfo.shoeIndex = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_ShoeIndex", 0);
					newModelInfo.shoeMaterial = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_shoeMaterial", 0);

					// Foot scales are single floats, not vectors, and default to 1.0.
					newModelInfo.scaleLeftFoot = ObscuredPrefs.GetFloat (_slotNumber.ToString () +"_" + i.ToString () + "_model_ScaleFootLeft", 1.0f);
					newModelInfo.scaleRightFoot = ObscuredPrefs.GetFloat (_slotNumber.ToString () +"_" + i.ToString () + "_model_ScaleFootRight", 1.0f);

				}



				//edit hand
				newModelInfo.isEditedLeftHand = ObscuredPrefs.GetBool (_slotNumber.ToString () +"_" + i.ToString () + "_model_isEditLeftFinger",  false);
				newModelInfo.isEditedRightHand = ObscuredPrefs.GetBool (_slotNumber.ToString () +"_" + i.ToString () + "_model_isEditRightFinger",  false);
				// When the edited flag is set, exactly 15 finger rotations are read per hand, and
				// missing keys fill in as Vector3.zero. When the flag is false the list gets no
				// added entries.
				if (newModelInfo.isEditedLeftHand == true) {
					for (int j = 0; j < 15; j++) {
						newModelInfo.EditedLeftFingerList.Add (ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_leftfinger_" + j.ToString () + "_rot",  Vector3.zero));
					}
				
				}
				if (newModelInfo.isEditedRightHand == true) {
					for (int j = 0; j < 15; j++) {
						newModelInfo.EditedRightFingerList.Add (ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_rightfinger_" + j.ToString () + "_rot",  Vector3.zero));
					}
				}



				// The costume material defaults to -1, unlike the other material indices, and is
				// read for every version.
				newModelInfo.material_Costume = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_model_costumeMaterialIDX",  -1);



				// All collected data is copied onto the controller first, and the material, eye
				// and skirt calls below run afterwards in this order.
				newCharacterObject.GetComponent<poserModelController>().CopyModelInfo (newModelInfo, true);

				newCharacterObject.GetComponent<poserModelController> ().SetMaterial(newModelInfo.materialIndex);
				newCharacterObject.GetComponent<poserModelController> ().ChangeMaterialHair (newModelInfo.materialIndex_Hair);
				// glasses material
				newCharacterObject.GetComponent<poserModelController>().ChangeMaterialGlasses(newModelInfo.Glasses_Material);

				// eyes
				newCharacterObject.GetComponent<poserModelController>().SetEyeDirection (0, newModelInfo.LeftEye_Direction);
				// Index 0 is used for the left eye and 1 for the right, matching the keys the
				// values were read from.
				newCharacterObject.GetComponent<poserModelController>().SetEyeDirection (1, newModelInfo.RightEye_Direction);

				newCharacterObject.GetComponent<poserModelController>().ChangeMaterialEye(0, newModelInfo.LeftEye_Material);
				newCharacterObject.GetComponent<poserModelController>().ChangeMaterialEye(1, newModelInfo.RightEye_Material);

				// hairAcce Material
				newCharacterObject.GetComponent<poserModelController> ().ChangeMaterialHairAcce (newModelInfo.hairAcceMaterial);

				// The skirt reload runs after the hair and eye material calls and before the
				// costume material is set.
				newCharacterObject.GetComponent<poserModelController> ().ReloadSkirt ();


				newCharacterObject.GetComponent<poserModelController> ().SetMaterialCostume (newModelInfo.material_Costume);




				if (fileVersion >= 105) {
					// Only saves from version 105 carry a model scale. Older ones keep whatever
					// scale the model was created with, and a missing key gives unit scale.
					newCharacterObject.transform.localScale = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_model_ModelScale",  Vector3.one);
				}

			}

			// The prop seed is read for every version, even though props themselves are only
			// loaded from version 103.
			curUniqueSeed_Prop = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_UniquePropSeed",  0);
			//props
			if (fileVersion >= 103) {
				int propNum = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_GlobalPropNum",  0);
				for (int i = 0; i < propNum; i++) {
						

				
					// All three values default to -1, so a missing propID key skips that index
					// entirely.
					int propCategory = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_" + i.ToString () + "_globalProp_propCategory", -1);
					int uniqueID = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_" + i.ToString () + "_globalProp_uniqueID", -1);
					int propID = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_" + i.ToString () + "_globalProp_propID", -1);

						
					if (propID != -1) {
						// LoadNewProp can return null here; such a prop is skipped, and its
						// transform and material keys are not read.
						GameObject newPropObject = LoadNewProp (propCategory, propID, true, uniqueID);
						if (newPropObject != null) {
								
							Vector3 curPosition = ObscuredPrefs.GetVector3 (_slotNumber.ToString () + "_" + i.ToString () + "_globalProp_Position",  Vector3.zero);
							Vector3 curRotation = ObscuredPrefs.GetVector3 (_slotNumber.ToString () + "_" + i.ToString () + "_globalProp_Rotate", Vector3.zero);
							Vector3 curScale = ObscuredPrefs.GetVector3 (_slotNumber.ToString () + "_" + i.ToString () + "_globalProp_Scale",  Vector3.zero);
							int curMaterialIndex = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_" + i.ToString () + "_globalProp_MaterialIndex",  0);
							// The material is applied before the transform is set from the stored
							// local position, rotation and scale.
							newPropObject.GetComponent<poserPropController> ().ChangeMaterial (curMaterialIndex, false);
							newPropObject.transform.localPosition = curPosition;
							newPropObject.transform.localEulerAngles = curRotation;
							newPropObject.transform.localScale = curScale;
						}



					}

				}
			}


			//horse
			int horseNum = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_HorseModelNum",  0);

			// Horses have no version gate; a save without horse keys reads a count of 0 and the
			// loop never runs.
			curUniqueSeed_Horse = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_UniqueHorseSeed",  0);
			for (int i = 0; i < horseNum; i++) {
				HorsePoseData newPoseData = new HorsePoseData ();
			

				int uniqueID = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_uniqueID",  0);
				newPoseData.materialIndex_Main = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_materialType",  0);
				// Armor defaults to equipped when the key is absent, and the flag is also passed
				// to LoadNewHorse.
				newPoseData.isEquipArmor = ObscuredPrefs.GetBool (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_isEquip",  true);
				newPoseData.Position = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_Position",  Vector3.zero);
				newPoseData.Scale = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_Scale", Vector3.one);
				newPoseData.Rotation = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_Rotate", Vector3.zero);
				newPoseData.PelvisPos = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_PelvisPos", Vector3.zero);

				newPoseData.StirrupPositionLeft = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_StirrupLeftPos", Vector3.zero);
				newPoseData.StirrupPositionRight = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_StirrupRightPos", Vector3.zero);
				newPoseData.StirrupScaleLeft = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_StirrupLeftScale", Vector3.zero);
				newPoseData.StirrupScaleRight = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_StirrupRightScale", Vector3.zero);

				List<Vector3> newJointInfo = new List<Vector3> ();

				// Horses always read exactly 36 joint rotations, with no stored count; missing
				// keys become Vector3.zero.
				for (int j = 0; j < 36; j++) {
					newJointInfo.Add(ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Horse_mainjoint_" + j.ToString () + "_rot", Vector3.zero));
				}
				newPoseData.SetJointsInfo (newJointInfo);



				// The horse is created with the saved unique ID, and its pose is applied
				// afterwards from the filled pose data.
				GameObject newCharacterObject = LoadNewHorse (1, newPoseData.isEquipArmor, true, uniqueID);
				newCharacterObject.GetComponent<poserHorseController> ().SetCopyPose (newPoseData, true);

			}


			//dragon
			int dragonNum = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_DragonModelNum",  0);

			// Dragons follow the same pattern as horses, with their own seed, count and key
			// prefix.
			curUniqueSeed_Dragon = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_UniqueDragonSeed",  0);
			for (int i = 0; i < dragonNum; i++) {
				DragonPoseData newPoseData = new DragonPoseData ();


				int uniqueID = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_Dragon_uniqueID",  0);
				newPoseData.materialIndex_Main = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_Dragon_materialType", 0);

				newPoseData.Position = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Dragon_Position", Vector3.zero);
				newPoseData.Scale = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Dragon_Scale", Vector3.one);
				newPoseData.Rotation = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Dragon_Rotate", Vector3.zero);
				newPoseData.PelvisPos = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Dragon_PelvisPos", Vector3.zero);



				List<Vector3> newJointInfo = new List<Vector3> ();

				// Dragons always read exactly 106 joint rotations, again without a stored count.
				for (int j = 0; j < 106; j++) {
					newJointInfo.Add(ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Dragon_mainjoint_" + j.ToString () + "_rot", Vector3.zero));
				}
				newPoseData.SetJointsInfo (newJointInfo);



				// The saved material index travels inside the pose data; LoadNewDragon only
				// receives the unique ID and literal arguments.
				GameObject newCharacterObject = LoadNewDragon (1, true, uniqueID);
				newCharacterObject.GetComponent<PoserDragonController> ().SetCopyPose (newPoseData, true);

			}




			//vehicle
			int vehicleNum = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_VehicleModelNum",  0);

			// Unlike horses and dragons, vehicles store separate counts for joint rotations and
			// joint positions.
			curUniqueSeed_Vehicle = ObscuredPrefs.GetInt (_slotNumber.ToString () + "_UniqueVehicleSeed", 0);
			for (int i = 0; i < vehicleNum; i++) {
				VehiclePoseData newPoseData = new VehiclePoseData ();


				int uniqueID = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_uniqueID", 0);
				int curType = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_ModelType", 0);
			
				newPoseData.materialIndex_Main = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_materialType", 0);

				newPoseData.Position = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_Position", Vector3.zero);
				// The scale defaults to unit scale and rotation to zero when keys are absent.
				newPoseData.scale = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_Scale", Vector3.one);
				newPoseData.rootRotation = ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_Rotate", Vector3.zero);



				List<Vector3> newJointRotInfo = new List<Vector3> ();

				// Rotations and positions share the "_Vehicle_mainjoint_<j>" prefix and differ
				// only by the "_rot" or "_pos" suffix, so their counts are independent.
				int jointRotCount = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_CountRot", 0);
				for (int j = 0; j < jointRotCount; j++) {
					newJointRotInfo.Add(ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_mainjoint_" + j.ToString () + "_rot", Vector3.zero));
				}


				List<Vector3> newJointPosInfo = new List<Vector3> ();

				int jointPosCount = ObscuredPrefs.GetInt (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_CountPos", 0);
				for (int j = 0; j < jointPosCount; j++) {
					newJointPosInfo.Add(ObscuredPrefs.GetVector3 (_slotNumber.ToString () +"_" + i.ToString () + "_Vehicle_mainjoint_" + j.ToString () + "_pos", Vector3.zero));
				}



				// The two lists are passed together, and their lengths come from the two separate
				// counts above.
				newPoseData.SetJointsInfo (newJointRotInfo, newJointPosInfo);
				// The model type is stored in the pose data and also chooses which vehicle
				// LoadNewVehicle creates.
				newPoseData.vehicleType = curType;
				GameObject newCharacterObject = LoadNewVehicle (curType, true, uniqueID);
				newCharacterObject.GetComponent<PoserVehicleController> ().SetCopyPose (newPoseData, true);

			}

			// Called once, after every object in the slot has been recreated.
			ClearHistoryBuffer ();

			// The main menu is only shown again when a slot was actually loaded.
			ShowUnderMainMenu (true);

		}



		return true;
	}


	/// <summary>
	/// Autosave uses slot -1, so its keys begin with "-1_" and never overlap a non-negative slot
	/// number.
	/// </summary>
	public void SaveFile_AutoWorks() {
		SaveFile_ProjectData (-1);
	}






	/// <summary>
	/// Resamples a texture to a new size with bilinear filtering and returns a new texture in the
	/// source format without mipmaps.
	/// </summary>
	Texture2D ScaleTexture(Texture2D source,int targetWidth,int targetHeight) {
		Texture2D result=new Texture2D(targetWidth,targetHeight,source.format,false);
		// The array only provides a buffer of targetWidth*targetHeight colors; every entry is
		// overwritten below.
		Color[] rpixels=result.GetPixels(0);
		// The expression reduces to 1/targetWidth, because the source width cancels out; incY
		// likewise reduces to 1/targetHeight.
		float incX=(1.0f / (float)source.width) * ((float)source.width / (float)targetWidth);
		float incY=(1.0f / (float)source.height) * ((float)source.height / (float)targetHeight);
		for(int px=0; px<rpixels.Length; px++) {
			// The flat index px maps to column px%targetWidth and row px/targetWidth. For a 4x4
			// target, px 5 is column 1, row 1, sampled at UV (0.25, 0.25). The integer division
			// already truncates, so Floor does not change it.
			rpixels[px] = source.GetPixelBilinear(incX * ((float)px%targetWidth), incY * Mathf.Floor(px/targetWidth));
		}
		result.SetPixels(rpixels,0);
		// Apply uploads the written pixels so the returned texture can be used for rendering.
		result.Apply();
		return result;
	}


	/// <summary>
	/// Both share entry points run the same coroutine, and the flag only selects the composer.
	/// </summary>
	public void NativeShare () {

		StartCoroutine(PostScreenshot (false));
	}



	public void TwitterShare () {
		StartCoroutine(PostScreenshot (true));
	}

	/// <summary>
	/// The UI is changed before waiting for the frame end, so the captured image shows the logo and
	/// hides the left UI layer and the toast.
	/// </summary>
	IEnumerator PostScreenshot (bool _isTwitter) {
		
		ShowUILayer2Left (false);
		GroupLogo.SetActive (true);

		toastMessageController.gameObject.SetActive (false);

		// Wait till the end of the frame
		yield return new WaitForEndOfFrame();

		// Capturing at full screen size with RGB24 produces an image without an alpha channel.
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		// Apply uploads the read pixels to the texture before it is attached to a composer.
		tex.Apply();

		// The UI is restored right after capture, in the same frame, so the hidden state only
		// lasts for the frame being read.
		GroupLogo.SetActive (false);
		ShowUILayer2Left (true);

		toastMessageController.gameObject.SetActive (true); 


		if (_isTwitter == false) {
			// Compose share sheet
			ShareSheet _shareSheet = new ShareSheet();
			// Both branches use the same message text and the same image; only the composer type
			// differs.
			_shareSheet.Text = GetXmlString (133);
			_shareSheet.AttachImage( tex );

			// Show palette
			NPBinding.Sharing.ShowView( _shareSheet, FinishedSharing );
		} else {

			TwitterShareComposer _shareSheet = new TwitterShareComposer();
			_shareSheet.Text = GetXmlString (133);
			_shareSheet.AttachImage( tex );

			// Show palette
			NPBinding.Sharing.ShowView( _shareSheet, FinishedSharing );
		}

		// The texture is destroyed in the same coroutine step that calls ShowView.
		Destroy (tex);
	}



	/// <summary>
	/// Callback for both share paths; the share result is received and not used.
	/// </summary>
	private void FinishedSharing( eShareResult _result) {
	}
}
