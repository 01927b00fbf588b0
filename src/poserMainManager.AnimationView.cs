/*
 * Prepares the poser scene to animate one selected model, horse or dragon. It makes that figure
 * visible and deactivates every other loaded model, prop, horse, dragon and vehicle. It then shows
 * only the third layer group with its clip panel and moves the camera to the figure. The same
 * shared selection fields also drive the preset popup and the camera/model control-mode toggle.
 * Linear lookups find loaded controllers by unique ID. The three animation setups use their
 * selected figure without a null check, so the caller must set that field first.
 */
using UnityEngine;

public partial class poserMainManager : MonoBehaviour 
{
	/// <summary>
	/// Made visible before the loops run. Each loop compares references against curSelectedDragon,
	/// so only that dragon stays active. Folders are not touched by any of the three setups.
	/// </summary>
	void SetAnimationManager_Dragon()
	{
		curSelectedDragon.SetVisible(true);

		for (int i = 0; i < myLoadedModelList.Count; ++i)
		{
			myLoadedModelList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedPropList.Count; ++i)
		{
			myLoadedPropList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedHorseList.Count; ++i)
		{
			myLoadedHorseList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedDragonList.Count; ++i)
		{
			if (myLoadedDragonList[i] != curSelectedDragon)
			{
				myLoadedDragonList[i].gameObject.SetActive(false);
			}
		}

		for (int i = 0; i < myLoadedVehicleList.Count; ++i)
		{
			myLoadedVehicleList[i].gameObject.SetActive(false);
		}

		// Turning off layers 1 and 2 leaves layer 3 alone on screen. Layer 3 carries the
		// PoserAnimationManager that is fetched twice below.
		groupLayer1.SetActive(false);
		groupLayer2.SetActive(false);
		groupLayer3.SetActive(true);

		// The second argument tells the clip panel which kind of figure it shows: 3 here, 2 in the
		// horse path, 1 in the model path.
		groupLayer3.GetComponent<PoserAnimationManager>().ShowClipPanel( true, 3);
		groupLayer3.GetComponent<PoserAnimationManager>().ShowControlPanel( false);

		curSelectedDragon.SelectAll(false);
		// All three setups frame the figure's position with the same 0 and 36f arguments.
		gestureCameraConroller.RefreshCameraPosition(curSelectedDragon.transform.position, 0, 36f);
	}

	/// <summary>
	/// Same sequence as the dragon setup, with the horse kept active and clip panel kind 2.
	/// </summary>
	void SetAnimationManager_Horse()
	{
		curSelectedHorse.SetVisible(true);

		for (int i = 0; i < myLoadedModelList.Count; ++i)
		{
			myLoadedModelList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedPropList.Count; ++i)
		{
			myLoadedPropList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedDragonList.Count; ++i)
		{
			myLoadedDragonList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedVehicleList.Count; ++i)
		{
			myLoadedVehicleList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedHorseList.Count; ++i)
		{
			if (myLoadedHorseList[i] != curSelectedHorse)
			{
				myLoadedHorseList[i].gameObject.SetActive(false);
			}
		}

		groupLayer1.SetActive(false);
		groupLayer2.SetActive(false);
		groupLayer3.SetActive(true);

		groupLayer3.GetComponent<PoserAnimationManager>().ShowClipPanel( true, 2);
		groupLayer3.GetComponent<PoserAnimationManager>().ShowControlPanel( false);

		curSelectedHorse.SelectAll(false);
		gestureCameraConroller.RefreshCameraPosition(curSelectedHorse.transform.position, 0, 36f);
	}

