/*
 * Connects the main manager's menu buttons to whichever model, prop, horse, dragon or vehicle is
 * selected: most handlers return early or show a toast when nothing is selected, apply the change
 * through the selected controller, and then record an undo entry with an AddWork_ call holding the
 * old and new values. The head-prop popup uses a two-step pattern: opening it snapshots the
 * equipped items, and closing it compares against that snapshot to decide which undo entries to
 * add. FixedUpdate lowers the app's target frame rate after touch input ends, and it also counts
 * down the two free-use timers that a rewarded video ad sets. The nested poserWorkHistoryData
 * class and HistoryType enum describe the undo records, with one set of fields for each kind of
 * work.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Security;

using System.Security.Cryptography;
using UnityEngine.Events;



public partial class poserMainManager : MonoBehaviour 
{
#region events
    public void OnClickShoe()
    {
        // Without a selected model there is nothing to put shoes on, so a toast is shown for two
        // seconds and the popup stays closed.
        if(curSelectedModel == null) {
            toastMessageController.SetText(String.Empty, GetXmlString(1), 2.0f);
            return;
        }

        // Stores the shoe index from before the popup opens, so the choice made before any edits
        // remains available in oldShoeIndex.
        oldShoeIndex = curSelectedModel.myShoeIndex;
        shoePropPopupManager.OpenPopup(curSelectedModel);
        popupsBG.SetActive(true);
    }

    public void OnClickHeadProps()
    {
        if(curSelectedModel == null) {
            toastMessageController.SetText(String.Empty, GetXmlString(1), 2.0f);
            return;
        }

        // These three snapshots must be taken before the popup opens, because OnCloseHeadPropPopup
        // compares them with the equipped values to work out what changed.
        prevHair = curSelectedModel.EquipHairType;
        prevGlasses = curSelectedModel.EquipAcceType;
        prevHairAcce = curSelectedModel.EquipHairAcceType;

        headPropPopupManager.OpenPopup(curSelectedModel);
        popupsBG.SetActive(true);
    }
    public void SetGlassesProp(int _index)
    {
        if(curSelectedModel != null) {
            curSelectedModel.SetGlassesProp(_index);
        }
    }
    public void SetHairProp(int _index)
    {
        if(curSelectedModel != null) {
            curSelectedModel.SetHairProp(_index);
        }
    }
    public void SetHairAcceProp(int _index)
    {
        if(curSelectedModel != null) {
            curSelectedModel.SetHairAcceProp(_index);
        }
    }

    public void OnCloseHeadPropPopup()
    {
        if(curSelectedModel != null) {
            // Each slot is checked on its own, so one popup session can add from zero to three
            // undo entries. For example, changing only the glasses adds just an
            // AddWork_ChangeGlasses entry.
            if( prevHair != curSelectedModel.EquipHairType ) {
                AddWork_ChangeHair(curSelectedModel.uniqueID, prevHair, curSelectedModel.EquipHairType);
            }
            if( prevGlasses != curSelectedModel.EquipAcceType) {
                AddWork_ChangeGlasses(curSelectedModel.uniqueID, prevGlasses, curSelectedModel.EquipAcceType);
            }
            if( prevHairAcce != curSelectedModel.EquipHairAcceType) {
                AddWork_ChangeHairAcce(curSelectedModel.uniqueID, prevHairAcce, curSelectedModel.EquipHairAcceType);
            }
        }
    }

    public void SetPhysicsHair(bool _bOn)
    {
        if(curSelectedModel != null) {
            curSelectedModel.SetHairPhysics(_bOn);
        }
    }

    public void SetSkirtPhysics(bool _bOn)
    {
        if(curSelectedModel != null) {
            curSelectedModel.ToggleSkirtPhysics(_bOn);
            // The UI reads skirtPhysicsOn back from the model instead of trusting _bOn, so the
            // skirt controls follow the state the model reports after the toggle.
            if (curSelectedModel.skirtPhysicsOn)
            {
                uiSkirtGroup.ShowAll(curSelectedModel.skirtPhysicsPaused, skirtDragModeOn);
            }
            else
            {
                uiSkirtGroup.HideAll();
            }

        }
        else
        {
            // With no model selected the skirt controls are hidden as well, so they never stay
            // visible for a model that is no longer selected.
            uiSkirtGroup.HideAll();
        }
    }

    public void SetHorseEquip(bool _bOn)
    {
        if(curSelectedHorse != null) {
            curSelectedHorse.SetEquipArmor(_bOn);
        }
    }
    public void SetModelDressUp(bool _bOn) 
    { 
        if(curSelectedModel != null)
        {
            // Dress state is encoded as 1 for dressed and 0 for undressed, and prev is always the
            // opposite of cur. For example, _bOn = true applies dress 1 and records an undo from 0
            // to 1, even when the model was already dressed.
            int cur = 0;
            int prev = 0;

            if (_bOn) {
                cur = 1;
                prev = 0;
            }
            else {
                cur = 0;
                prev = 1;
            }
            ChangeDress(curSelectedModel.uniqueID, cur);

            AddWork_ChangeModelDress(curSelectedModel.uniqueID, prev, cur);
        }
    }
    public void SetVisibleModel(bool _bOn)
    {
        // The selector category decides which selection is hidden or shown: 0 model, 1 prop, 2
        // horse, 4 vehicle, and any other value (including 3) falls to the dragon branch.
        if(myModels_UISelector.GetSelectedCategory() == 0) {
            if(curSelectedModel != null) {
                curSelectedModel.SetVisible(_bOn);
                // For models and props the joint handles are hidden only while the matching joint
                // mode is active. The horse, vehicle and dragon branches hide them every time.
                if (mainJointController.isJointMode()) {
                    mainJointController.SetHideAll();
                }
            }
        }
        else if(myModels_UISelector.GetSelectedCategory() == 1) {
            if(curSelectedProp != null) {
                curSelectedProp.gameObject.SetActive(_bOn);
                if (mainJointController.isGlobalPropMode) {
                    mainJointController.SetHideAll();
                }
            }
        }	
        else if(myModels_UISelector.GetSelectedCategory() == 2) {
            if(curSelectedHorse != null) {
                curSelectedHorse.gameObject.SetActive(_bOn);
                mainJointController.SetHideAll();
            }
        }
        else if(myModels_UISelector.GetSelectedCategory() == 4) {
            if(curSelectedVehicle != null) {
                curSelectedVehicle.gameObject.SetActive(_bOn);
                mainJointController.SetHideAll();
            }
        }
        else
        {
            if(curSelectedDragon != null) {
                curSelectedDragon.gameObject.SetActive(_bOn);
                mainJointController.SetHideAll();
            }
        }
    }

    public bool GetModelSkirtPhysicsOn(int _uniqueID)
    {
        poserModelController _model = GetModelController(_uniqueID);

        if (_model == null) return false;
        return _model.skirtPhysicsOn;
    }

    public int GetModelHairPhysicsStatus(int _uniqueID)
    {
        // -1 : hair mesh has no collider
        //  0 : hair physics OFF
        //  1 : hair physics ON

        poserModelController _model = GetModelController(_uniqueID);

        // An unknown ID gives the same -1 as a head without physics hair, so callers cannot tell
        // the two apart.
        if (_model == null) return -1;

        bool _hasCollider = _model.myHeadController.bHasPhysicsHair();

        if (!_hasCollider) return -1;

        if (_model.GetHairPhysicsToggle())
        {
            return 1;
        }
        
        return 0;
    }

    public bool GetPropVisibleStatus(int _uniqueID)
    {
        poserPropController _prop = GetPropController(_uniqueID);

        if (_prop == null) return false;

        return _prop.gameObject.activeSelf;
    }
    public bool GetModelDressStatus(int _uniqueID)
    {   
        poserModelController _model = GetModelController(_uniqueID);

        // Only dress ID 0 counts as undressed; every other ID reports true.
        if (_model.EquipedDressID == 0) {
            return false;
        }
        return true;
    }
    
    public bool isCostumeModel(int _uniqueID)
    {
        poserModelController _model = GetModelController(_uniqueID);
        return _model.isCostumeModel;
    }

    public bool is3StepExtendEquip(int _uniqueID)
    {
        poserModelController _model = GetModelController(_uniqueID);
        return _model.is3StepExtendEquips();
    }
    public bool hasExtendEquip(int _uniqueID)
    {
        poserModelController _model = GetModelController(_uniqueID);
        return _model.isExtendEquips();
    }
    public bool isUniqueModel(int _uniqueID, bool _isAvailableChangeModel = false)
    {
        poserModelController _model = GetModelController(_uniqueID);

        // The flag changes the question being asked. When false, the result is the model's
        // isCompleteModel flag; when true, the result is true exactly when eye control is
        // unavailable.
        if (!_isAvailableChangeModel)
            return _model.isCompleteModel;
        else
        {
            return !_model.isAvaliable_EyeControl;
        }
            
    }
    public bool isOnExtendEquip(int _uniqueID)
    {
        poserModelController _model = GetModelController(_uniqueID);
        return _model.isExtendEquipsOn();
    }

    public bool ToggleExtendEquip(int _uniqueID)
    {
        poserModelController _model = GetModelController(_uniqueID);
        // Flips the current state and then reads it back, so the caller gets the state after the
        // toggle and not the requested one.
        _model.toggleExtendEquips(!_model.isExtendEquipsOn());

        return _model.isExtendEquipsOn();
    }

    public int ToggleExtendEquip(int _type, int _uniqueID)
    {
        // _type 0 : dynamic , _type 1 : static
        poserModelController _model = GetModelController(_uniqueID);
        // This overload passes _type to the model and returns its result; the model decides the
        // step.
        return _model.toggle3StepExtendEquips(_type);
    }
    public int Get3StepExtendState(int _type, int _uniqueID)
    {
        poserModelController _model = GetModelController(_uniqueID);

        // Type 0 reads curStepEquips, and any other type reads curStepEquips2, which matches the
        // 0/1 convention of the toggle overload.
        if (_type == 0)
        {
            return _model.curStepEquips;
        }
        else
        {
            return _model.curStepEquips2;
        }
    }

    public bool isPhysicsCostumeModel(int _uniqueID)
    {
        poserModelController _model = GetModelController(_uniqueID);

        // Both conditions are needed: a costume model without a skirt cloth reports false.
        if (_model.isCostumeModel && _model.mySkirtCloth != null)
        {
            return true;
        }
        return false;
    }

    public bool GetModelVisibleStatus(int _uniqueID)
    {
        poserModelController _model = GetModelController(_uniqueID);
        return _model.gameObject.activeSelf;
    }

    public bool GetDragonVisibleStatus(int _uniqueID)
    {
        PoserDragonController _dragon = GetDragonController(_uniqueID);
        return _dragon.gameObject.activeSelf;
    }
    public bool GetVehicleVisibleStatus(int _uniqueID)
    {
        PoserVehicleController _vehicle = GetVehicleController(_uniqueID);
        return _vehicle.gameObject.activeSelf;
    }
    public bool GetHorseVisibleStatus(int _uniqueID)
    {
        poserHorseController _horse = GetHorseController(_uniqueID);
        return _horse.gameObject.activeSelf;
    }

    public void StartVideoAds(AdRewardType _curRewardType)
    {
        // The reward type is kept as an int until SuccessRewardAds casts it back. That callback
        // therefore treats whatever ad finishes as this most recent request.
        currentVideoAdsType = (int)_curRewardType;
        myAdManager.ShowRewardVideo();
    }

    public void SuccessRewardAds()
    {
        // Each reward restarts its timer at 2400 rather than adding to what remains. Only popups
        // that are currently active are refreshed, so their item lists can reflect the new free
        // time. A reward type with no case here changes nothing.
        switch ((AdRewardType)currentVideoAdsType)
        {
            case AdRewardType.rewardMovieAds_MainPresetAndProps:
                remainFreeTime_PresetAndGlobalProps = 2400f;
                if(modelPosePopupManager.gameObject.activeSelf == true)
                    modelPosePopupManager.RefreshThisCategory();
                if (myMainPropPopup.gameObject.activeSelf == true)
                    myMainPropPopup.RefreshThisCategory();
                if (myPopupUI_ModelSelector.gameObject.activeSelf == true)
                    myPopupUI_ModelSelector.RefreshThisCategory();
                if (myAnimPopup.gameObject.activeSelf == true)
                    myAnimPopup.RefreshThisCategory();
                break;

            case AdRewardType.rewardMovieAds_ShoeProps:
                remainFreeTime_ShoeProp = 2400f;
                if (modelPosePopupManager.gameObject.activeSelf == true)
                    modelPosePopupManager.RefreshThisCategory();
                if (shoePropPopupManager.gameObject.activeSelf == true)
                    shoePropPopupManager.RefreshThisCategory();
                if (myPopupUI_ModelSelector.gameObject.activeSelf == true)
                    myPopupUI_ModelSelector.RefreshThisCategory();
                break;
        }
    }
#endregion

    public void FixedUpdate()
    {
        // While groupLayer3 is active the rate is pinned at 60, whatever the touch state is.
        if (groupLayer3.activeSelf == true) {
            m_curFPS = 60;
        }
        else
        { 
            if (isTouchUpFlag == true) {
                // After a touch ends, the rate falls by 20 per second of fixed-step time until it
                // reaches m_minFPS. For example, with a 0.02 s step it drops 0.4 per call, so
                // going from 60 to 30 takes 75 calls (1.5 s).
                m_curFPS -= Time.deltaTime * 20;
                if (m_curFPS <= m_minFPS) {
                    m_curFPS = m_minFPS;
                }
            }
            else {
                m_curFPS = m_maxFPS;
            }
        }

        // The engine settings are written only when the value changes, although during the decay
        // they change on every step. The int cast truncates, so 59.6 becomes a target of 59.
        if (m_oldFPS != m_curFPS) {
            // Unity ignores targetFrameRate while vSync is on, so vSync is switched off before the
            // target is set.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = (int)m_curFPS;
            m_oldFPS = m_curFPS;
        }

        UpdateFreeTime();
    }
    
    public void UpdateFreeTime()
    {
        // Each timer decreases only while it is positive, so it may end slightly below zero (0.01
        // minus a 0.02 step gives -0.01) and then stays there.
        if (remainFreeTime_ShoeProp > 0) {
            remainFreeTime_ShoeProp -= Time.deltaTime;
        }

        if (remainFreeTime_PresetAndGlobalProps > 0) {
            remainFreeTime_PresetAndGlobalProps -= Time.deltaTime;
        }
    }

    public float FreeModeRemainTime_MainPresetAndProps()
    {
        return remainFreeTime_PresetAndGlobalProps;
    }
    
    public float FreeModeRemainTime_ShoeProp()
    {
        return remainFreeTime_ShoeProp;
    }

#region animalMenus
#region ModelMenus
    /// <summary>
    /// Mirrors the selected model's pose through SetMirrorModel. The true argument is passed on
    /// unchanged.
    /// </summary>
    public void OnClickModelMenu_Symm() {
        
        if(curSelectedModel != null) {
            SetMirrorModel(curSelectedModel.uniqueID, true);
        }
    }

    /* 색상변경모두 */
    public void OpenColorPopup_Vehicle()
    {
        // Vehicles share the animal color popup and use a Color_Vehicle type. The two zero
        // arguments are passed as they stand.
        popupsBG.SetActive(true);
        myColorPopup_Animal.gameObject.SetActive(true);
        myColorPopup_Animal.OpenPopup((int)ColorPopupType.Color_Vehicle, 0, 0);
    }
    /// <summary>
    /// Expects curSelectedModel to be set. Models without eye control get the complete-model body
    /// popup, and all others get the skin popup.
    /// </summary>
    public void OpenColorPopup_Skin()
    {
        popupsBG.SetActive(true);
        if (curSelectedModel.isAvaliable_EyeControl == false)
        {
            myColorPopup_CompleteModel.gameObject.SetActive(true);
            myColorPopup_CompleteModel.OpenPopup((int)ColorPopupType.Color_CompleteModelBody, 0, 0);
        }
        else
        {
            myColorPopup_skin.gameObject.SetActive(true);
            myColorPopup_skin.OpenPopup((int)ColorPopupType.Color_Skin, 0, 0);
        }

    }
    public void OpenColorPopup_Animal()
    {
        popupsBG.SetActive(true);
        myColorPopup_Animal.gameObject.SetActive(true);
        // Dragon is checked before horse. If neither is selected, the popup object is activated
        // but OpenPopup is not called.
        if(curSelectedDragon != null) {
            myColorPopup_Animal.OpenPopup((int)ColorPopupType.Color_Dragon, 0, 0);
        }
        else if(curSelectedHorse != null) {
            myColorPopup_Animal.OpenPopup((int)ColorPopupType.Color_Horse, 0, 0);			
        }
    }

    public void OpenColorPopup_Prop()
    {
        popupsBG.SetActive(true);
        myColorPopup_prop.gameObject.SetActive(true);
        myColorPopup_prop.OpenPopup((int)ColorPopupType.Color_GlobalProp, 0, 0);
    }

    /// <summary>
    /// Undo path for body color: the visibility mode is applied again after the material, in the
    /// same order as OnClickModelMenu_ChangeColor, so that undo leaves the model in the same
    /// display state.
    /// </summary>
    private void ChangeModelColor_Undo(int _uniqueID, int _destIndex)
    {
        poserModelController _model = GetModelController(_uniqueID);

        _model.SetMaterial(_destIndex);
        _model.ChangeVisibleMode(curModelVisibleMode);
        
    }

    /// <summary>
    /// Undo path for costume color. It sets the material directly and records nothing, so applying
    /// an undo never adds a new history entry.
    /// </summary>
    private void changeCostumeColor_Undo(int _uniqueID, int _destIndex)
    {
        poserModelController _model = GetModelController(_uniqueID);

        _model.SetMaterialCostume(_destIndex);
    }

    // 생김새(몸)
    public void OnClickModelMenu_ChangeColor(int index) {
        if(curSelectedModel != null) {
            int myOldColor = curSelectedModel.materialIndex;
            
            // Picking the current color returns before anything is applied, so it adds no undo
            // entry.
            if(myOldColor == index) {
                return;
            }
            curSelectedModel.SetMaterial(index);
            curSelectedModel.ChangeVisibleMode(curModelVisibleMode);
            
            // Any body index above DressCategory.Nude needs the model dressed. An undressed model
            // is dressed first through SetModelDressUp, which adds its own undo entry before the
            // color entry below, so one click can add two history records.
            if(index > (int)DressCategory.Nude)
            {
                if (GetModelDressStatus(curSelectedModel.uniqueID) == false)
                {
                    SetModelDressUp(true);
                    myModels_UISelector.RefreshNameTag();
                }
            }

            AddWork_ChangeColor_ModelBody(curSelectedModel.uniqueID, myOldColor, index);
        }
    }
    // 전역: 소품
    public void ChangeGlobalPropMaterial(int _index)
    {
        if(curSelectedProp != null) {
            // The old index is read before ChangeMaterial runs. The material is applied even when
            // the index is unchanged, but an undo entry is added only when the index differs.
            int myOldColor = curSelectedProp.materialIndex;
            curSelectedProp.ChangeMaterial(_index, true);
            if (myOldColor != _index)
            {
                AddWork_ChangeColor_GlobalProp(curSelectedProp.uniqueID, myOldColor, _index);
            }
        }
    }

    // 애니말 메뉴의 색상변경
    public void ChangeVehicleMaterial(int _index)
    {
        if(curSelectedVehicle != null) {
            // Same pattern as the prop version: read the old index, apply the new one, and record
            // undo only on a real change.
            int myOldColor = curSelectedVehicle.GetMaterialIndex();
            curSelectedVehicle.ChangeMaterial(_index);
            if (myOldColor != _index)
            {
                AddWork_ChangeColor_Vehicle(curSelectedVehicle.uniqueID, myOldColor, _index);
            }
        }
    }
    public void ChangeDragonMaterial(int _index)
    {
        if(curSelectedDragon != null) {
            
            int myOldColor = curSelectedDragon.GetMaterialIndex();
            curSelectedDragon.ChangeMaterial(_index);
            if (myOldColor != _index)
            {
                AddWork_ChangeColor_Dragon(curSelectedDragon.uniqueID, myOldColor, _index);
            }
        }
    }

    public void ChangeHorseMaterial(int _index)
    {
        if(curSelectedHorse != null) {
            
            int myOldColor = curSelectedHorse.GetMaterialIndex();
            curSelectedHorse.ChangeMaterial(_index);
            if (myOldColor != _index)
            {
                AddWork_ChangeColor_Horse(curSelectedHorse.uniqueID, myOldColor, _index);
            }
        }
    }

    // 액쎄사리
    public void ChangeHandPropMaterial(int _side, int _index)
    {
        if(curSelectedModel != null) {
            // _side selects which hand's prop is recolored. The same side is stored in the undo
            // entry so that undo restores the correct hand.
            int myOldColor = curSelectedModel.curMaterialHandProp(_side);
            
            curSelectedModel.ChangeMaterialHandProp(_side, _index);

            if (myOldColor != _index)
            {
                AddWork_ChangeColor_HandProp(curSelectedModel.uniqueID, _side, myOldColor, _index);
            }
        }
    }

    public void ChangeHairMaterial(int _index)
    {
        if(curSelectedModel != null) {
            int myOldColor = curSelectedModel.materialIndex_Hair;

            curSelectedModel.ChangeMaterialHair(_index);

            if (myOldColor != _index)
            {
                AddWork_ChangeColor_Hair(curSelectedModel.uniqueID, myOldColor, _index);
            }
        }
    }

    public void ChangeGlassesMaterial(int _index)
    {
        if(curSelectedModel != null) {
            int myOldColor = curSelectedModel.materialIndex_Glasses;

            curSelectedModel.ChangeMaterialGlasses(_index);
            if (myOldColor != _index)
            {
                AddWork_ChangeColor_Glasses(curSelectedModel.uniqueID, myOldColor, _index);
            }
        }
    }

    public void ChangeHairAcceMaterial(int _index)
    {
        if(curSelectedModel != null) {
            // The hair accessory's old color comes from EquipHairAcceMaterial, not from a
            // materialIndex field like the other slots.
            int myOldColor = curSelectedModel.EquipHairAcceMaterial;
            
            curSelectedModel.ChangeMaterialHairAcce(_index);
            if (myOldColor != _index)
            {
                AddWork_ChangeColor_HairAcce(curSelectedModel.uniqueID, myOldColor, _index);
            }
        }
    }

    public void ChangeShoeMaterial(int _index)
    {
        if (curSelectedModel != null)
        {
            int myOldColor = curSelectedModel.myShoeMaterialIndex;
            curSelectedModel.SetChangeShoeMaterial(_index);
            if (myOldColor != _index)
            {
                AddWork_ChangeColor_Shoe(curSelectedModel.uniqueID, myOldColor, _index);
            }
        }
    }

    public void ChangeCostumeMaterial(int _index)
    {
        if(curSelectedModel != null) {
            // Non-costume models ignore the call, and so does an unchanged index.
            if(!curSelectedModel.isCostumeModel) {
                return;
            }
            if(_index == curSelectedModel.costumeMaterialIndex) {
                return;
            }

            // Unlike the other color setters, the undo entry is added before the material changes,
            // and it uses costumeMaterialIndex as the previous value while that value is still the
            // old one.
            AddWork_ChangeColor_Costume(curSelectedModel.uniqueID, curSelectedModel.costumeMaterialIndex, _index);
            curSelectedModel.SetMaterialCostume(_index);
        }	
    }

    public void OnClickSkirtDragButton()
    {
        // Drag mode is global: it applies to every loaded model, not just the selected one, and
        // the toast appears only when the mode is switched on.
        skirtDragModeOn = !skirtDragModeOn;

        if (skirtDragModeOn)
        {
            toastMessageController.SetText(String.Empty, GetXmlString(336), 3f);

            for (int i = 0; i < myLoadedModelList.Count; i++)
            {
                myLoadedModelList[i].ToggleSkirtDragMode(true);
            }
        }
        else
        {
            for (int i = 0; i < myLoadedModelList.Count; i++)
            {
                myLoadedModelList[i].ToggleSkirtDragMode(false);
            }
        }
    }

    public void ResetSkirtPhysics()
    {
        // The skirt is reloaded only for costume models, so the call does nothing for other
        // models.
        if (curSelectedModel != null && curSelectedModel.isCostumeModel)
        {
            curSelectedModel.ReloadSkirt();
        }
    }
    public bool ToggleSkirtPhysicsPauseResume()
    {
        if (curSelectedModel != null)
        {
            // Returns true whenever a model is selected, whichever way it toggled. Callers learn
            // only whether a model was there, not the new pause state.
            if (curSelectedModel.skirtPhysicsPaused == true)
            {
                curSelectedModel.ResumeSkirtPhysics();
                return true;
            }
            else
            {
                curSelectedModel.PauseSkirtPhysics();
                return true;
            }
        }
        return false;
    }

    public void ChangeEyeMaterial(int _side, int _index)
    {
        if (curSelectedModel != null)
        {
            // The previous eye color for the given side is read before the change, so that the
            // undo entry can restore it.
            int myOldColor = curSelectedModel.GetEyeMaterial(_side);
            curSelectedModel.ChangeMaterialEye(_side, _index);
            if (myOldColor != _index)
            {
                AddWork_ChangeColor_Eye(curSelectedModel.uniqueID, _side, myOldColor, _index);
            }
        }
    }


    public void OnClickPropMenu_ChangeColor(int index) {
    }

    public void OnClickAnimalMenu_CopyPaste() {
        // Only category 3 (dragon) and category 2 (horse) copy anything. Other categories fall
        // through silently.
        int _selectedCategory = myModels_UISelector.GetSelectedCategory();
        if(_selectedCategory == 3) {
            // When the dragon limit is reached, the limit toast is shown instead of copying, and
            // no copy is attempted.
            if (isLimitDragonCount() == true) 
            {
                toastMessageController.SetText(String.Empty, instance.GetXmlString(116), 2.0f);
            }
            else
            {
                if (curSelectedDragon != null)
                {
                    // The success toast is shown only when CopyPasteDragon returns an object. A
                    // null result shows nothing.
                    GameObject _targetModel = CopyPasteDragon(curSelectedDragon.uniqueID, false);
                    if(_targetModel != null) {
                        toastMessageController.SetText(String.Empty, GetXmlString(188), 1.5f);
                    }
                }
            }
        }
        else if(_selectedCategory == 2) {
            if (isLimitHorseCount() == true) 
            {
                toastMessageController.SetText(String.Empty, instance.GetXmlString(116), 2.0f);
            }
            else
            {
                if (curSelectedHorse != null)
                {
                    GameObject _targetModel = CopyPasteHorse(curSelectedHorse.uniqueID, false);
                    if (_targetModel != null)
                    {
                        toastMessageController.SetText(String.Empty, GetXmlString(188), 1.5f);
                    }
                }
            }
        }
    }

    public void OnClickAnimalMenu_Symm() {
        // Only a selected horse is mirrored, and no undo entry is added here.
        if(curSelectedHorse != null) {
            curSelectedHorse.SetMirrorPose();
        }
    }
    
    public void OnClickVehicleMenu_CopyPaste() {
        if (isLimitVehicleCount() == true)
            toastMessageController.SetText(String.Empty, instance.GetXmlString(116), 2.0f);
        else{
            if (curSelectedVehicle != null) {
                GameObject _targetModel = CopyPasteVehicle(curSelectedVehicle.uniqueID, false);
                if (_targetModel != null) {
                    toastMessageController.SetText(String.Empty, GetXmlString(188), 1.5f);
                }
            }
        }
    }

    public void OnClickModelMenu_CopyPaste() {
        if (isLimitLoadModel() == true)
            toastMessageController.SetText(String.Empty, instance.GetXmlString(116), 2.0f);
        else{
            if(curSelectedModel != null) {
                // The copy is made from the selected model's uniqueID. The success message depends
                // on CopyPasteModel returning a non-null object.
                GameObject _targetModel = CopyPasteModel(curSelectedModel.uniqueID, false);
                if(_targetModel != null) {
                    toastMessageController.SetText(String.Empty, GetXmlString(188), 1.5f);
                }
            }
        }
    }

    public void OnClickPropMenu_CopyPaste() {
        // Props use their own limit message (164), different from the shared 116 used for models
        // and animals.
        if (isLimitPropCount() == true) {
            toastMessageController.SetText(String.Empty, GetXmlString(164), 2.0f);
            return;
        }

        if(curSelectedProp != null) {
            // Unlike the other copy handlers, the success toast here does not check the copy's
            // return value.
            CopyPasteProp(curSelectedProp.uniqueID, false);
            toastMessageController.SetText(String.Empty, GetXmlString(188), 1.5f);
        }
    }

    public void OnClickPropMenu_Reset()
    {
        // Reset and delete in the prop menu run the same shared routines as the model menu.
        ResetAllWork();
    }

    public void OnClickPropMenu_Delete()
    {
        OnClickDeleteModel();
    }

    public void OnClickModelMenu_ChangeModel()
    {
        if(curSelectedModel != null) {
            popupsBG.SetActive(true);
            // The model selector opens with the arguments 2 and 0, and the sub-menu is closed so
            // that the two do not show at the same time.
            myPopupUI_ModelSelector.openPopup(2, 0);
            modelSubMenuManager.onClickCloseSubMenu();
        }
    }

    public void OnClickModelMenu_ResetPose()
    {
        ResetAllWork();
    }
    public void OnClickModelMenu_DeleteModel()
    {
        OnClickDeleteModel();
    }

    public void OnClickOpenModelMenu()
    {
        // The selector category is passed straight on as the sub-menu type, so categories 0 to 4
        // open the matching sub-menu for the selected item's uniqueID.
        int _selectedCategory = myModels_UISelector.GetSelectedCategory();
        if(_selectedCategory == 0) {
            if(curSelectedModel != null) {
                modelSubMenuManager.onOpenSubMenu(0, curSelectedModel.uniqueID);
            }
        }
        else if(_selectedCategory == 1) {
            if(curSelectedProp != null) {
                modelSubMenuManager.onOpenSubMenu(1, curSelectedProp.uniqueID);
            }
        }
        else if(_selectedCategory == 2) {
            if(curSelectedHorse != null) {
                modelSubMenuManager.onOpenSubMenu(2, curSelectedHorse.uniqueID);
            }
        }
        else if(_selectedCategory == 3) {
            if(curSelectedDragon != null) {
                modelSubMenuManager.onOpenSubMenu(3, curSelectedDragon.uniqueID);
            }
        }
        else if(_selectedCategory == 4) {
            if(curSelectedVehicle != null) {
                modelSubMenuManager.onOpenSubMenu(4, curSelectedVehicle.uniqueID);
            }
        }
    }
