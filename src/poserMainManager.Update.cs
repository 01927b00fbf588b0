using UnityEngine;

#if UNITY_IOS
using UnityEngine.iOS;
#endif


using CodeStage.AntiCheat.ObscuredTypes;

public partial class poserMainManager : MonoBehaviour {

	#region 터치 시작/끝 처리.

	public void endScaleVehicle(Vector3 _prevValue)
	{
		if(curSelectedVehicle != null)
		{
			AddWork_ScaleVehicle(curSelectedVehicle.uniqueID, _prevValue, curSelectedVehicle.transform.localScale);
		}
	}

	public void endMoveVehicle(Vector3 _prevValue, Vector3 _prevRotation)
	{
		if(curSelectedVehicle != null)
		{
			AddWork_MoveVehicle(curSelectedVehicle.uniqueID, _prevValue, curSelectedVehicle.transform.position, _prevRotation, curSelectedVehicle.transform.eulerAngles);
		}
	}

	public void endScaleHorse(Vector3 _prevValue)
	{
		if(curSelectedHorse != null)
		{
			AddWork_ScaleHorse(curSelectedHorse.uniqueID, _prevValue, curSelectedHorse.transform.localScale);
		}
	}

	public void endMoveHorse(Vector3 _PrevValue, Vector3 _PrevRotation)
	{
		if(curSelectedHorse != null)
		{
			AddWork_MoveHorse(curSelectedHorse.uniqueID, _PrevValue, 
				curSelectedHorse.transform.position, _PrevRotation, curSelectedHorse.transform.eulerAngles);
		}
	}

	public void endMoveModel(Vector3 _PrevValue, Vector3 _PrevRotation)
	{
		if(curSelectedModel!= null)
		{
			AddWork_MoveModel(curSelectedModel.uniqueID, _PrevValue, 
				curSelectedModel.transform.position, _PrevRotation, curSelectedModel.transform.eulerAngles);
		}
	}

	public void endMoveModel()
	{
		int curSelectedType = myModels_UISelector.GetSelectedCategory();

		if(curSelectedType == 0)
		{
			if(curSelectedModel!= null)
			{
				AddWork_MoveModel(curSelectedModel.uniqueID, prevMoveModelPos, 
					curSelectedModel.transform.position, curSelectedModel.transform.eulerAngles, curSelectedModel.transform.eulerAngles);
			}
		}
		else if(curSelectedType == 1)
		{
			if(curSelectedProp!= null)
			{
				AddWork_MoveGlobalProp(curSelectedProp.uniqueID, prevMoveModelPos, 
					curSelectedProp.transform.position);
			}
		}
		else if(curSelectedType == 2)
		{
			if(curSelectedHorse!= null)
			{
				AddWork_MoveHorse(curSelectedHorse.uniqueID, prevMoveModelPos, 
					curSelectedHorse.transform.position, curSelectedHorse.transform.eulerAngles, curSelectedHorse.transform.eulerAngles);
			}
		}
		else if(curSelectedType == 3)
		{
			if(curSelectedDragon!= null)
			{
				AddWork_MoveDragon(curSelectedDragon.uniqueID, prevMoveModelPos, 
					curSelectedDragon.transform.position, curSelectedDragon.transform.eulerAngles, curSelectedDragon.transform.eulerAngles);
			}
		}
	}

	#endregion

	public void ClosePopups()
	{
		if(modelPosePopupManager.gameObject.activeSelf)
		{
			modelPosePopupManager.onClickClose();
		}
		else if(myMainPropPopup.gameObject.activeSelf)
		{
			myMainPropPopup.onClickClose();
		}
		else if(myPopupUI_ModelSelector.gameObject.activeSelf)
		{
			myPopupUI_ModelSelector.closePopup();
		}
		else if(handPoseAndPropPopupManager.gameObject.activeSelf)
		{
			handPoseAndPropPopupManager.onClickClose();
		}
		else if(headPropPopupManager.gameObject.activeSelf)
		{
			headPropPopupManager.onClickClose();
		}
		else if(mySaveLoadPopup.gameObject.activeSelf)
		{
			mySaveLoadPopup.OnClickClose();
		}
		else if(StartPoseManager.gameObject.activeSelf)
		{
			StartPoseManager.OnClickClose();
		}
		else if(myColorPopup_skin.gameObject.activeSelf)
		{
			myColorPopup_skin.ClosePopup();
		}
		else if(myColorPopup_CompleteModel.gameObject.activeSelf)
		{
			myColorPopup_CompleteModel.ClosePopup();
		}
		else if(myColorPopup_prop.gameObject.activeSelf)
		{
			myColorPopup_prop.ClosePopup();
		}
		else if(myColorPopup_Animal.gameObject.activeSelf)
		{
			myColorPopup_Animal.ClosePopup();
		}
		else if(mainPopupManager.gameObject.activeSelf)
		{
			mainPopupManager.CloseButton();
		}
		else if(myShop.gameObject.activeSelf)
		{
			myShop.Close();
		}
        else if(shoePropPopupManager.gameObject.activeSelf)
        {
            shoePropPopupManager.onClickClose();
        }
	}

