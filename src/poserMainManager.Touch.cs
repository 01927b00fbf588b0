using UnityEngine;
using System.Collections.Generic;


public partial class poserMainManager : MonoBehaviour {
	
	#region MAIN TOUCH DOWN.UP METHODS
	
	public bool isTouchDown()
	{
		if ( Input.touchCount > 0 )
		{
			Touch theTouch = Input.touches[0];
			if ( theTouch.phase == TouchPhase.Began )
			{
				lastTouchPosition = theTouch.position;
				return true;
			}
		} 
		return false;
	}
	
	public bool isTouchUp()
	{
		if ( Input.touchCount > 0 )
		{
			Touch theTouch = Input.touches[0];
			if ( theTouch.phase == TouchPhase.Ended )
			{
				lastTouchPosition = theTouch.position;
				return true;
			}
		} 
		return false;
	}
	public bool isMultiTouchMode()
	{
		if(Input.touchCount > 1)
		{
			return true;
		}
		
		return false;
	}
	
	
	#endregion
	
	public void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			if(startMenu.gameObject.activeSelf == false)
			{
				SaveFile_AutoWorks();
			}
		}
	}
	
	
	void LateUpdate(){
		
		if(reserveReleaseTouchLock == true)
		{
			gestureCameraConroller.SetAllGestureLock(false);
			isTouchLock = false;
			
			reserveReleaseTouchLock = false;
			gestureCameraConroller.SetGetureLockTwoTouch(false);
		}
		
	}
	
	#region SCENE INITIALIZE METHODS
	
	void ClearHistoryBuffer()
	{
		
		myWorkHitoryList.Clear();
		curHistoryCursor = -1;
	}
	
	public void ResetAxisGuide()
	{
		mainJointController.AxisGuide.transform.parent =	null;
		mainJointController.SubAxisGuide.transform.parent = null;
		
		mainJointController.AxisGuide.SetActive(false);
		mainJointController.SubAxisGuide.SetActive(false);
		
	}
	
	void onProcessNewProject()
	{
		if(curSelectedHandProp != null)
		{
			curSelectedHandProp.SetSelect(false);
		}
		
		onClickCloseMainPopup();
		mainJointController.SetHideAll();
		myModels_UISelector.removeAll();
		
		for(int i = 0 ; i  < myLoadedHorseList.Count ; i++)
		{
			myLoadedHorseList[i].RemoveMe();
			Object.DestroyObject(myLoadedHorseList[i].gameObject);
		}
		
		myLoadedHorseList.Clear();
		
		
		for(int i = 0 ; i  < myLoadedDragonList.Count ; i++)
		{
			myLoadedDragonList[i].RemoveMe();
			Object.DestroyObject(myLoadedDragonList[i].gameObject);
		}
		
		myLoadedDragonList.Clear();
		
		for(int i = 0 ; i  < myLoadedModelList.Count ; i++)
		{
			myLoadedModelList[i].RemoveMe();
			Object.DestroyObject(myLoadedModelList[i].gameObject);
		}
		myLoadedModelList.Clear();
		
		
		for(int i = 0 ; i  < myLoadedPropList.Count ; i++)
		{
			myLoadedPropList[i].RemoveMe();
			Object.DestroyObject(myLoadedPropList[i].gameObject);
		}
		myLoadedPropList.Clear();
		
		for(int i = 0 ; i  < myLoadedVehicleList.Count ; i++)
		{
			myLoadedVehicleList[i].RemoveMe();
			Object.DestroyObject(myLoadedVehicleList[i].gameObject);
		}
		
		myLoadedVehicleList.Clear();
		
		
		ClearHistoryBuffer();
		
		curSelectedModel = null;
		curSelectedHorse = null;
		curSelectedProp = null;
		curSelectedDragon = null;
		curSelectedVehicle = null;
		
		gestureCameraConroller.ResetCameraFirst();
		
		cursorController.SetCursor(null);
		
		UniqueSeed = 0;
		curUniqueSeed_Prop=0;
		curUniqueSeed_Horse=0;
		curUniqueSeed_Dragon=0;
		curUniqueSeed_Vehicle=0;
		
		ShowUnderMainMenu(true);
	}
	
	
	
	
	
	
	#endregion
	
	
	#region POPUP MESSAGE CALLBACK METHODS
	
	public void OnPopupMessageYes(int _index)
	{
		modelSubMenuManager.onClickCloseSubMenu();
		
		if(_index == PopupManageMent_Type.p2_DeleteSelectedCharacter) // yes delete model
		{
			if(curSelectedHandProp != null)
			{
				curSelectedHandProp.SetSelect(false);
			}
			
			
			curSelectedHandProp = null;
			
			AddWork_DeleteModel(curSelectedModel.uniqueID, curSelectedModel);
			
			mainJointController.SetHideAll();
			curSelectedModel.RemoveMe();
			myModels_UISelector.DeleteIcon(0, curSelectedModel.uniqueID);
			myLoadedModelList.Remove(curSelectedModel);
			Object.DestroyObject(curSelectedModel.gameObject);
			curSelectedModel = null;
			
			cursorController.SetCursor(null);
			
			
			
		}
		else if(_index == PopupManageMent_Type.p9_DeleteSelectedGlobalProp)
		{
			AddWork_DeleteGlobalProp(curSelectedProp.uniqueID, curSelectedProp);
			
			mainJointController.SetHideAll();
			curSelectedProp.RemoveMe();
			myModels_UISelector.DeleteIcon(1, curSelectedProp.uniqueID);
			myLoadedPropList.Remove(curSelectedProp);
			Object.DestroyObject(curSelectedProp.gameObject);
			curSelectedProp = null;
			
			cursorController.SetCursor(null);
			
			
		}
		else if(_index == PopupManageMent_Type.p10_DeleteSelectedHorse)
		{
			
			mainJointController.SetHideAll();
			curSelectedHorse.RemoveMe();
			myModels_UISelector.DeleteIcon(2, curSelectedHorse.uniqueID);
			myLoadedHorseList.Remove(curSelectedHorse);
			Object.DestroyObject(curSelectedHorse.gameObject);
			curSelectedHorse = null;
			
			cursorController.SetCursor(null);
		}
		else if(_index == PopupManageMent_Type.p11_DeleteSelectedDragon)
		{
			mainJointController.SetHideAll();
			curSelectedDragon.RemoveMe();
			myModels_UISelector.DeleteIcon(3, curSelectedDragon.uniqueID);
			myLoadedDragonList.Remove(curSelectedDragon);
			Object.DestroyObject(curSelectedDragon.gameObject);
			curSelectedDragon = null;
			
			cursorController.SetCursor(null);
		}
		else if(_index == PopupManageMent_Type.p12_DeleteSelectedVehicle)
		{
			mainJointController.SetHideAll();
			curSelectedVehicle.RemoveMe();
			myModels_UISelector.DeleteIcon(4, curSelectedVehicle.uniqueID);
			myLoadedVehicleList.Remove(curSelectedVehicle);
			Object.DestroyObject(curSelectedVehicle.gameObject);
			curSelectedVehicle = null;
			
			cursorController.SetCursor(null);
		}
		else if(_index == PopupState.eResetModel)
		{
			AddWork_ResetDefaultPose(curSelectedModel.uniqueID, curSelectedModel);
			curSelectedModel.SetDefaultPose();
			
			curSelectedModel.SelectAll(false);
			curSelectedModel.ShowJointHighlight();
		}
		else if(_index == 5)
		{
			onProcessNewProject();
			onClickCloseMainPopup();
			
			if(IsPurchaseUser() == false)
			{
				myAdManager.ShowInterstitial();
			}
		}
		else if(_index == 6) // exit application
		{
			UnityEngine.Debug.Log("Open StartMenu - ExitApplication");
			SaveFile_AutoWorks();
			SaveFile_Setup();
			
			ClosePopups();
			
			OpenStartMenu();
		}
		else if(_index == 7) // save data
		{
			
			SaveFile_ProjectData(curSelectedSaveSlot);
		}
		else if(_index == 8) // delete data
		{
			DeleteProjectData(curSelectedSaveSlot);
			mySaveLoadPopup.RefreshAll();
		}
		else if(_index == 4) // load project
		{
			if(CheckDLC_FromSavedFile(curSelectedSaveSlot))
			{
				mySaveLoadPopup.gameObject.SetActive(false);
				
				LoadFile_ProjectData(curSelectedSaveSlot);
				
				
				toastMessageController.SetText(string.Empty, GetXmlString(15), 2.0f);
			}
			else
			{
				StartDownload_MultipleDLCs();
				
			}
			
			
			
			
		}
		
	}
	
	
	public void ToggleReverseDrag(int _value)
	{
		if(_value == 0)
		{
			myOptionData.bReverseDragMode = false;
		}
		else
		{
			myOptionData.bReverseDragMode = true;
		}
	}
	
	public void SetAA()
	{
		QualitySettings.antiAliasing = myOptionData.AAStep;
	}
	
	
	
	public void ToggleAntiAlias(int _value)
	{
		int _aaStep = 0;
		if(_value == 0)
		{
			_aaStep = 0;
		}
		else if(_value == 1)
		{
			_aaStep = 2;
		}
		else if(_value == 2)
		{
			_aaStep = 4;
		}
		
		myOptionData.AAStep =_aaStep;
		QualitySettings.antiAliasing = _aaStep;
		
	}
	
	public void ToggleUIMode(int _value)
	{
		myOptionData.DPI_Mode = _value;
		
		RefreshDPI();
	}
	
	public void RefreshDPI()
	{
		if(myOptionData.DPI_Mode == 0)
		{
			rotaionChecker.DPICurrent = 720;
			rotaionChecker.SetUIRoot();
		}
		else
		{
			rotaionChecker.DPICurrent = 960;
			rotaionChecker.SetUIRoot();
		}
	}
	
	public bool isIpadUser()
	{
		if(deviceName == string.Empty)
		{
			deviceName = SystemInfo.deviceName;
		}
		
		if(deviceName.Contains("iPad"))
		{
			return true;
		}
		
		return false;
	}
	
	public void ToggleShadow(int _value)
	{
		if(_value == 0)
		{
			QualitySettings.shadows= ShadowQuality.Disable;
			myOptionData.bHasShadow = false;
		}
		else
		{
			
			myOptionData.bHasShadow = true;
			QualitySettings.shadows = ShadowQuality.All;
		}
	}
	
	public void OnPopupMessageNo(int _index)
	{
		if(_index == PopupManageMent_Type.p2_DeleteSelectedCharacter || _index == PopupState.eResetModel)
		{
			curSelectedModel.SelectAll(false);
			curSelectedModel.ShowJointHighlight();
		}
	}
	
	public void OnClickControlLight()
	{
		if(curSelectedModel != null)
		{
			curSelectedModel.SelectAll(false);
		}
		mainJointController.SetDataForLight(lightDirection, lightBack, new Vector3(45.0f,177.0f,0.0f), new Vector3(30.0f,1f,1f));
	}
	
	public void OnClickControlBackLight()
	{
		
	}
	
	public void OnClickControlCamera()
	{
		if(curSelectedModel != null)
		{
			curSelectedModel.SelectAll(false);
		}
		mainJointController.SetDataForCamera(GetXmlString(123), gestureCameraConroller.gameObject, new Vector3(0.0f,180.0f,0.0f));
	}
	
	public void OnClickScreenRotate()
	{
		myOptionData.screen_rot++;
		if(myOptionData.screen_rot > 3.0f)
		{
			myOptionData.screen_rot = 1.0f;
			
		}
		if(myOptionData.screen_rot == 1.0f)
		{
			rotaionChecker.LockPortrait();
		}
		else if(myOptionData.screen_rot == 2.0f)
		{
			rotaionChecker.LockLandscapeLeft();
		}
		else if(myOptionData.screen_rot == 3.0f)
		{
			rotaionChecker.LockLandscapeRight();
		}
	}
	
	public bool isModelMoveMode()
	{
		if(curControlMode == ControlModeType.ModelMove)
		{
			return true;
		}
		
		return false;
	}
	
	#endregion
	
	#region DESELECT METHODS
	
	public void DeselectJoint()
	{
		CloseWingEditMode();
		
		if(curSelectedHandProp != null)
		{
			curSelectedHandProp.SetSelect(false);
		}
		
		if(curSelectedDragon != null)
		{
			
			curSelectedDragon.SelectAll(false);
		}
		if(curSelectedVehicle != null)
		{
			
			curSelectedVehicle.SelectAll(false);
		}
		
		if(curSelectedModel != null)
		{
			curSelectedModel.SelectAll(false);
			
			
		}
		
		if(curSelectedProp != null)
		{
			curSelectedProp.SetSelect(false);
			
		}
		
		if(curSelectedHorse != null)
		{
			curSelectedHorse.SelectAll(false);
		}
		
		
		
		mainJointController.SetHideAll();
	}
	
	
	
	public void OpenStartMenu()
	{
		startMenu.UpdateLoginSprite(userAccountManager.isConnected);
		startMenu.Open();
	}
	
	
	
	#endregion
	
	#region MAIN POPUP METHODS
	public void OnClickOpenMenu()
	{
		mainPopupManager.OpenPopup(0);
	}
	
	
	
	public void onClickOpenOption()
	{
		
	}
	
	public void onClickExitApplication()
	{
		popupManager.InitPopup(6, GetXmlString(4),  GetXmlString(18), 0);
	}
	
	public void onClickContact()
	{
		
	}
	
	public void onClickPurchasePro()
	{
		ClosePopups();
		OpenShop();
	}
	
	public void onClickRestore()
	{
		
		PoserBillingManager.instance.Restore();
	}
	
	public void onClickNewProject()
	{
		popupManager.InitPopup(5, GetXmlString(4),  GetXmlString(19), 0);
		
	}
	
	public void onClickCloseMainPopup()
	{
		mainPopupManager.gameObject.SetActive(false);
	}
	
	
	#endregion
	
	#region TOUCH HOLDER METHODS
	
	public void setTouchUP_SelectProp(poserPropController _prop)
	{
		DeselectJoint();
		
		if(_prop.propType == PoserPropsType.none)
		{
			SetSelectProp(_prop.uniqueID ,false, true);
		}
		else
		{
			curSelectedHandProp = _prop;
			_prop.SetSelect(true);
			
			SetSelectModel(_prop.parentModelUniqueID, false);
			
			mainJointController.SetDataForHandProps(_prop);
		}
	}
	
	public void DeselectAllProp()
	{
		if(curSelectedProp != null)
		{
			curSelectedProp.SetSelect(false);
		}
		
		if(curSelectedHandProp != null)
		{
			curSelectedHandProp.SetSelect(false);
		}
		
		for(int i = 0 ; i < myLoadedPropList.Count; i++)
		{
			myLoadedPropList[i].SetSelect(false);
			
		}
	}
	
	
	public void StartLoadingIndicator()
	{
		progressObject.SetActive(true);
		
		#if UNITY_EDITOR
		#elif UNITY_ANDROID
			Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
			Handheld.StartActivityIndicator();
		#endif
		
	}
	
	
	
	public void StopLoadingIndicator()
	{
		progressObject.SetActive(false);
		Handheld.StopActivityIndicator();
	}
	
	public void DeselectHorseJoint()
	{
		
	}
	
	public void setTouchUP_SelectVehicle(PoserHighlightController _joint)
	{
		DeselectAllProp();
		
		GameObject parent = _joint.myParent;
		int uniqueID = parent.GetComponent<PoserVehicleController>().uniqueID;
		int jointID = _joint.myPartsIndex;
		
		
		if(curTouchModelUniqID != uniqueID || curTouchJointID != jointID || curTouchType != (int)PoserControlType.eVehicle)
		{
			return;	
		}
		
		
		
		SetSelectVehicle(uniqueID);
		
		curSelectedVehicle.SetSelectJoint(jointID);
		
		string name = curSelectedVehicle.GetSelectedJointName();
		GameObject joint = curSelectedVehicle.GetSelectedJoint();
		
		
		mainJointController.SetDataVehicleJoint(curSelectedVehicle.uniqueID, name, joint , curSelectedVehicle.gameObject);
	}
	
	public void setTouchUP_SelectDragon(PoserHighlightController _joint)
	{
		DeselectAllProp();
		
		GameObject parent = _joint.myParent;
		int uniqueID = parent.GetComponent<PoserDragonController>().uniqueID;
		int jointID = _joint.myPartsIndex;
		
		
		if(curTouchModelUniqID != uniqueID || curTouchJointID != jointID || curTouchType != (int)PoserControlType.eDragon)
		{
			return;	
		}
		
		
		
		SetSelectDragon(uniqueID);
		
		curSelectedDragon.SetSelectJoint(jointID);
		
		string name = curSelectedDragon.GetSelectedJointName();
		GameObject joint = curSelectedDragon.GetSelectedJoint();
		
		GameObject mirrorJoint = curSelectedDragon.GetSelectedMirrorJoint();
		
		
		mainJointController.SetDataDragonJoint(curSelectedDragon.uniqueID,name, joint, mirrorJoint, curSelectedDragon.gameObject);
	}
	
	
	public void setTouchUP_SelectHorse(PoserHighlightController _joint)
	{
		DeselectAllProp();
		
		GameObject parent = _joint.myParent;
		int uniqueID = parent.GetComponent<poserHorseController>().uniqueID;
		int jointID = _joint.myPartsIndex;
		
		
		if(curTouchModelUniqID != uniqueID || curTouchJointID != jointID || curTouchType != (int)PoserControlType.eHorse)
		{
			return;	
		}
		
		
		
		SetSelectHorse(uniqueID);
		
		curSelectedHorse.SetSelectJoint(jointID);
		
		string name = curSelectedHorse.GetSelectedJointName();
		GameObject joint = curSelectedHorse.GetSelectedJoint();
		
		GameObject mirrorJoint = curSelectedHorse.GetSelectedMirrorJoint();
		
		
		mainJointController.SetDataHorseJoint(curSelectedHorse.uniqueID,name, joint, mirrorJoint, curSelectedHorse.gameObject);
		
	}
	
	
	public void setTouchUP_SelectModel(PoserHighlightController _joint )
	{
		DeselectAllProp();
		
		GameObject parent = _joint.myParent;
		int uniqueID = parent.GetComponent<poserModelController>().uniqueID;
		int jointID = _joint.myPartsIndex;
		
		
		if(curTouchModelUniqID != uniqueID || curTouchJointID != jointID || curTouchType != (int)PoserControlType.eModel)
		{
			return;	
		}
		
		if(isFingerEditMode == true)
		{
			if(curSelectedModel.uniqueID != uniqueID)
			{
				return;
			}
			
			string _jointName = curSelectedModel.GetJointName(jointID);
			
			int _detectedHandSide = -1;
			
			if(_jointName.Contains("LeftHand"))
			{
				_detectedHandSide = 0;
				
				if(curSelectedHandSide != 0)
				{
					return;
				}
				
				
			}
			
			if(_jointName.Contains("RightHand"))
			{
				_detectedHandSide = 1;
				
				if(curSelectedHandSide != 1)
				{
					return;
				}
				
			}
			
			if(_detectedHandSide == -1)
			{
				return;
			}
		}
		
		SetSelectModel(uniqueID, false);
		
		curSelectedModel.SetSelectJoint(jointID);
		
		string name = curSelectedModel.GetSelectedJointName();
		// the hand that the hand-pose popup and the finger editor work on
		curSelectedHandSide = name.Contains("LeftHand") ? 0 : (name.Contains("RightHand") ? 1 : -1);
		GameObject joint = curSelectedModel.GetSelectedJoint();
		
		GameObject subJoint = curSelectedModel.GetSelectedSubJoint();
		
		
		
		
		GameObject mirrorJoint = curSelectedModel.GetSelectedMirrorJoint();
		GameObject mirrorSubJoint = curSelectedModel.GetSelectedMirrorSubJoint();
		
		Vector3 subForceUp = Vector3.up;
		
		float subForceValue = curSelectedModel.GetSubJointForceValue();
		
		if(joint.name.Contains("RightFoot"))
		{
			subJoint = curSelectedModel.GetToeJoint(1);
			
			mirrorSubJoint = curSelectedModel.GetToeJoint(0);
			
			subForceUp = Vector3.right;
			subForceValue = 0.0f;
			
			curSelectedModel.SetSelectShoe(false,0);
			curSelectedModel.SetSelectShoe(true,1);
		}
		else if(joint.name.Contains("LeftFoot"))
		{
			subJoint = curSelectedModel.GetToeJoint(0);
			
			mirrorSubJoint = curSelectedModel.GetToeJoint(1);
			
			subForceUp = Vector3.right;
			subForceValue = 0.0f;
			
			curSelectedModel.SetSelectShoe(false,1);
			curSelectedModel.SetSelectShoe(true,0);
		}
		
		
		mainJointController.SetData(curSelectedModel.uniqueID,name, joint, subJoint, mirrorJoint, subForceValue, mirrorSubJoint, subForceUp);
	}
	
	
	
	public void updateTouchUP_ModelControl()
	{
		if(curTouchModelUniqID == -1 && curTouchJointID == -1)
		{
			if(dtSelectJoint <= 0.2f && bCheckModeUnselectJoint == true )
			{
				if(isHideAllUI == true)
				{
					UICamera.mainCamera.enabled = true;
					isHideAllUI = false;
					return;
				}
				
				Vector3 _curPos = GetMainTouchPosition();
				
				if(Vector3.Distance(ptUnselectStartPos , _curPos) < 10.0f)
				{
					DeselectJoint();
					mainJointController.SetHideAll();
				}
				
				
			}
			
			return;
		}
		
		
		LayerMask zLayerMask = (1 << 30);
		Ray zRay = Camera.main.ScreenPointToRay( GetMainTouchPosition());
		RaycastHit zHit;
		
		
		if(	Physics.Raycast(zRay , out zHit , Mathf.Infinity , zLayerMask)	)
		{
			
			
			if(isHideAllUI == false)
			{
				#region COMPONENT DETECTOR
				if(  zHit.collider.gameObject.GetComponent<PoserHighlightController>() != null)
				{
					if(zHit.collider.gameObject.GetComponent<PoserHighlightController>().myParent.GetComponent<poserModelController>() != null)
					{
						setTouchUP_SelectModel(zHit.collider.gameObject.GetComponent<PoserHighlightController>());
					}
					else if(zHit.collider.gameObject.GetComponent<PoserHighlightController>().myParent.GetComponent<PoserDragonController>() != null)
					{
						setTouchUP_SelectDragon(zHit.collider.gameObject.GetComponent<PoserHighlightController>());
					}
					else if(zHit.collider.gameObject.GetComponent<PoserHighlightController>().myParent.GetComponent<PoserVehicleController>() != null)
					{
						setTouchUP_SelectVehicle(zHit.collider.gameObject.GetComponent<PoserHighlightController>());
					}
					else
					{
						
						
						setTouchUP_SelectHorse(zHit.collider.gameObject.GetComponent<PoserHighlightController>());
					}
					
				}
				else if(  zHit.collider.gameObject.GetComponent<poserPropController>() != null)
				{
					if(isFingerEditMode == false)
					{
						setTouchUP_SelectProp(zHit.collider.gameObject.GetComponent<poserPropController>());
					}
					
					
				}
				else if(  zHit.collider.gameObject.transform.parent.gameObject.GetComponent<poserPropController>() != null)
				{
					if(isFingerEditMode == false)
					{
						setTouchUP_SelectProp(zHit.collider.gameObject.transform.parent.gameObject.GetComponent<poserPropController>());
					}
					
					
				}
				#endregion
				
				
			}
			else
			{
				
				if(dtSelectJoint <= 0.1f)
				{
					UICamera.mainCamera.enabled = true;
					isHideAllUI = false;
					
					return;
				}
				
			}
			
			
			
		}
			else
			{
				#region TOUCH EMPTY DISTANCE MEASURE
				if(dtSelectJoint <= 0.1f && bCheckModeUnselectJoint == true )
				{
					if(isHideAllUI == true)
					{
						UICamera.mainCamera.enabled = true;
						isHideAllUI = false;
						return;
					}
					DeselectJoint();
				}
				
				#endregion
			}
		
		
		
		
	}
	
	public void updateTouchUP_TwoTouch()
	{
		
	}
	
	
	public bool isTouchDownOnSkirt()
	{
		for(int i = 0 ; i < myLoadedModelList.Count ; i++)
		{
			if(myLoadedModelList[i].isTouchDownSkirt() == true)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void updateTouchDown()
	{
		bCheckModeUnselectJoint = false;
		curTouchModelUniqID = -1;
		curTouchJointID = -1;
		curTouchType = -1;
		
		ptUnselectStartPos = Vector3.zero;
		
		isTwoTouchGesture = false;
		
		
		bool _bTouchclothShape = false;
		
		if(skirtDragModeOn == true)
		{
			_bTouchclothShape = isTouchDownOnSkirt();
		}
		
		
		
		
		if(isTouchUI()  || _bTouchclothShape == true)
		{
			gestureCameraConroller.SetAllGestureLock(true);
			isTouchLock = true;
			
		}
		else
		{
			if(curControlMode == ControlModeType.ModelMove)
			{
				gestureCameraConroller.SetGetureLockTwoTouch(true);
			}
			else
			{
				gestureCameraConroller.SetGetureLockTwoTouch(false);
			}
			
			LayerMask zLayerMask = (1 << 30);
			Ray zRay = Camera.main.ScreenPointToRay( GetMainTouchPosition());
			RaycastHit zHit;
			
			if(	Physics.Raycast(zRay , out zHit , Mathf.Infinity , zLayerMask)	)
			{
				if(  zHit.collider.gameObject.GetComponent<PoserHighlightController>() != null)
				{
					GameObject _parent = zHit.collider.gameObject.GetComponent<PoserHighlightController>().myParent;
					
					int _index = zHit.collider.gameObject.GetComponent<PoserHighlightController>().myPartsIndex;
					
					if(_parent.GetComponent<poserModelController>() != null)
					{
						curTouchModelUniqID = _parent.GetComponent<poserModelController>().uniqueID;
						curTouchJointID = _index;
						curTouchType = (int)PoserControlType.eModel;
					}
					else if(_parent.GetComponent<poserHorseController>() != null)
					{
						curTouchModelUniqID = _parent.GetComponent<poserHorseController>().uniqueID;
						curTouchJointID = _index;
						curTouchType = (int)PoserControlType.eHorse;
					}
					else if(_parent.GetComponent<PoserDragonController>() != null)
					{
						curTouchModelUniqID = _parent.GetComponent<PoserDragonController>().uniqueID;
						curTouchJointID = _index;
						curTouchType = (int)PoserControlType.eDragon;
					}
					else if(_parent.GetComponent<PoserVehicleController>() != null)
					{
						curTouchModelUniqID = _parent.GetComponent<PoserVehicleController>().uniqueID;
						curTouchJointID = _index;
						curTouchType = (int)PoserControlType.eVehicle;
					}
				}
				else if(  zHit.collider.gameObject.GetComponent<poserPropController>() != null)
				{
					if(zHit.collider.gameObject.GetComponent<poserPropController>().propType == PoserPropsType.none)
					{
						curTouchModelUniqID = zHit.collider.gameObject.GetComponent<poserPropController>().uniqueID;
					}
					else
					{
						curTouchModelUniqID = zHit.collider.gameObject.GetComponent<poserPropController>().parentModelUniqueID;
						
						if(zHit.collider.gameObject.GetComponent<poserPropController>().propType == PoserPropsType.leftHand)
						{
							curTouchJointID = 0;
						}
						else
						{
							curTouchJointID = 1;
						}
					}
					
					
				}
				else if(  zHit.collider.gameObject.transform.parent.gameObject.GetComponent<poserPropController>() != null)
				{
					if(zHit.collider.gameObject.transform.parent.gameObject.GetComponent<poserPropController>().propType == PoserPropsType.none)
					{
						curTouchModelUniqID = zHit.collider.gameObject.transform.parent.gameObject.GetComponent<poserPropController>().uniqueID;
					}
					else
					{
						curTouchModelUniqID = zHit.collider.gameObject.transform.parent.gameObject.GetComponent<poserPropController>().parentModelUniqueID;
						if(zHit.collider.gameObject.transform.parent.gameObject.GetComponent<poserPropController>().propType == PoserPropsType.leftHand)
						{
							curTouchJointID = 0;
						}
						else
						{
							curTouchJointID = 1;
						}
					}
					
					
				}
			}
			else
			{
				bCheckModeUnselectJoint = true;
				dtSelectJoint = 0.0f;
				ptUnselectStartPos = GetMainTouchPosition();
			}
		}
	}
	#endregion
	
	#region TOUCH END WRITE WORK METHODS
	
	public void startMoveModel()
	{
		
		if(myModels_UISelector.GetSelectedCategory() == 0)
		{
			if(curSelectedModel != null)
			{
				prevMoveModelPos = curSelectedModel.transform.position;
			}
		}
		else if(myModels_UISelector.GetSelectedCategory() == 1)
		{
			if(curSelectedProp != null)
			{
				prevMoveModelPos = curSelectedProp.transform.position;
			}
		}
		else if(myModels_UISelector.GetSelectedCategory() == 2)
		{
			if(curSelectedHorse != null)
			{
				prevMoveModelPos = curSelectedHorse.transform.position;
			}
		}
		else if(myModels_UISelector.GetSelectedCategory() == 3)
		{
			if(curSelectedDragon != null)
			{
				prevMoveModelPos = curSelectedDragon.transform.position;
			}
		}
		else if(myModels_UISelector.GetSelectedCategory() == 4)
		{
			if(curSelectedVehicle != null)
			{
				prevMoveModelPos = curSelectedVehicle.transform.position;
			}
		}
	}
	
	public void endMoveHandProp(int _uniqueID ,int _handSide, Vector3 _PrevValue , Vector3 _ChangedValue)
	{
		AddWork_MoveHandProp(_uniqueID ,_handSide, _PrevValue, _ChangedValue);
		
	}
	
	public void endRotHandProp(int _uniqueID,int _handSide, Vector3 _PrevValue , Vector3 _ChangedValue)
	{
		AddWork_RotHandProp(_uniqueID ,_handSide, _PrevValue, _ChangedValue);
		
	}
	
	
	
	public void endScaleHandProp(int _uniqueID ,int _handSide, Vector3 _PrevValue , Vector3 _ChangedValue)
	{
		AddWork_ScaleHandProp(_uniqueID ,_handSide,_PrevValue, _ChangedValue);
		
	}
	
	
	public void endMoveProp(int _uniqueID , Vector3 _PrevValue , Vector3 _ChangedValue)
	{
		AddWork_MoveGlobalProp(_uniqueID, _PrevValue, _ChangedValue);
		
	}
	
	
	public void endScaleProp(int _uniqueID , Vector3 _PrevValue , Vector3 _ChangedValue)
	{
		AddWork_ScaleGlobalProp(_uniqueID, _PrevValue, _ChangedValue);
		
	}
	
	
	public void endRotProp(int _uniqueID , Vector3 _PrevValue , Vector3 _ChangedValue)
	{
		AddWork_RotGlobalProp(_uniqueID, _PrevValue, _ChangedValue);
		
	}
	
	#endregion
	
	public void endScaleModel(Vector3 _prevValue)
	{
		if(curSelectedModel != null)
		{
			AddWork_ScaleModel(curSelectedModel.uniqueID, _prevValue, curSelectedModel.transform.localScale);
		}
	}
	public void endScaleDragon(Vector3 _prevValue)
	{
		if(curSelectedDragon != null)
		{
			AddWork_ScaleDragon(curSelectedDragon.uniqueID, _prevValue, curSelectedDragon.transform.localScale);
		}
	}
	public void endMoveDragon(Vector3 _PrevValue, Vector3 _PrevRotation)
	{
		if(curSelectedDragon != null)
		{
			AddWork_MoveDragon(curSelectedDragon.uniqueID, _PrevValue,
				curSelectedDragon.transform.position, _PrevRotation,
				curSelectedDragon.transform.eulerAngles);
		}
	}
}