	/// <summary>
	/// Human-model setup. Unlike the horse and dragon setups, it also turns skirt physics off for
	/// costume models before the camera moves.
	/// </summary>
	void SetAnimationManager()
	{
		curSelectedModel.SetVisible(true);

		for (int i = 0; i < myLoadedModelList.Count; ++i)
		{
			if (curSelectedModel != myLoadedModelList[i])
			{
				myLoadedModelList[i].gameObject.SetActive(false);
			}
		}

		for (int i = 0; i < myLoadedPropList.Count; ++i)
		{
			myLoadedPropList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedHorseList.Count; ++i)
		{
			myLoadedHorseList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedDragonList.Count; ++i)
		{
			myLoadedDragonList[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < myLoadedVehicleList.Count; ++i)
		{
			myLoadedVehicleList[i].gameObject.SetActive(false);
		}

		groupLayer1.SetActive(false);
		groupLayer2.SetActive(false);
		groupLayer3.SetActive(true);

		groupLayer3.GetComponent<PoserAnimationManager>().ShowClipPanel( true, 1);
		groupLayer3.GetComponent<PoserAnimationManager>().ShowControlPanel( false);

		curSelectedModel.SelectAll(false);

		if (curSelectedModel.isCostumeModel)
		{
			curSelectedModel.ToggleSkirtPhysics(false);
		}

		gestureCameraConroller.RefreshCameraPosition(curSelectedModel.transform.position, 0, 36f);
	}

	public void OnClickSaveProject()
	{
		// InitPopup(false) opens the popup for saving and InitPopup(true) for loading. In both
		// cases popupsBG is shown behind the popup.
		mySaveLoadPopup.InitPopup(false);
		popupsBG.SetActive(true);
	}

	public void OnClickLoadProject()
	{
		mySaveLoadPopup.InitPopup(true);
		popupsBG.SetActive(true);
	}

	public void OnClickOpenModelPresetPopup()
	{
		// The checks run in a fixed order, so a selected horse wins over a selected dragon, and
		// both win over a model. Popup index 1 is horse, 2 is dragon and 0 is model.
		if (curSelectedHorse != null)
		{
			modelPosePopupManager.OpenPopup(1);
			curSelectedHorse.FillCurPose(out currentHorseDataBuffer);
			popupsBG.SetActive(true);
		}
		else if (curSelectedDragon != null)
		{
			modelPosePopupManager.OpenPopup(2);
			curSelectedDragon.FillCurPose(out currentDragonDataBuffer);
			popupsBG.SetActive(true);
		}
		else if (curSelectedModel != null)
		{
			// In this branch the buffer is filled before the popup opens. The horse and dragon
			// branches open the popup first and fill afterwards.
			curSelectedModel.FillModelData(out currentModelDataBuffer);
			modelPosePopupManager.OpenPopup(0);
			popupsBG.SetActive(true);
		}
		else
		{
			// When nothing is selected, a toast shows string 1 for 2 seconds and no popup opens.
			toastMessageController.SetText(string.Empty, GetXmlString(1), 2.0f);
		}
	}

	public void OnClickChangeWorkMode()
	{
		// This is a two-way toggle. Any mode other than CameraMove switches to CameraMove.
		if (curControlMode == ControlModeType.CameraMove)
		{
			curControlMode = ControlModeType.ModelMove;
			toastMessageController.SetText(GetXmlString(8), GetXmlString(11), 2.0f);
			labelControlModeCurrent.gameObject.GetComponent<PoserFixedString>().SetText(9);
			spriteControlModeIcon.spriteName = "Img_PoserUI_Icon_CharacterMove01";
			spriteControlModeIcon.MakePixelPerfect();

			// Only a selected human model has its selection set to follow the mode. Horses and
			// dragons are left unchanged.
			if (curSelectedModel != null)
			{
				curSelectedModel.SelectAll(true);
			}
		}
		else
		{
			curControlMode = ControlModeType.CameraMove;
			toastMessageController.SetText(GetXmlString(8), GetXmlString(12), 2.0f);
			labelControlModeCurrent.gameObject.GetComponent<PoserFixedString>().SetText(10);
			spriteControlModeIcon.spriteName = "Img_PoserUI_Icon_CameraMove01";
			spriteControlModeIcon.MakePixelPerfect();

			if (curSelectedModel != null)
			{
				curSelectedModel.SelectAll(false);
			}
		}
	}

	/// <summary>
	/// Linear scan that returns the first vehicle whose uniqueID matches, or null if none match. If
	/// IDs repeat, the earliest entry in the list wins. The lookups below follow the same pattern.
	/// </summary>
	public PoserVehicleController GetVehicleController(int _uniqueID)
	{
		for (int i = 0; i < myLoadedVehicleList.Count; ++i)
		{
			if (myLoadedVehicleList[i].uniqueID == _uniqueID)
			{
				return myLoadedVehicleList[i];
			}
		}

		return null;
	}

	public PoserDragonController GetDragonController(int _uniqueID)
	{
		for (int i = 0; i < myLoadedDragonList.Count; ++i)
		{
			if (myLoadedDragonList[i].uniqueID == _uniqueID)
			{
				return myLoadedDragonList[i];
			}
		}

		return null;
	}

	public poserHorseController GetHorseController(int _uniqueID)
	{
		for (int i = 0; i < myLoadedHorseList.Count; ++i)
		{
			if (myLoadedHorseList[i].uniqueID == _uniqueID)
			{
				return myLoadedHorseList[i];
			}
		}

		return null;
	}

	public poserPropController GetPropController(int _uniqueID)
	{
		for (int i = 0; i < myLoadedPropList.Count; ++i)
		{
			if (myLoadedPropList[i].uniqueID == _uniqueID)
			{
				return myLoadedPropList[i];
			}
		}

		return null;
	}

	public poserModelController GetModelController(int _uniqueID)
	{
		for (int i = 0; i < myLoadedModelList.Count; ++i)
		{
			if (myLoadedModelList[i].uniqueID == _uniqueID)
			{
				return myLoadedModelList[i];
			}
		}

		return null;
	}

	public PoserFolderController GetFolderController ( int _uniqueID)
	{
		for ( int i = 0; i < myLoadedFolderList.Count; ++i)
		{
			// Folders are matched on the UniqueID member instead of uniqueID.
			if (myLoadedFolderList[i].UniqueID == _uniqueID)
			{
				return myLoadedFolderList[i];
			}
		}

		return null;
	}
}