	void Update()
	{
		// popup이 열려있을때는 back 버튼을 막음.
		if(!privacyPolicyPopup.gameObject.activeSelf)
		{
			if(!startMenu.gameObject.activeSelf &&
				!modelPosePopupManager.gameObject.activeSelf && 
				!myMainPropPopup.gameObject.activeSelf && 
				!myPopupUI_ModelSelector.gameObject.activeSelf && 
				!handPoseAndPropPopupManager.gameObject.activeSelf && 
				!headPropPopupManager.gameObject.activeSelf &&
				!mySaveLoadPopup.gameObject.activeSelf && 
				!StartPoseManager.gameObject.activeSelf && 
				!popupManager.gameObject.activeSelf && 
				!myShop.gameObject.activeSelf && 
				!myColorPopup_skin.gameObject.activeSelf && 
				!myColorPopup_prop.gameObject.activeSelf && 
				!myColorPopup_Animal.gameObject.activeSelf && 
				!myColorPopup_CompleteModel.gameObject.activeSelf && 
				!mainPopupManager.gameObject.activeSelf &&
                !shoePropPopupManager.gameObject.activeSelf &&
				!FingerEditManager.gameObject.activeSelf &&
				!groupLayer3.gameObject.activeSelf)
			{
				if(popupsBG.activeSelf)
				{
					popupsBG.SetActive(false);
				}

				if(popupsBG2.activeSelf)
				{
					popupsBG2.SetActive(false);
				}

				if(Input.GetKeyUp(KeyCode.Escape)==true)
				{
					if( modelSubMenuManager.isOpenPopup())
					{
						modelSubMenuManager.onClickCloseSubMenu();
					}
					else
					{
						OnClickOpenMenu();
					}
					
				}
			}
		}

        if (isTouchDown() == true)
        {
            isTouchUpFlag = false;
            m_curFPS = m_maxFPS;
            updateTouchDown();
        }

		if(bCheckModeUnselectJoint)
		{
			dtSelectJoint += Time.deltaTime;
		}
		
		if(isMultiTouchMode() == true)
		{
			isTwoTouchGesture = true;
		}
		
		if(isTouchUp() == true)
		{
			reserveReleaseTouchLock = true;
			if(isTouchLock == false)
			{
				if( isReleaseUI() == false )
				{
					if(isTwoTouchGesture == false)
					{
						updateTouchUP_ModelControl();
					}
					else
					{
						updateTouchUP_TwoTouch();
					}
				}
			}
			
			isTouchUpFlag = true;
		}
		
	}

	#region DLC 구매 상태 확인 (Load Game등에서 사용됨.)

