/*
 * Writes a posing scene into ObscuredPrefs under keys prefixed with a slot number, and writes
 * app-wide options under fixed keys. SaveFile_ProjectData walks the camera, lights, characters,
 * global props, horses, dragons and vehicles, storing counts and per-index values. For slots above
 * -1 it stamps a description and starts the PostScreenshot coroutine, which saves a square
 * thumbnail, calls ObscuredPrefs.Save and refreshes the save/load popup. DeleteProjectData resets
 * a slot's version and count keys to zero. SaveFile_Setup stores the option fields of myOptionData
 * and saves.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class poserMainManager : MonoBehaviour
{
	/// <summary>
	/// Shows or hides the two layer-2 UI groups together; each is null-checked on its own, so one
	/// missing group does not stop the other from being toggled.
	/// </summary>
	public void ShowUILayer2Left(bool bOn)
	{
		if (UIlayer2Group != null)
		{
			UIlayer2Group.SetActive(bOn);
		}
		if (UILayer2Group_Under != null)
		{
			UILayer2Group_Under.SetActive(bOn);
		}

	}

	/// <summary>
	/// Coroutine started by SaveFile_ProjectData: hides the UI camera and toast so they are not
	/// drawn, waits for the frame to finish rendering, crops the centre square of the screen,
	/// scales it, and stores it as PNG under the slot's thumbnail key.
	/// </summary>
	private IEnumerator PostScreenshot(int _slotID)
	{

		// Disable world UI
		UICamera.mainCamera.enabled = false;
        
		// The toast object is switched off as well as the UI camera, and both are turned back on
		// once the pixels have been read.
		toastMessageController.gameObject.SetActive (false);

		// Take a screenshot
		// We should only read the screen buffer after rendering is complete
		yield return new WaitForEndOfFrame();

        // get square region
		int width = Screen.width;
		// The crop is the largest centred square; its side is the shorter screen edge.
		int height = Screen.height;
		// Example: on a 1920x1080 screen rw = rh = 1080, x = 960 - 540 = 420 and y = 540 - 540 =
		// 0, so columns 420..1499 and every row are read.
		int rh, rw, x, y;
		if (width > height) {
			rh = rw = height;
		} else {
			rh = rw = width;
		}
		// Integer division floors here, so for an odd difference the square sits one pixel towards
		// the lower-left edge.
		x = width/2 - rw /2;
		y = height/2 - rh/2;  
		
		// Create a texture RGB24 format w,h (custom size for thumbnail or icon)
		var tex = new Texture2D(rw, rh, TextureFormat.RGB24, false);
		
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(x, y, rw, rh), 0, 0 );
		// Apply uploads the pixels read on the CPU so the texture is complete before it is handed
		// to ScaleTexture.
		tex.Apply();

		// The thumbnail size comes from the texW and texH fields, not from the screen, so every
		// slot image is stored at the same dimensions whatever the device resolution.
		Texture2D resize = ScaleTexture(tex, texW, texH);

		// Enable world UI
		UICamera.mainCamera.enabled = true;
        
		// The UI is restored before the PNG encode and the prefs write, so it is hidden for only
		// the one captured frame.
		toastMessageController.gameObject.SetActive (true);
		
		//Clean up temp texture
		Destroy(tex);

		// PNG bytes are what the prefs store, so a reader must decode the image from them rather
		// than use raw pixels.
		byte[] byteScreenShotArray = resize.EncodeToPNG();
		// Key example: slot 2 gives "2_SaveSlotThumbImage".
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetByteArray(string.Format("{0}_SaveSlotThumbImage", _slotID), byteScreenShotArray);
		// Dropping the reference lets the byte array be collected once the prefs call has finished
		// with it.
		byteScreenShotArray = null;

		// This Save call writes the slot data set earlier by SaveFile_ProjectData as well as the
		// thumbnail, since that method does not call Save itself.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();

		// The popup is refreshed only after the thumbnail and save are done, so its slot entry
		// reflects the new description and image.
		mySaveLoadPopup.RefreshSlotInfo(_slotID);
		


	}
    

    
	/// <summary>
	/// Marks a slot empty by writing zero to its version key and to the five item-count keys.
	/// Per-item keys, camera, light, seed, description and thumbnail keys for the slot stay in
	/// storage, and Save is not called here.
	/// </summary>
	public void DeleteProjectData(int _slotNumber)
	{
		// Zero is written where SaveFile_ProjectData writes 110.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_SaveVersion", _slotNumber), 0);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_ModelNum", _slotNumber), 0);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_HorseModelNum", _slotNumber), 0);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_GlobalPropNum", _slotNumber), 0);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_DragonModelNum", _slotNumber), 0);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_VehicleModelNum", _slotNumber), 0);
		


		
	}
    
    //====================================================================================================
	
	public void SaveFile_ProjectData(int _slotNumber)
	{


		// Every save writes 110 as the slot version, which DeleteProjectData overwrites with 0.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_SaveVersion", _slotNumber), 110);     

		// Slot-level keys take the form "{slot}_{name}", for example "3_UniqueSeed" for slot 3.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_UniqueSeed", _slotNumber), UniqueSeed);

		//camera--------------------------------------------------------------------
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_CameraPos", _slotNumber), Camera.main.transform.position);
		// Camera rotation is saved as local Euler angles, while its position and the orbit target
		// are saved in world space.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_CameraRot", _slotNumber), Camera.main.transform.localEulerAngles);

		// The orbit target's world position is stored separately from the camera pose, so both the
		// camera placement and the point it orbits around are kept.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_CameraTargetPos", _slotNumber), gestureCameraConroller.OrbitTarget.transform.position);

		//character------------------------------------------------------------------
		//shader render mode
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_MaterialNum", _slotNumber), curModelVisibleMode);

		//Light
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_MainLightRot", _slotNumber), lightDirection.transform.localEulerAngles);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_BackLightRot", _slotNumber), lightBack.transform.localEulerAngles);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat(string.Format("{0}_MainLightIntensity", _slotNumber), lightDirection.GetComponent<Light>().intensity);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat(string.Format("{0}_BackLightIntensity", _slotNumber), lightBack.GetComponent<Light>().intensity);
		
		
		//model pos
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_ModelNum", _slotNumber), myLoadedModelList.Count);

		// Each character's keys take the form "{slot}_{index}_model_{field}". Index is the list
		// position at save time, not uniqueID, so the stored order follows myLoadedModelList.
		for (int i = 0; i < myLoadedModelList.Count; i++)
		{
			// Example: slot 3, first character gives "3_0_model_uniqueID".
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_uniqueID", _slotNumber, i), myLoadedModelList[i].uniqueID);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_ModelID", _slotNumber, i), myLoadedModelList[i].modelID);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_ModelPosition", _slotNumber, i), myLoadedModelList[i].transform.position);

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_leftHandNum", _slotNumber, i), myLoadedModelList[i].curLeftHandPose);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_rightHandNum", _slotNumber, i), myLoadedModelList[i].curRightHandPose);

			//model pose
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_mainJoint_count", _slotNumber, i), myLoadedModelList[i].myJointsList.Count);
			// The main and sub joint counts are written before the rotations so a reader knows how
			// many "_mainjoint_{j}_rot" and "_subjoint_{j}_rot" keys exist; j runs from 0 to count
			// - 1.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_subJoint_count", _slotNumber, i), myLoadedModelList[i].mySubJointList.Count);
			// Main and sub joints are stored under separate key names, so the same j can appear in
			// both sets without collision.
			for (int j = 0; j < myLoadedModelList[i].myJointsList.Count; j++) {
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_mainjoint_{2}_rot", _slotNumber, i, j), myLoadedModelList[i].myJointsList[j].transform.localEulerAngles);
			}
			for (int j = 0; j < myLoadedModelList[i].mySubJointList.Count; j++) {
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_subjoint_{2}_rot", _slotNumber, i, j), myLoadedModelList[i].mySubJointList[j].transform.localEulerAngles);
			}
			
			
			// The character's rotation uses world eulerAngles and its position above uses world
			// position, while its scale below uses localScale.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_ModelRotation", _slotNumber, i), myLoadedModelList[i].transform.eulerAngles);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_hairType", _slotNumber, i), myLoadedModelList[i].EquipHairType);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_faceAcce1", _slotNumber, i), myLoadedModelList[i].EquipAcceType);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_hairAcce1", _slotNumber, i), myLoadedModelList[i].EquipHairAcceType);
			
			//PropNum
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_lefthand_id", _slotNumber, i), myLoadedModelList[i].myLeftHandController.curPropIndex); 
			// Each hand stores the held prop index plus the position, scale and rotation returned
			// by that hand controller's getters; category and material for the same props are
			// written further down.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_lefthand_pos", _slotNumber, i), myLoadedModelList[i].myLeftHandController.getPropPos()); 
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_lefthand_scale", _slotNumber, i), myLoadedModelList[i].myLeftHandController.getPropScale()); 
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_lefthand_rot", _slotNumber, i), myLoadedModelList[i].myLeftHandController.getPropRot()); 
			
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_righthand_id", _slotNumber, i), myLoadedModelList[i].myRightHandController.curPropIndex);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_righthand_pos", _slotNumber, i), myLoadedModelList[i].myRightHandController.getPropPos());
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_righthand_scale", _slotNumber, i), myLoadedModelList[i].myRightHandController.getPropScale());
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_prop_righthand_rot", _slotNumber, i), myLoadedModelList[i].myRightHandController.getPropRot());

			// These keys hold the localScale of the left hand, right hand and head controller
			// transforms.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_jointscale_lefthand", _slotNumber, i), myLoadedModelList[i].myLeftHandController.transform.localScale);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_jointscale_righthand", _slotNumber, i), myLoadedModelList[i].myRightHandController.transform.localScale);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_jointscale_head", _slotNumber, i), myLoadedModelList[i].myHeadController.transform.localScale);
			

			
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_ModelScale", _slotNumber, i), myLoadedModelList[i].transform.localScale);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_MaterialType", _slotNumber, i), myLoadedModelList[i].materialIndex);

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_MaterialType_Hair", _slotNumber, i), myLoadedModelList[i].materialIndex_Hair);

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_lefthand_category", _slotNumber, i), myLoadedModelList[i].myLeftHandController.curCategory);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_righthand_category", _slotNumber, i), myLoadedModelList[i].myRightHandController.curCategory);
			
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_lefthand_material", _slotNumber, i), myLoadedModelList[i].myLeftHandController.curPropMaterialIndex);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_prop_righthand_material", _slotNumber, i), myLoadedModelList[i].myRightHandController.curPropMaterialIndex);

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_dress_index", _slotNumber, i), myLoadedModelList[i].EquipedDressID);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_glasses_materialIndex", _slotNumber, i), myLoadedModelList[i].materialIndex_Glasses);

			// The four eye keys are written only when isAvaliable_EyeControl is true; otherwise
			// nothing is written under them for this index.
			if (myLoadedModelList[i].isAvaliable_EyeControl) {
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_leftEye_Direction", _slotNumber, i), myLoadedModelList[i].leftEye.GetDirection());
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_leftEye_Material", _slotNumber, i), myLoadedModelList[i].leftEye.GetMaterialIndex());
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_rightEye_Direction", _slotNumber, i), myLoadedModelList[i].rightEye.GetDirection());
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_rightEye_Material", _slotNumber, i), myLoadedModelList[i].rightEye.GetMaterialIndex());

			}
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_MaterialType_HairAcce", _slotNumber, i), myLoadedModelList[i].EquipHairAcceMaterial);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_ShoeIndex", _slotNumber, i), myLoadedModelList[i].myShoeIndex);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_shoeMaterial", _slotNumber, i), myLoadedModelList[i].myShoeMaterialIndex);

			// GetFootScale is called with 0 for the value stored under the Left key and 1 for the
			// Right key.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat(string.Format("{0}_{1}_model_ScaleFootLeft", _slotNumber, i), myLoadedModelList[i].GetFootScale(0));
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat(string.Format("{0}_{1}_model_ScaleFootRight", _slotNumber, i), myLoadedModelList[i].GetFootScale(1));


			// The edited flags are always written, so a reader can tell whether the finger
			// rotation keys that follow were written.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(string.Format("{0}_{1}_model_isEditLeftFinger", _slotNumber, i), myLoadedModelList[i].bEdited_LeftHand);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(string.Format("{0}_{1}_model_isEditRightFinger", _slotNumber, i), myLoadedModelList[i].bEdited_RightHand);
			if (myLoadedModelList[i].bEdited_LeftHand) {
				// myFingerList holds both hands: indices 0..14 belong to the left hand, and the
				// right hand reads 15..29 below, so the list needs at least 30 entries when the
				// right hand is flagged as edited.
				for (int j = 0; j < 15; j++) { //3 * 5
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_leftfinger_{2}_rot", _slotNumber, i, j), myLoadedModelList[i].myFingerList[j].transform.localEulerAngles);
				}
			}
			if (myLoadedModelList[i].bEdited_RightHand) {
				for (int j = 0; j < 15; j++) { //3 * 5
					// j + 15 maps right-hand finger 0 to list index 15 and finger 14 to index 29,
					// while the key keeps j in 0..14.
					CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_model_rightfinger_{2}_rot", _slotNumber, i, j), myLoadedModelList[i].myFingerList[j + 15].transform.localEulerAngles);
				}
			}
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_model_costumeMaterialIDX", _slotNumber, i), myLoadedModelList[i].costumeMaterialIndex);


		}



		//props---------------------------------------------------------------------
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_UniquePropSeed", _slotNumber), curUniqueSeed_Prop);
		// Global props store localPosition, localScale and localEulerAngles, so their values are
		// relative to each prop's parent transform.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_GlobalPropNum", _slotNumber), myLoadedPropList.Count);
		for (int i = 0; i < myLoadedPropList.Count; i++) {

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_globalProp_uniqueID", _slotNumber, i), myLoadedPropList[i].uniqueID);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_globalProp_propCategory", _slotNumber, i), myLoadedPropList[i].propCategory);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_globalProp_propID", _slotNumber, i), myLoadedPropList[i].propID);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_globalProp_Position", _slotNumber, i), myLoadedPropList[i].gameObject.transform.localPosition);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_globalProp_Scale", _slotNumber, i), myLoadedPropList[i].gameObject.transform.localScale);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_globalProp_Rotate", _slotNumber, i), myLoadedPropList[i].gameObject.transform.localEulerAngles);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_globalProp_MaterialIndex", _slotNumber, i), myLoadedPropList[i].materialIndex);

		}

		//horse ------------------------------------------------------------------------
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_UniqueHorseSeed", _slotNumber), curUniqueSeed_Horse);
		// Horses are saved like props, plus a material index, equip flag, pelvis local position
		// and one rotation per joint.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_HorseModelNum", _slotNumber), myLoadedHorseList.Count);
		for (int i = 0; i < myLoadedHorseList.Count; i++) {
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_Horse_uniqueID", _slotNumber, i), myLoadedHorseList[i].uniqueID);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_Horse_materialType", _slotNumber, i), myLoadedHorseList[i].GetMaterialIndex());
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool(string.Format("{0}_{1}_Horse_isEquip", _slotNumber, i), myLoadedHorseList[i].isEquip());
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Horse_PelvisPos", _slotNumber, i), myLoadedHorseList[i].GetPelvis().transform.localPosition);

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Horse_Position", _slotNumber, i), myLoadedHorseList[i].gameObject.transform.localPosition);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Horse_Scale", _slotNumber, i), myLoadedHorseList[i].gameObject.transform.localScale);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Horse_Rotate", _slotNumber, i), myLoadedHorseList[i].gameObject.transform.localEulerAngles);
			// No joint count key is written for horses, so the number of
			// "_Horse_mainjoint_{j}_rot" keys is myJointList.Count at save time.
			for (int j = 0; j < myLoadedHorseList[i].myJointList.Count; j++) {
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Horse_mainjoint_{2}_rot", _slotNumber, i, j), myLoadedHorseList[i].myJointList[j].transform.localEulerAngles);
			}

			// Stirrup index 0 is saved under the Left keys and index 1 under the Right keys.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Horse_StirrupLeftPos", _slotNumber, i), myLoadedHorseList[i].GetStirrupPosition(0));
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Horse_StirrupRightPos", _slotNumber, i), myLoadedHorseList[i].GetStirrupPosition(1));

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Horse_StirrupLeftScale", _slotNumber, i), myLoadedHorseList[i].GetStirrupScale(0));
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Horse_StirrupRightScale", _slotNumber, i), myLoadedHorseList[i].GetStirrupScale(1));
		}

		//dragons --------------------------------------------------------------------------------
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_UniqueDragonSeed", _slotNumber), curUniqueSeed_Dragon);
		// Dragons use the horse layout without the equip flag and stirrups; their joint count is
		// likewise not stored.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_DragonModelNum", _slotNumber), myLoadedDragonList.Count);
		for (int i = 0; i < myLoadedDragonList.Count; i++) {
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_Dragon_uniqueID", _slotNumber, i), myLoadedDragonList[i].uniqueID);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_Dragon_materialType", _slotNumber, i), myLoadedDragonList[i].GetMaterialIndex());
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Dragon_PelvisPos", _slotNumber, i), myLoadedDragonList[i].GetPelvis().transform.localPosition);

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Dragon_Position", _slotNumber, i), myLoadedDragonList[i].gameObject.transform.localPosition);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Dragon_Scale", _slotNumber, i), myLoadedDragonList[i].gameObject.transform.localScale);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Dragon_Rotate", _slotNumber, i), myLoadedDragonList[i].gameObject.transform.localEulerAngles);
			// Each dragon joint is saved as local Euler angles under
			// "{slot}_{index}_Dragon_mainjoint_{j}_rot".
			for (int j = 0; j < myLoadedDragonList[i].myJointList.Count; j++) {
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Dragon_mainjoint_{2}_rot", _slotNumber, i, j), myLoadedDragonList[i].myJointList[j].transform.localEulerAngles);
			}
		}

		//Vehicles -----------------------------------------------------------------------
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_UniqueVehicleSeed", _slotNumber), curUniqueSeed_Vehicle);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_VehicleModelNum", _slotNumber), myLoadedVehicleList.Count);
		for (int i = 0; i < myLoadedVehicleList.Count; i++) {
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_Vehicle_uniqueID", _slotNumber, i), myLoadedVehicleList[i].uniqueID);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_Vehicle_materialType", _slotNumber, i), myLoadedVehicleList[i].GetMaterialIndex());
			// The vehicle's bikeID is stored under the "_Vehicle_ModelType" key.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_Vehicle_ModelType", _slotNumber, i), myLoadedVehicleList[i].bikeID);

			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Vehicle_Position", _slotNumber, i), myLoadedVehicleList[i].gameObject.transform.localPosition);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Vehicle_Scale", _slotNumber, i), myLoadedVehicleList[i].gameObject.transform.localScale);
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Vehicle_Rotate", _slotNumber, i), myLoadedVehicleList[i].gameObject.transform.localEulerAngles);

			// Rotations and positions come from two separate lists, each with its own count key,
			// so "_mainjoint_{j}_rot" and "_mainjoint_{j}_pos" share j but can refer to different
			// joints.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_Vehicle_CountRot", _slotNumber, i), myLoadedVehicleList[i].myJointRotList.Count);
			for (int j = 0; j < myLoadedVehicleList[i].myJointRotList.Count; j++) {
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Vehicle_mainjoint_{2}_rot", _slotNumber, i, j), myLoadedVehicleList[i].myJointRotList[j].transform.localEulerAngles);
			}

			// Joint positions are local to each joint's parent.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt(string.Format("{0}_{1}_Vehicle_CountPos", _slotNumber, i), myLoadedVehicleList[i].myJointPosList.Count);
			for (int j = 0; j < myLoadedVehicleList[i].myJointPosList.Count; j++) {
				CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetVector3(string.Format("{0}_{1}_Vehicle_mainjoint_{2}_pos", _slotNumber, i, j), myLoadedVehicleList[i].myJointPosList[j].transform.localPosition);
			}
		}
		
		// Only slot numbers of 0 and above get a description, a thumbnail and the Save call in
		// PostScreenshot; for -1 the keys above are set (prefixed "-1_") but this method makes no
		// Save call.
		if (_slotNumber > -1) {
			// The description is the local time in the format "yyyy-MM-dd. HH:mm:ss".
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString(string.Format("{0}_SaveSlotDescription", _slotNumber), DateTime.Now.ToString("yyyy-MM-dd. HH:mm:ss"));
			// The screenshot runs as a coroutine, so this method returns before the thumbnail,
			// Save and popup refresh happen at the end of the frame.
			StartCoroutine(PostScreenshot(_slotNumber));
			
		}
	}
	
	/// <summary>
	/// App-wide options use fixed keys with no slot prefix, so every slot shares them, and Save is
	/// called at once rather than deferred.
	/// </summary>
	public void SaveFile_Setup()
	{		
		//editor settings-----------------------------------------------------------
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("CameraFOV", myOptionData.FOV);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ShadowNew", myOptionData.bHasShadow);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("SliderForce", myOptionData.sliderPower);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetFloat("SliderAcce", myOptionData.sliderAcce);

		// The run counter is stored from myOptionData as it stands; nothing here increments it.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CountRuntime", myOptionData.cntRunApp); 
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("ReverseDrag", myOptionData.bReverseDragMode);
		// The language is stored as the integer value of curLanguage.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("curLanguage_new", (int)myOptionData.curLanguage);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("curAntiAlias", myOptionData.AAStep);
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("curUIMode_DPI", myOptionData.DPI_Mode);

		// This Save commits the option keys and also any other unsaved ObscuredPrefs changes
		// pending at that point.
		CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Save();


	}

}