#endregion
#endregion

#region floatingUIMenuEvents
    public void OnClickHideAllUI()
    {
        // Hides the interface by turning off the UI camera, not by deactivating objects.
        // isHideAllUI records that state.
        UICamera.mainCamera.enabled = false;
        isHideAllUI = true;
    }
#endregion

    public Color GetColor(int r, int g, int b, int a = 255)
    {
        // Converts 0–255 channels to Unity's 0–1 range. For example, (255, 128, 0) gives about (1,
        // 0.502, 0), and alpha defaults to fully opaque.
        float _r = (float)r / 255f;
        float _g = (float)g / 255f;
        float _b = (float)b / 255f;
        float _a = (float)a / 255f;

        return new Color(_r, _g, _b, _a);
    }

    public void OpenSelectStartingPosePopup(int _modelID)
    {
        StartPoseManager.gameObject.SetActive(true);
        StartPoseManager.OpenPopup(_modelID);
    }
    
    public void CloseStartingPosePopup()
    {
        // Closing the starting-pose popup returns to the model selector with its backdrop, not to
        // the main view.
        popupsBG.SetActive(true);
        myPopupUI_ModelSelector.gameObject.SetActive(true);
    }

    public void AcceptNewMaterial(int _index)
    {
    }

    public void OpenShop()
    {
        popupsBG2.SetActive(true);
        myShop.gameObject.SetActive(true);
        myShop.Open();
    }

    public void testStartAnim()
    {
        // Both test helpers act on the selected model only and do nothing when none is selected.
        if(curSelectedModel != null) {
            curSelectedModel.SetStartAnim();
        }
    }
    public void testExportAnim()
    {
        if(curSelectedModel != null) {
            curSelectedModel.CalculateAnim();
        }
    }

    public void SetCurrentModel_EyeDir(int _side, int _dir, bool _insertUndoBuffer = false)
    {
        if(curSelectedModel == null) return;
        // Models without eye control ignore direction changes entirely, so no undo entry is
        // recorded for them.
        if (curSelectedModel.isAvaliable_EyeControl == false) return;

        int _prevDir = 0;
        // Side 0 reads the left eye, and any other value reads the right eye, matching the side
        // used for the change below.
        if(_side == 0) {
            _prevDir = curSelectedModel.leftEye.GetDirection();
        }
        else {
            _prevDir = curSelectedModel.rightEye.GetDirection();
        }

        curSelectedModel.SetEyeDirection(_side, _dir);

        // Undo entries are added only when the caller asks for them. Calls made with the default
        // false argument leave no history record.
        if(_insertUndoBuffer) {
            AddWork_ChangeEyePos(curSelectedModel.uniqueID, _side, _prevDir, _dir);
        }
    }
    public int GetCurrentModel_EyeDir(int _side)
    {
        if(curSelectedModel == null) {
            // With no selection the method returns 4 as a fallback direction instead of asking a
            // model.
            return 4;
        }
        return curSelectedModel.GetEyeDirection(_side);
    }

    public GameObject GetEyeTransform(int _modelID, int _side, int _pos)
    {
        // Passes the request straight to modelEyeManager with the same model, side and position
        // arguments.
        return modelEyeManager.GetEyeTransform(_modelID, _side, _pos);
    }

    
    public void CloseHandEditMode()
    {
        handPoseAndPropPopupManager.setVisible();
        // The hand, wing and dragon-foot editors all clear the same isFingerEditMode flag when
        // they close.
        isFingerEditMode = false;
    }
    
    public void CloseWingEditMode()
    {
        wingEditManager.ClosePopup();
        isFingerEditMode = false;
        // The top and bottom menus are shown again after the wing editor closes.
        ShowUnderMainMenu(true);
        ShowTopMainMenu(true);
    }


    public bool GetFingerEditMode()
    {
        return isFingerEditMode;
    }

    public void OpenDragonFootManager()
    {
        // Opens the foot editor using the stored foot type and side. The main menus are hidden
        // while it is open and shown again by CloseDragonFootEditor.
        dragonFootEditManager.OpenPopup(curSelectedDragon, curDragonFootType, curDragonFootSide);

        ShowUnderMainMenu(false);
        ShowTopMainMenu(false);
    }

    public void CloseDragonFootEditor()
    {
        dragonFootEditManager.ClosePopup();
        isFingerEditMode = false;
        ShowUnderMainMenu(true);
        ShowTopMainMenu(true);
    }

    public void OpenNoticePopup()
    {
        myInGameNoticePopup.OpenPopup();
    }


    /// <summary>
    /// CameraMove is explicitly 0 and ModelMove follows as 1.
    /// </summary>
    public enum ControlModeType
    {
        CameraMove = 0,
        ModelMove,
    }

    /// <summary>
    /// One undo or redo record. workType says which group of paired prev/changed fields is
    /// meaningful; the other fields keep their defaults.
    /// </summary>
    public class poserWorkHistoryData {
        public HistoryType	workType;
        public int uniqueID;
        public string targetMainString;
        public string targetSubString;
        public bool bHasSubJoint;
            
        public Quaternion	prevRotationMain;			// workType : rotateJoint
        public Quaternion	prevRotationSub;
        public Quaternion	changedRotationMain;
        public Quaternion	changedRotationSub;
            
        public Vector3		prevVectorPos;			// workType : moveModel
        public Vector3		changedVectorPos;
        public Vector3		prevVectorScale;			// workType : scaleModel
        public Vector3		changedVectorScale;
            
        public Vector3 prevVectorRot;				// workType: rotateGlobalProp
        public Vector3 changedVectorRot;
            
        public int			prevIntValue;				// workType: loadNewModel, setLeftHand, setRightHand, loadNewModel, deleteModel, changeModel,
        public int			changedIntValue;
        public int			prevIntValue2;
        public int			changedIntValue2;
            
        public poserModelSaveData	prevModelData;		// workType: setPresetModel
        public poserModelSaveData	changedModelData;
        public HorsePoseData		prevHorseData;		// workType: setPresetHorse
        public HorsePoseData		changedHorseData;
        public DragonPoseData		prevDragonData;
        public DragonPoseData		changedDragonData;
        public VehiclePoseData		prevVehicleData;
        public VehiclePoseData		changedVehicleData;

        /// <summary>
        /// The constructor sets workType to rotateJoint and the main int pair to -1. The second int
        /// pair keeps the default of 0, and the saved-data references start as null.
        /// </summary>
        public poserWorkHistoryData() {
            workType = HistoryType.rotateJoint;
            targetMainString = String.Empty;
            targetSubString = String.Empty;
            prevIntValue = -1;
            changedIntValue = -1;
        }

    }
    /// <summary>
    /// Members after selectJoint take consecutive integers, so inserting a member in the middle
    /// renumbers every member after it.
    /// </summary>
    public enum HistoryType
    {
        // for workType
        selectJoint = 0,        // ** 미사용
        rotateJoint,            // 모델 '움직이기' 
        moveModel,              // ** 미사용
        setLeftHand,            // ** 미사용
        setRightHand,           // ** 미사용
        loadNewModel,           // Model 불러오기
        deleteModel,            // Model 삭제
        changeModel,            // 변신모드에서 사용
        setPresetModel,         // 프리셋 적용
        resetTPose,             // T 포즈 적용
        changeLight,            // ** 미사용
        setHeadProp,            // ** 미사용
        setShoeProp,            // ** 미사용
        setGlassesProp,         // ** 미사용
        hideModel,              // ** 미사용
        hairPhysics,            // ** 미사용
        rotateJointHorse,       // ** 미사용
        rotateAndScaleJointHorse,   // 말의 각부분 '늘리기/줄이기'
        moveJointHorse,         // ** 미사용
        moveJointVehicle,       // ** 미사용
        
        scaleHorse,             // 말 크게/작게
        scaleDragon,            // 용 크게/작게
        scaleVehicle,           // 차량 크게/작게
        
        moveHorse,              // 말 위치 이동
        moveDragon,             // 용 위치 이동
        moveVehicle,            // 차량 위치 이동
        
        AdjustHorstStirrup,     // 말 등자 위치 조정
        setPresetHorse,         // ** 미사용
        setPresetDragon,        // ** 미사용
        setPresetVehicle,       // ** 미사용
        loadNewGlobalProp,      // Global 소품 적용
        deleteGlobalProp,       // Global 소품 삭제
        moveGlobalProp,         // ** 미사용
        scaleGlobalProp,        // ** 미사용
        rotateGlobalProp,       // ** 미사용
        resetGlobalPropAll,     // Global 초기화 (포즈 + 텍스쳐) 
        mirrorPose,             // "좌우 대칭" 버튼

        copyModel,              // "복사 붙여넣기" 버튼
        copyProp,               // Global 소품 "복사 붙여넣기" 버튼
        rotateAndScaleJoint,    // ** 미사용      
        scaleModel,             // ** 미사용
        moveHandProp,           // ** 미사용
        scaleHandProp,          // ** 미사용
        rotHandProp,            // ** 미사용
        changeDress,            // ** 미사용
        
        changeColor_Body,               // 생김새
        changeColor_Hair,               // 색상 변경 - 가발
        changeColor_HandProp,           // 색상 변경 - 손에 적용하는 소품
        changeColor_GlobalProp,         // 색상 변경 - Global 소품
        changeColor_Glasses,            // 색상 변경 - 안경
        changeColor_Eye,                // 색상 변경 - 캐릭터의 눈
        changeColor_Vehicle,            // 색상 변경 - 자동차 또는 보트
        changeColor_Dragon,             // 색상 변경 - 용
        changeColor_Horse,              // 색상 변경 - 말
        changePos_Eye,                  // 캐릭터 눈동자 방향 변경
        changeColor_Costume,            // 옷(캐릭터) 색상 변경
        setHairAcceProp,                // 가발에 적용
        changeColor_HairAcce,
        changeColor_Shoe,               // 색상 변경 - 신발
        
        loadNewHorse,                   // 말 추가
        deleteHorse,                    // 말 삭제
        horseJointMirror,               // ** 미사용
        
        loadNewDragon,                  // 용 추가       
        deleteDragon,                   // 용 삭제
        dragonJointMirror,              // ** 미사용
        
        rotateJointDragon,              // ** 미사용
        rotateJointVehicle,             // ** 미사용
        
        loadNewVehicle,                 // 자동차/보드 추가
    }
}