	public bool CheckDLC_FromSavedFile(int _slotNumber)
	{
		bool needLoadCostumePack = false;
		bool needLoadCollabPack = false;

		bool needLoadDragonPack = false;
		bool needLoadHorsePack = false;
		bool needLoadFantasyPack = false;
		bool needLoadVehiclePack = false;
		bool needLoadArmorPack = false;

		StartLoadingIndicator();

		// Comment : 모델/말/용/탈것의 개수가 1개 이상일 경우 해당 DLC Download가 필요하다.
		int modelsNumber = ObscuredPrefs.GetInt(string.Format("{0}_ModelNum", _slotNumber), 0);		
		int horseModelNumber = ObscuredPrefs.GetInt(string.Format("{0}_HorseModelNum", _slotNumber),0);
		int dragonModelNumber = ObscuredPrefs.GetInt(string.Format("{0}_DragonModelNum",  _slotNumber),0);
		int vehicleNumber = ObscuredPrefs.GetInt(string.Format("{0}_VehicleModelNum",  _slotNumber),0);

		if(horseModelNumber>0) needLoadHorsePack = true;
		if(dragonModelNumber>0) needLoadDragonPack = true;
		if(vehicleNumber>0) needLoadVehiclePack = true;

		for(int modelIndex = 0; modelIndex < modelsNumber; modelIndex++)
		{
			// Comment : 모델에 DLC 의상을 입히고 있을때 해당 DLC Download가 필요하다.
			int modelID = ObscuredPrefs.GetInt(string.Format("{0}_{1}_model_ModelID", _slotNumber, modelIndex), 0);			
			DLCAssetIndex currDLCIndex;
			if(isDLCModel(modelID, out currDLCIndex) == true)
			{
				if(currDLCIndex == DLCAssetIndex.eArmorPack1)
				{
					needLoadArmorPack = true;
				}
				else if(currDLCIndex == DLCAssetIndex.eCostumeModels1)
				{
					needLoadCostumePack = true;
				}
				else if(currDLCIndex == DLCAssetIndex.eCollaboration1)
				{
					needLoadCollabPack = true;
				}
			}

			// Comment : DLC Prop을 Right hand or Left hand에 가지고 있으면 DLC Download가 필요하다.
			int prop_lefthand_categoryID = ObscuredPrefs.GetInt(string.Format("{0}_{1}_model_prop_lefthand_category", _slotNumber, modelIndex), 0);
			int prop_righthand_categoryID = ObscuredPrefs.GetInt(string.Format("{0}_{1}_model_prop_righthand_category", _slotNumber, modelIndex), 0);
			if(prop_lefthand_categoryID == 1)
			{
				needLoadFantasyPack = true;
			}

			if(prop_righthand_categoryID == 1)
			{
				needLoadFantasyPack = true;
			}
		}
		
		// Comment : 월드의 Prop 중 DLC Prop이 있으면 DLC Download가 필요하다.
		int propsNumber = ObscuredPrefs.GetInt(string.Format("{0}_GlobalPropNum", _slotNumber), 0);
		
		for( int prop_Index = 0; prop_Index < propsNumber; prop_Index++)
		{
			int propCategory = ObscuredPrefs.GetInt(string.Format("{0}_{1}_globalProp_propCategory", _slotNumber, prop_Index), -1);
			if(propCategory == 4)
			{
				needLoadFantasyPack = true;
			}
		}

		reservedDownloadQueue.Clear();

		if(needLoadCostumePack == true && CheckDLCState(DLCAssetIndex.eCostumeModels1, false) == false)
		{
			reservedDownloadQueue.Add( (int)cReservedDownload.costumeModelDLC);
		}

		if(needLoadCollabPack == true && CheckDLCState(DLCAssetIndex.eCollaboration1, false) == false)
		{
			reservedDownloadQueue.Add( (int)cReservedDownload.collabDLC);
		}

		if(needLoadDragonPack == true && CheckDLCState(DLCAssetIndex.eDragonPack, false) == false)
		{
			reservedDownloadQueue.Add( (int)cReservedDownload.dragonDLC);
		}

		if(needLoadHorsePack == true && CheckDLCState(DLCAssetIndex.eHorsePack, false) == false)
		{
			reservedDownloadQueue.Add( (int)cReservedDownload.horseDLC);
		}

		if(needLoadArmorPack == true && CheckDLCState(DLCAssetIndex.eArmorPack1, false) == false)
		{
			reservedDownloadQueue.Add( (int)cReservedDownload.armorDLC);
		}

		if(needLoadVehiclePack == true && CheckDLCState(DLCAssetIndex.eVehiclePack1, false) == false)
		{
			reservedDownloadQueue.Add( (int)cReservedDownload.vehicleDLC);
		}

		if(needLoadFantasyPack == true && CheckDLCState(DLCAssetIndex.eFantasyPack, false) == false)
		{
			reservedDownloadQueue.Add( (int)cReservedDownload.fantasyDLC);
		}

		StopLoadingIndicator();

		if(reservedDownloadQueue.Count == 0)
		{
			return true;	// 필요한 DLC가 없다. 이 경우 Game Load가 바로 가능하다.
		}
		else
		{
			SetReserveAction(DLCAssetIndex.eNone, ReserveAfterDownloadState.eContinueDownload);
			reservedDownloadCursor = 0;
			reservedAction_SlotNum = _slotNumber;
			return false;   // 필요한 DLC들이 있다.
		}
	}


	#endregion
}
