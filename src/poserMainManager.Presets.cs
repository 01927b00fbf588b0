using System;
using System.Buffers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using AlmostEngine.Screenshot;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

public partial class poserMainManager : MonoBehaviour
{
    #region OPTION_TYPE
    public void LoadFile_Setup()
    {
        myOptionData.FOV =
            ObscuredPrefs.GetFloat("CameraFOV", 30f);
        myOptionData.bHasShadow =
            ObscuredPrefs.GetBool("ShadowNew", false);
        myOptionData.sliderPower =
            ObscuredPrefs.GetFloat("SliderForce", 5f);
        myOptionData.sliderAcce =
            ObscuredPrefs.GetFloat("SliderAcce", 1.7f);
        myOptionData.cntRunApp =
            ObscuredPrefs.GetInt("CountRuntime", 1);
        myOptionData.bReverseDragMode =
            ObscuredPrefs.GetBool("ReverseDrag", true);
        myOptionData.AAStep =
            ObscuredPrefs.GetInt("curAntiAlias", 0);
        myOptionData.DPI_Mode =
            ObscuredPrefs.GetInt("curUIMode_DPI", 0);
        myOptionData.screen_rot =
            ObscuredPrefs.GetFloat("curScreen_Rot", 1f);
        QualitySettings.antiAliasing = myOptionData.AAStep;
        if (myOptionData.bHasShadow == true)
            instance.ToggleShadow(1);
        else
            instance.ToggleShadow(0);
        Camera.main.fieldOfView = myOptionData.FOV;
        if (isIpadUser())
            myOptionData.DPI_Mode = 1;

        int iTempLanguage = ObscuredPrefs.GetInt("curLanguage_new", -1);
        // Language
        if (iTempLanguage == -1)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Korean:
                    myOptionData.curLanguage = poserLanguage.Korean;
                    break;
                case SystemLanguage.Japanese:
                    myOptionData.curLanguage = poserLanguage.Japanese;
                    break;
                case SystemLanguage.ChineseSimplified:
                    myOptionData.curLanguage = poserLanguage.ChineseSimplified;
                    break;
                case SystemLanguage.ChineseTraditional:
                    myOptionData.curLanguage = poserLanguage.ChineseTraditional;
                    break;
                case SystemLanguage.Indonesian:
                    myOptionData.curLanguage = poserLanguage.Indonesian;
                    break;
                case SystemLanguage.Russian:
                    myOptionData.curLanguage = poserLanguage.Russian;
                    break;
                case SystemLanguage.German:
                    myOptionData.curLanguage = poserLanguage.German;
                    break;
                case SystemLanguage.Spanish:
                    myOptionData.curLanguage = poserLanguage.Spanish;
                    break;
                case SystemLanguage.Portuguese:
                    myOptionData.curLanguage = poserLanguage.Portuguese;
                    break;
                case SystemLanguage.French:
                    myOptionData.curLanguage = poserLanguage.French;
                    break;
                case SystemLanguage.Polish:
                    myOptionData.curLanguage = poserLanguage.Polish;
                    break;
                case SystemLanguage.Vietnamese:
                    myOptionData.curLanguage = poserLanguage.Vietnamese;
                    break;
                case SystemLanguage.Arabic:
                    myOptionData.curLanguage = poserLanguage.Arabic;
                    break;
                case SystemLanguage.Hungarian:
                    myOptionData.curLanguage = poserLanguage.Hungary;
                    break;
                case SystemLanguage.Finnish:
                    myOptionData.curLanguage = poserLanguage.Finland;
                    break;
                default:
                    myOptionData.curLanguage = poserLanguage.English;
                    break;
            }
        }
        else
        {
            myOptionData.curLanguage = (poserLanguage)iTempLanguage;
        }
        RefreshAllText();
    }
    public void SetDefaultOption()
    {
        Camera.main.fieldOfView = 30;
        instance.ToggleShadow(1);
        myOptionData.sliderPower = 5f;
        myOptionData.sliderAcce = 1.7f;
        myOptionData.resolutionType = 0;
        myOptionData.FOV = 30f;
        myOptionData.bReverseDragMode = false;
        SaveFile_Setup();
    }
    #endregion

    #region OPTION_CALLBACK

    #endregion

    #region MYPOSE_UI_TYPE
    public void SetFingerEditMode(bool _bOn)
    {
        isFingerEditMode = _bOn;
    }
    public poserFingerPresetController GetHandPosePreset(int _modelIndex, int _handIndex)
    {
        int idx = _modelIndex;
        if (_modelIndex == 5)
        {
            idx = 4;
        }
        else if (_modelIndex == 6 || _modelIndex == 7)
        {
            idx = 1;
        }
        else if (_modelIndex == 8)
        {
            idx = 3;
        }
        else if (_modelIndex == 9 || _modelIndex == 20 ||
            _modelIndex == 21 || _modelIndex == 22 ||
            _modelIndex == 25 ||
            _modelIndex == 30 || _modelIndex == 31)
        {
            idx = 5;
        }
        else if (_modelIndex == 10 ||
            _modelIndex == 18 || _modelIndex == 19 ||
            _modelIndex == 23 || _modelIndex == 24 ||
            _modelIndex == 26)
        {
            idx = 6;
        }
        else if (_modelIndex == 11)
        {
            idx = 7;
        }
        else if (_modelIndex == 12 ||
            _modelIndex == 15 || _modelIndex == 16 ||
            _modelIndex == 17)
        {
            idx = 0;
        }
        else if (_modelIndex == 13 || _modelIndex == 14)
        {
            idx = 1;
        }
        else if (_modelIndex == 27 || _modelIndex == 28 || _modelIndex == 29)
        {
            idx = 4;
        }
        return ModelHandsPosePreset[idx].GetHandPose(_handIndex);
    }

    public void VisibleUndoGroup(bool _bOn)
    {
        uiGroupWorkHistory.SetActive(_bOn);
    }
    public void ShowTopMainMenu(bool _bOn)
    {
        for (int i = 0; i < GroupTopButtons.Length; i++)
        {
            GroupTopButtons[i].SetActive(_bOn);
        }
    }
    public void ShowUnderMainMenu(bool _bOn)
    {
        underMainMenu.SetActive(_bOn);
        uiGroupWorkHistory.SetActive(_bOn);
    }
    public void CloseHandPresetPopup()
    {
        ShowUnderMainMenu(true);
        if (curSelectedHandSide == 0)
        {
            if (curSelectedModel.curLeftHandPose != prevHandIndex)
            {
                AddWork_ChangeHand(curSelectedModel.uniqueID,
                    curSelectedHandSide,
                    prevHandIndex,
                    curSelectedModel.curLeftHandPose);
            }
        }
        else
        {
            if (curSelectedModel.curRightHandPose != prevHandIndex)
            {
                AddWork_ChangeHand(curSelectedModel.uniqueID,
                curSelectedHandSide,
                prevHandIndex,
                curSelectedModel.curRightHandPose);
            }
        }
    }
    public void SetHandPoseInstant(int _handSide, int _handIndex)
    {
        int oldHand = -1;
        if (_handSide == 0)
        {
            if (curSelectedModel.curLeftHandPose == _handIndex)
                return;
            oldHand = curSelectedModel.curLeftHandPose;
            curSelectedModel.SetHandPresetLeft(_handIndex);
            AddWork_ChangeHand(curSelectedModel.uniqueID,
                _handSide, oldHand,
                curSelectedModel.curLeftHandPose);
        }
        else
        {
            if (curSelectedModel.curRightHandPose == _handIndex)
                return;
            oldHand = curSelectedModel.curRightHandPose;
            curSelectedModel.SetHandPresetRight(_handIndex);
            AddWork_ChangeHand(curSelectedModel.uniqueID,
                _handSide, oldHand,
                curSelectedModel.curRightHandPose);
        }
    }

    public void SetHandPropExtend(int _category, int _handPropIndex)
    {
        if (curSelectedModel == null)
        {
            toastMessageController.SetText(string.Empty,
                GetXmlString(5), 2f);
            return;
        }

        if (curSelectedHandSide == -1)
        {
            toastMessageController.SetText(string.Empty,
                GetXmlString(6), 2f);
            return;
        }

        if (curSelectedHandSide == 0)
        {
            if (curSelectedModel.myLeftHandController.curPropIndex == _handPropIndex && curSelectedModel.myLeftHandController.curCategory == _category)
                return;
            curSelectedModel.SetEquipProp(curSelectedHandSide,
            _category, _handPropIndex);
        }
        else
        {
            if (curSelectedModel.myRightHandController.curPropIndex == _handPropIndex && curSelectedModel.myRightHandController.curCategory == _category)
                return;
            curSelectedModel.SetEquipProp(curSelectedHandSide,
                _category, _handPropIndex);
        }
    }
    public void SetHandProp(int _category, int _handPropIndex)
    {
        if (curSelectedModel == null)
        {
            toastMessageController.SetText(string.Empty,
                GetXmlString(5), 2f);
            return;
        }
        if (curSelectedHandSide == -1)
        {
            toastMessageController.SetText(string.Empty,
                GetXmlString(6), 2f);
            return;
        }

        if (curSelectedHandSide == 0)
        {
            if (curSelectedModel.myLeftHandController.curPropIndex == _handPropIndex && curSelectedModel.myLeftHandController.curCategory == _category)
                return;
            curSelectedModel.SetEquipProp(curSelectedHandSide, _category, _handPropIndex);
        }
        else
        {
            if (curSelectedModel.myRightHandController.curPropIndex == _handPropIndex && curSelectedModel.myRightHandController.curCategory == _category)
                return;
            curSelectedModel.SetEquipProp(curSelectedHandSide, _category, _handPropIndex);
        }
    }
    public void SetHandPose(int _handIndex)
    {
        if (curSelectedModel == null)
        {
            toastMessageController.SetText(string.Empty,
                GetXmlString(5), 2f);
            return;
        }
        if (curSelectedHandSide == -1)
        {
            toastMessageController.SetText(string.Empty,
                GetXmlString(6), 2f);
            return;
        }

        if (curSelectedHandSide == 0)
        {
            if (curSelectedModel.curLeftHandPose == _handIndex)
                return;
            curSelectedModel.SetHandPresetLeft(_handIndex);
        }
        else
        {
            if (curSelectedModel.curRightHandPose == _handIndex)
                return;
            curSelectedModel.SetHandPresetRight(_handIndex);
        }
    }

    public void AcceptModelPreset(int _modelType)
    {
        if (_modelType == 0)
        {
            AddWork_PresetChange(curSelectedModel.uniqueID,
                                currentModelDataBuffer,
                                curSelectedModel);
        }
        else if (_modelType == 1)
        {
            AddWork_PresetChangeHorse(curSelectedHorse.uniqueID,
                                currentHorseDataBuffer,
                                curSelectedHorse);
        }
        else if (_modelType == 2)
        {
            AddWork_PresetChangeDragon(curSelectedDragon.uniqueID,
                                currentDragonDataBuffer,
                                curSelectedDragon);
        }
        SaveFile_AutoWorks();
    }
    public void CloseAnimationLayer(bool _bAccept)
    {
        if (curSelectedHorse != null)
        {
            curSelectedHorse.GetComponent<Animator>().enabled = false;
            if (_bAccept == false)
            {
                if (bPrevBackupAnimation == true)
                    curSelectedHorse.SetCopyPose(_prevAnimDataHorse, true);
            }
            else
            {
                if (bPrevBackupAnimation == true)
                {
                    curSelectedHorse.transform.localPosition
                        = _prevAnimDataHorse.Position;
                    curSelectedHorse.ResetRootTransform();
                }
            }
            bPrevBackupAnimation = false;
        }
        else if (curSelectedDragon != null)
        {
            curSelectedDragon.GetComponent<Animator>().enabled = false;
            if (_bAccept == false)
            {
                if (bPrevBackupAnimation == true)
                    curSelectedDragon.SetCopyPose(_prevAnimDataDragon, true);
            }
            else
            {
                if (bPrevBackupAnimation == true)
                {
                    curSelectedDragon.transform.localPosition
                        = _prevAnimDataDragon.Position;
                    curSelectedDragon.ResetRootTransform();
                }
            }
            bPrevBackupAnimation = false;
            curSelectedDragon.RefreshHighlightMesh();
        }
        else
        {
            curSelectedModel.GetComponent<Animator>().enabled = false;
            curSelectedModel.CalculateAnim();
            if (_bAccept == false)
            {
                if (bPrevBackupAnimation == true)
                    curSelectedModel.CopyModelInfo(_prevAnimData, true);
            }
            else
            {
                if (bPrevBackupAnimation == true)
                {
                    curSelectedModel.transform.localPosition =
                        _prevAnimData.myPosition;

                    AddWork_PresetChange(curSelectedModel.uniqueID,
                        _prevAnimData,
                        curSelectedModel);
                }
            }
            bPrevBackupAnimation = false;
        }

        groupLayer1.SetActive(true);
        groupLayer3.SetActive(false);
        for (int i = 0; i < myLoadedModelList.Count; i++)
        {
            if (myLoadedModelList[i].isVisible == true)
                myLoadedModelList[i].gameObject.SetActive(true);
            else
                myLoadedModelList[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < myLoadedPropList.Count; i++)
        {
            myLoadedPropList[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < myLoadedHorseList.Count; i++)
        {
            myLoadedHorseList[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < myLoadedDragonList.Count; i++)
        {
            myLoadedDragonList[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < myLoadedVehicleList.Count; i++)
        {
            myLoadedVehicleList[i].gameObject.SetActive(true);
        }

        ShowUnderMainMenu(true);
    }
    public void SetModelPreset_Debug(poserModelController _targetModel, int _tapIndex, int _presetIndex, bool _isAttachedProp)
    {
        _targetModel.CopyModelPreset(BodyPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().myChildrenPose[_presetIndex].GetComponent<RenewalPoserPresetController>(), false, _isAttachedProp);
    }
    public void SetModelPreset(int _tapIndex, int _presetIndex, bool _isAttachedProp)
    {
        if (curSelectedModel == null)
        {
            toastMessageController.SetText(string.Empty,
                        GetXmlString(2), 2f);
            return;
        }
        if (_isAttachedProp == true)
        {
            mainJointController.SetHideAll();
        }
        curSelectedModel.CopyModelPreset(BodyPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().myChildrenPose[_presetIndex].GetComponent<RenewalPoserPresetController>(), false, _isAttachedProp);
    }
    public void SetHorsePreset(int _presetIndex)
    {
        if (curSelectedHorse == null)
            return;
        curSelectedHorse.SetPresetPose(AnimalPresetCategory[0].GetComponent<poserBodyPresetGorupController>().myChildrenPose[_presetIndex].GetComponent<PresetHorseController>());
    }
    public void SetDragonPreset(int _presetIndex)
    {
        if (curSelectedDragon == null)
            return;
        curSelectedDragon.SetPresetPose(AnimalPresetCategory[1].GetComponent<poserBodyPresetGorupController>().myChildrenPose[_presetIndex].GetComponent<PresetDragonController>());
    }

    public void StartAnimationControl(int _modeltype)
    {
        PoserAnimationManager animPanel;
        animPanel = groupLayer3.GetComponent<PoserAnimationManager>();
        animPanel.ShowControlPanel(true);
        animPanel.ShowClipPanel(false, _modeltype);
    }

    public string GetBundleFullPath(DLCAssetIndex _index, string _name)
    {
        string[] allAssets = myDownloadedBundle[(int)_index].GetAllAssetNames();
        for (int i = 0; i < allAssets.Length; i++)
        {
            if (allAssets[i].Contains(_name))
            {
                return allAssets[i];
            }
        }
        return string.Empty;
    }
    public int GetBundleSize(DLCAssetIndex _index)
    {
        return myAssetBundleManager.assetFileSize[(int)_index];
    }
    public string GetBundleName(DLCAssetIndex _index)
    {
        return myAssetBundleManager.assetBundleNames[(int)_index];
    }

    // Animation
    public void SetAnim(int _tabIndex, int _presetIndex)
    {
        if (curSelectedModel != null)
        {
            if (bPrevBackupAnimation == false)
            {
                curSelectedModel.FillModelData(out _prevAnimData);
                bPrevBackupAnimation = true;
                curSelectedModel.SetStartAnim();
                if (curSelectedModel.transform.localPosition.y < 0f)
                {
                    curSelectedModel.transform.localPosition =
                        new Vector3(curSelectedModel.transform.localPosition.x,
                        0f,
                        curSelectedModel.transform.localPosition.z);
                }
            }
            PoserAnimationManager animPanel;
            animPanel = groupLayer3.GetComponent<PoserAnimationManager>();
            PoserAnimationGroupController myGroupPresetController;
            myGroupPresetController = animPresetCategory[_tabIndex].GetComponent<PoserAnimationGroupController>();
            myGroupPresetController.SetAnimator(myDownloadedBundle[(int)DLCAssetIndex.eHumanAnimation]);
            animPanel.Init(curSelectedModel.gameObject.GetComponent<Animator>(),
                myGroupPresetController.anim,
                myGroupPresetController.myChildrenPose[_presetIndex].animName);
            animPanel.PlayAnim();
        }

        if (curSelectedHorse != null)
        {
            if (bPrevBackupAnimation == false)
            {
                curSelectedHorse.FillCurPose(out _prevAnimDataHorse);
                bPrevBackupAnimation = true;
                curSelectedHorse.SetStartAnim();
                if (curSelectedHorse.transform.localPosition.y < 0f)
                {
                    curSelectedHorse.transform.localPosition =
                        new Vector3(curSelectedHorse.transform.localPosition.x,
                        0f,
                        curSelectedHorse.transform.localPosition.z);
                }
            }
            PoserAnimationManager animPanel;
            animPanel = groupLayer3.GetComponent<PoserAnimationManager>();
            PoserAnimationGroupController myGroupPresetController;
            myGroupPresetController = animPresetCategory[_tabIndex].GetComponent<PoserAnimationGroupController>();
            myGroupPresetController.SetAnimator(myDownloadedBundle[(int)DLCAssetIndex.eHorsePack]);
            animPanel.Init(curSelectedHorse.gameObject.GetComponent<Animator>(),
                myGroupPresetController.anim,
                myGroupPresetController.myChildrenPose[_presetIndex].animName);
            animPanel.PlayAnim();
        }
        if (curSelectedDragon != null)
        {
            if (bPrevBackupAnimation == false)
            {
                curSelectedDragon.FillCurPose(out _prevAnimDataDragon);
                bPrevBackupAnimation = true;
                curSelectedDragon.SetStartAnim();
                if (curSelectedDragon.transform.localPosition.y < 0f)
                {
                    curSelectedDragon.transform.localPosition =
                        new Vector3(curSelectedDragon.transform.localPosition.x,
                        0f,
                        curSelectedDragon.transform.localPosition.z);
                }
            }
            PoserAnimationManager animPanel;
            animPanel = groupLayer3.GetComponent<PoserAnimationManager>();
            PoserAnimationGroupController myGroupPresetController;
            myGroupPresetController = animPresetCategory[_tabIndex].GetComponent<PoserAnimationGroupController>();
            myGroupPresetController.SetAnimator(myDownloadedBundle[(int)DLCAssetIndex.eDragonPack]);
            animPanel.Init(curSelectedDragon.gameObject.GetComponent<Animator>(),
                myGroupPresetController.anim,
                myGroupPresetController.myChildrenPose[_presetIndex].animName);
            animPanel.PlayAnim();
        }
    }

    // Screenshot
    public void TakeScreenShot()
    {
        if (ScreenShotFlag == 1)
        {
            groupLayer2.SetActive(false);
            toastMessageController.gameObject.SetActive(false);
            screenshotManager.m_Config.m_ColorFormat = AlmostEngine.Screenshot.ScreenshotTaker.ColorFormat.RGB;
            screenshotManager.m_Config.m_Format = AlmostEngine.Screenshot.TextureExporter.ImageFormat.PNG;
            AlmostEngine.Screenshot.ScreenshotManager.onCaptureEndDelegate += OnEndOfScreenshot;
            screenshotManager.Capture();
        }
        else if (ScreenShotFlag == 2)
        {
            groupLayer2.SetActive(false);
            floorObject.SetActive(false);
            toastMessageController.gameObject.SetActive(false);
            screenshotManager.m_Config.m_ColorFormat = AlmostEngine.Screenshot.ScreenshotTaker.ColorFormat.RGBA;
            screenshotManager.m_Config.m_Format = AlmostEngine.Screenshot.TextureExporter.ImageFormat.PNG;
            AlmostEngine.Screenshot.ScreenshotManager.onCaptureEndDelegate += OnEndOfScreenshot;
            screenshotManager.Capture();
        }
    }
    public void OnclickTakeScreenShotNormal()
    {
        ScreenShotFlag = 1;
#if UNITY_IPHONE || UNITY_IOS || UNITY_EDITOR
        TakeScreenShot();
#else
        permissionAPI.CheckPermission(PoserPermissionsAPI.WRITE_EXTERNAL_STORAGE);
#endif        
    }
    public void OnClickTakeScreenShotTransparent()
    {
        ScreenShotFlag = 2;
#if UNITY_IPHONE || UNITY_IOS || UNITY_EDITOR
        TakeScreenShot();
#else
        permissionAPI.CheckPermission(PoserPermissionsAPI.WRITE_EXTERNAL_STORAGE);
#endif
    }
    public void OnEndOfScreenshot()
    {
        groupLayer2.SetActive(true);
        floorObject.SetActive(true);
        toastMessageController.gameObject.SetActive(true);
        AlmostEngine.Screenshot.ScreenshotManager.onCaptureEndDelegate -= OnEndOfScreenshot;
        toastMessageController.SetText(string.Empty,
            GetXmlString(20), 3f);
        ScreenShotFlag = 0;
    }
    // SAVE & LOAD
    // Save
    public void ConfirmSaveFile(int _targetSlot)
    {
        curSelectedSaveSlot = _targetSlot;
        instance.popupManager.InitPopup(7,
            GetXmlString(4), GetXmlString(21), 0);
    }

    // Delete
    public void ConfirmDeleteFile(int _targetSlot)
    {
        curSelectedSaveSlot = _targetSlot;

        instance.popupManager.InitPopup(8,
            GetXmlString(4), GetXmlString(147), 0);
    }

    // Load
    public void ConfirmLoadFile(int _targetSlot)
    {
        curSelectedSaveSlot = _targetSlot;
        instance.popupManager.InitPopup(4,
            GetXmlString(4), GetXmlString(22), 0);
    }
    #endregion
    #region PURCHASE_TYPE

    public void SuccessPurchase(bool isSuccess)
    {
        if (myOfflineCertification.isSuccessCertification == true)
        {
            myOfflineCertification.hasProVersion = isSuccess;
            myOfflineCertification.SaveCertification_Item();
        }
        else
        {
            SetPurchaseUser(isSuccess);
        }
        if (isSuccess == true)
        {
            myPopupUI_ModelSelector.gameObject.SetActive(false);
            mySaveLoadPopup.gameObject.SetActive(false);
            mainPopupManager.gameObject.SetActive(false);
            handPoseAndPropPopupManager.gameObject.SetActive(false);
            modelPosePopupManager.gameObject.SetActive(false);
            ShowUnderMainMenu(true);
            rotaionChecker.SetPurchaseUser();
            myAdManager.RemoveAds();
        }
        else
        {
            rotaionChecker.SetUIRoot();
            rotaionChecker.screen_rotButton.SetActive(false);
        }
    }

    public void SuccessPurchaseDLC(int _index, bool _isSuccess)
    {
        if (myOfflineCertification.isSuccessCertification == true)
        {
            if (_index == 1)
            {
                myOfflineCertification.hasDLC1 = _isSuccess;
            }
            else if (_index == 2)
            {
                myOfflineCertification.hasDLC2 = _isSuccess;
            }
            else if (_index == 3)
            {
                myOfflineCertification.hasDLC3 = _isSuccess;
            }
            else if (_index == 4)
            {
                myOfflineCertification.hasDLC4 = _isSuccess;
            }
            else if (_index == 5)
            {
                myOfflineCertification.hasDLC5 = _isSuccess;
            }
            else if (_index == 6)
            {
                myOfflineCertification.hasDLC6 = _isSuccess;
            }
            myOfflineCertification.SaveCertification_Item();
        }
        else
        {
            if (_index == 1)
            {
                myOptionData.isPurchaseDLC1 = _isSuccess;
            }
            else if (_index == 2)
            {
                myOptionData.isPurchaseDLC2 = _isSuccess;
            }
            else if (_index == 3)
            {
                myOptionData.isPurchaseDLC3 = _isSuccess;
            }
            else if (_index == 4)
            {
                myOptionData.isPurchaseDLC4 = _isSuccess;
            }
            else if (_index == 5)
            {
                myOptionData.isPurchaseDLC5 = _isSuccess;
            }
            else if (_index == 6)
            {
                myOptionData.isPurchaseDLC6 = _isSuccess;
            }
            SaveFile_Setup();
        }
        if (!_isSuccess)
        {
            modelPosePopupManager.RefreshList();
            handPoseAndPropPopupManager.RefreshList();
        }
        myShop.Refresh();
    }

    public void SuccessPurchaseSet(int _index, bool _isSuccess)
    {
        if (myOfflineCertification.isSuccessCertification == true)
        {
            if (_index == 101)
            {
                myOfflineCertification.hasSet1 = _isSuccess;
                myOfflineCertification.SaveCertification_Item();
            }
            else if (_index == 102)
            {
                myOfflineCertification.hasSet2 = _isSuccess;
                myOfflineCertification.SaveCertification_Item();
            }
        }
        else
        {
            if (_index == 101)
            {
                myOptionData.isPurchaseSet1 = _isSuccess;
                SaveFile_Setup();
            }
            else if (_index == 102)
            {
                myOptionData.isPurchaseSet2 = _isSuccess;
                SaveFile_Setup();
            }
        }

        if (IsPurchaseUser() == true)
        {
            myPopupUI_ModelSelector.gameObject.SetActive(false);
            mySaveLoadPopup.gameObject.SetActive(false);
            mainPopupManager.gameObject.SetActive(false);
            handPoseAndPropPopupManager.gameObject.SetActive(false);
            modelPosePopupManager.gameObject.SetActive(false);
            ShowUnderMainMenu(true);

            rotaionChecker.SetPurchaseUser();
            myAdManager.RemoveAds();
        }
        else
        {
            rotaionChecker.SetUIRoot();
            rotaionChecker.screen_rotButton.SetActive(false);
        }
        myShop.Refresh();
    }

    public void SetPurchaseUser(bool _bNot)
    {
        myOptionData.bPurchased = _bNot;
    }
    #endregion

    #region LANGUAGE_TYPE
    public void RefreshAllText()
    {
        myLabelsManager.ChangeLanguage(myOptionData.curLanguage);
    }
    public string GetXmlString(int _index)
    {
        return GetXmlString(myOptionData.curLanguage, _index);
    }
    public string GetXmlString(poserLanguage _language, int _index)
    {
        for (int i = 0; i < dbStringAll.Count; i++)
        {
            if (dbStringAll[i].index == _index)
            {
                if (_language == poserLanguage.Korean)
                {
                    return dbStringAll[i].str_kr;
                }
                else if (_language == poserLanguage.Japanese)
                {
                    return dbStringAll[i].str_jp;
                }
                else if (_language == poserLanguage.ChineseSimplified)
                {
                    return dbStringAll[i].str_cn_kan;
                }
                else if (_language == poserLanguage.Russian)
                {
                    return dbStringAll[i].str_ru;
                }
                else if (_language == poserLanguage.Indonesian)
                {
                    return dbStringAll[i].str_id;
                }
                else if (_language == poserLanguage.Spanish)
                {
                    return dbStringAll[i].str_es;
                }
                else if (_language == poserLanguage.Portuguese)
                {
                    return dbStringAll[i].str_pt;
                }
                else if (_language == poserLanguage.German)
                {
                    return dbStringAll[i].str_de;
                }

                else if (_language == poserLanguage.ChineseTraditional)
                {
                    return dbStringAll[i].str_cn_simp;
                }
                else if (_language == poserLanguage.Vietnamese)
                {
                    return dbStringAll[i].str_vi;
                }
                else if (_language == poserLanguage.French)
                {
                    return dbStringAll[i].str_fr;
                }
                else if (_language == poserLanguage.Arabic)
                {
                    return dbStringAll[i].str_ar;
                }
                else if (_language == poserLanguage.Finland)
                {
                    return dbStringAll[i].str_Finnish;
                }
                else if (_language == poserLanguage.Hungary)
                {
                    return dbStringAll[i].str_Hu;
                }
                else
                {
                    return dbStringAll[i].str_en;
                }
            }
        }
        return string.Empty;
    }

    #endregion

    #region HELP_TYPE
    public void OnClickOpenHelpURL()
    {
        Application.OpenURL(GetXmlString(135));
    }
    #endregion

    #region FUNCTION_TYPE 

    public int GetCountHandPreset()
    {
        return ModelHandsPosePreset[0].GetCount();
    }

    public void OnClickFindGround()
    {
        if (myModels_UISelector.GetSelectedCategory() == 0)
        {
            if (curSelectedModel != null)
            {
                float lowest = curSelectedModel.GetLowestParts();
                Vector3 moveto = curSelectedModel.transform.position - new Vector3(0, lowest, 0);
                AddWork_MoveModel(curSelectedModel.uniqueID,
                    curSelectedModel.transform.position,
                    moveto,
                    curSelectedModel.transform.eulerAngles,
                    curSelectedModel.transform.eulerAngles);
                curSelectedModel.transform.position = moveto;
                mainJointController.SetOldPosition();
            }
        }
        else if (myModels_UISelector.GetSelectedCategory() == 2)
        {
            if (curSelectedHorse != null)
            {
                float lowest = curSelectedHorse.GetLowestParts();
                Vector3 moveto = curSelectedHorse.transform.position - new Vector3(0, lowest, 0);
                curSelectedHorse.transform.position = moveto;
            }
        }
        else if (myModels_UISelector.GetSelectedCategory() == 3)
        {
            if (curSelectedDragon != null)
            {
                float lowest = curSelectedDragon.GetLowestParts();
                Vector3 moveto = curSelectedDragon.transform.position - new Vector3(0, lowest, 0);
                curSelectedDragon.transform.position = moveto;
            }
        }
        else
        {
            if (curSelectedProp != null)
            {
                float hit = curSelectedProp.FindGround();
                curSelectedProp.transform.localPosition = curSelectedProp.transform.localPosition - new Vector3(0, hit, 0);
            }
        }
    }

    //shoes
    public void SetChangeShoe(int _index)
    {
        if (curSelectedModel == null)
            return;
        curSelectedModel.SetChangeShoe(_index);
    }
    public void SetChangeShoeAccept()
    {
        if (oldShoeIndex != curSelectedModel.myShoeIndex)
            AddWork_ChangeShoe(curSelectedModel.uniqueID, oldShoeIndex, curSelectedModel.myShoeIndex);
    }
    #endregion
}
