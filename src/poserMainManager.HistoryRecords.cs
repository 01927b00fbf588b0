/*
 * Builds and swaps the scene's character models and records every kind of edit as an undo history
 * entry. Model replacement (new type, new dress, or undoing a type change) runs one sequence: load
 * a fresh prefab, copy the old model's transform and appearance onto it, remove the old controller
 * from myLoadedModelList, destroy it, add the new one, then reselect it and move the cursor. The
 * unique ID is carried over at each swap, so lookups through GetModelController keep working after
 * the old object is gone. The AddWork_* helpers each fill one poserWorkHistoryData with a
 * workType, the target's unique ID and its before/after values, then pass it to AddWork. The
 * *_Undo methods reapply a stored value without adding a new entry.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class poserMainManager : MonoBehaviour
{
    /// <summary>
    /// Only opens a confirmation popup for whatever is selected in the active category; nothing is
    /// removed here. The popup type chosen (character, global prop, horse, dragon, vehicle) tells
    /// which delete runs once the user answers. A category outside 0–4 does nothing.
    /// </summary>
    public void OnClickDeleteModel()
    {
        // The category is read once, so at most one of the blocks below can run, even though they
        // are separate ifs rather than else-ifs.
        int _curCategory = myModels_UISelector.GetSelectedCategory();

        if (_curCategory == 0)
        {
            if (curSelectedModel != null)
            {
                // A character is highlighted with SelectAll(true); the other kinds use
                // SetSelect(true).
                curSelectedModel.SelectAll(true);
                popupManager.InitPopup(PopupManageMent_Type.p2_DeleteSelectedCharacter, GetXmlString(4), GetXmlString(13), 0);
            }
            else
            {
                // Only the character category gives feedback when nothing is selected; with no
                // selection, categories 1–4 return silently.
                toastMessageController.SetText(string.Empty, GetXmlString(2), 2f);
            }
        }

        if (_curCategory == 1)
        {
            if (curSelectedProp != null)
            {
                curSelectedProp.SetSelect(true);
                popupManager.InitPopup(PopupManageMent_Type.p9_DeleteSelectedGlobalProp, GetXmlString(4), GetXmlString(174), 0);
            }
        }

        if (_curCategory == 2)
        {
            if (curSelectedHorse != null)
            {
                curSelectedHorse.SetSelect(true);
                popupManager.InitPopup(PopupManageMent_Type.p10_DeleteSelectedHorse, GetXmlString(4), GetXmlString(174), 0);
            }
        }

        if (_curCategory == 3)
        {
            if (curSelectedDragon != null)
            {
                curSelectedDragon.SetSelect(true);
                popupManager.InitPopup(PopupManageMent_Type.p11_DeleteSelectedDragon, GetXmlString(4), GetXmlString(174), 0);
            }
        }

        if (_curCategory == 4)
        {
            if (curSelectedVehicle != null)
            {
                curSelectedVehicle.SetSelect(true);
                popupManager.InitPopup(PopupManageMent_Type.p12_DeleteSelectedVehicle, GetXmlString(4), GetXmlString(174), 0);
            }
        }
    }

    /// <summary>
    /// Undo helpers for single-index changes: find the model by unique ID and apply the stored
    /// index without calling AddWork, so replaying history adds no entry. The ID must belong to a
    /// loaded model, because the lookup result is used unchecked.
    /// </summary>
    void SetShoe_Undo(int _uniqueID, int _newIndex)
    {
        poserModelController selectedModel = GetModelController(_uniqueID);
        selectedModel.SetChangeShoe(_newIndex);
    }

    void SetHairProp_Undo(int _uniqueID, int _newIndex)
    {
        poserModelController selectedModel = GetModelController(_uniqueID);
        selectedModel.SetHairProp(_newIndex);
    }

    void SetGlassesProp_Undo(int _uniqueID, int _newIndex)
    {
        poserModelController selectedModel = GetModelController(_uniqueID);
        selectedModel.SetGlassesProp(_newIndex);
    }

    void SetHairAcce_Undo(int _uniqueID, int _newIndex)
    {
        poserModelController selectedModel = GetModelController(_uniqueID);
        selectedModel.SetHairAcceProp(_newIndex);
    }

    /// <summary>
    /// Unlike the helpers above, this one returns quietly when the ID no longer matches a model.
    /// </summary>
    void SetHandPose_Undo(int _uniqueID, int _handSide, int _handIndex)
    {
        poserModelController model = GetModelController(_uniqueID);
        if (model == null)
            return;

        // Any side value other than LEFT_JOINT is treated as the right hand.
        if (_handSide == ManagerJoint.LEFT_JOINT)
        {
            model.SetHandPresetLeft(_handIndex);
        }
        else
        {
            model.SetHandPresetRight(_handIndex);
        }
    }

    /// <summary>
    /// Mirrors the model's pose in place. Pass false for _bAddWorkHistory to mirror without
    /// recording; an unknown ID does nothing and records nothing.
    /// </summary>
    public void SetMirrorModel(int _uniqueID, bool _bAddWorkHistory)
    {
        poserModelController model = GetModelController(_uniqueID);

        if (model == null)
            return;

        model.SetMirrorPose();
        if (_bAddWorkHistory)
            AddWork_ModelMirror(_uniqueID);
    }

    /// <summary>
    /// Call after the joint has been mirrored. The caller supplies the before values, and the after
    /// values are read now from the joint's local transform. The joint is identified later only by
    /// its GameObject name, and rotation is stored as local Euler angles.
    /// </summary>
    public void AddWork_DragonJointMirror(int _uniqueID, Vector3 prevAngle, Vector3 prevScale, Vector3 prevPos, GameObject _targetObj)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.dragonJointMirror;
        historyData.uniqueID = _uniqueID;
        historyData.prevVectorRot = prevAngle;
        historyData.changedVectorRot = _targetObj.transform.localEulerAngles;
        historyData.prevVectorScale = prevScale;
        historyData.changedVectorScale = _targetObj.transform.localScale;
        historyData.prevVectorPos = prevPos;
        historyData.changedVectorPos = _targetObj.transform.localPosition;
        historyData.targetMainString = _targetObj.name;

        AddWork(historyData);
    }

    /// <summary>
    /// Same record layout as the dragon version, under the horseJointMirror work type.
    /// </summary>
    public void AddWork_HorseJointMirror(int _uniqueID, Vector3 prevAngle, Vector3 prevScale, Vector3 prevPos, bool isStirrup, GameObject _targetObj)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.horseJointMirror;
        historyData.uniqueID = _uniqueID;
        historyData.prevVectorRot = prevAngle;
        historyData.changedVectorRot = _targetObj.transform.localEulerAngles;
        historyData.prevVectorScale = prevScale;
        historyData.changedVectorScale = _targetObj.transform.localScale;
        historyData.prevVectorPos = prevPos;
        historyData.changedVectorPos = _targetObj.transform.localPosition;
        historyData.targetMainString = _targetObj.name;

        AddWork(historyData);
    }

    /// <summary>
    /// Copies the pivot hand's preset onto the other hand of the selected model and records the
    /// change; curSelectedModel must not be null. Example: left 3, right 5, pivot LEFT: right
    /// becomes 3 and a setRightHand entry is stored with prev 5 and changed 3.
    /// </summary>
    public void SetHandPoseMirror(int pivotHand)
    {
        int _index = 0;

        // Matching presets leave nothing to copy, so no history entry is made.
        if (curSelectedModel.curLeftHandPose == curSelectedModel.curRightHandPose)
            return;

        if (pivotHand == ManagerJoint.LEFT_JOINT)
        {
            _index = curSelectedModel.curLeftHandPose;

            // The old right preset must be captured before SetHandPresetRight overwrites it, or
            // the entry could not be undone.
            int prev = curSelectedModel.curRightHandPose;

            curSelectedModel.SetHandPresetRight(_index);

            // The changed value is read back from the model after the set, so it holds whatever
            // SetHandPresetRight actually applied.
            AddWork_ChangeHand(curSelectedModel.uniqueID, ManagerJoint.RIGHT_JOINT, prev, curSelectedModel.curRightHandPose);
        }
        else
        {
            _index = curSelectedModel.curRightHandPose;

            // Captured before SetHandPresetLeft overwrites the left preset.
            int prev = curSelectedModel.curLeftHandPose;

            curSelectedModel.SetHandPresetLeft(_index);

            AddWork_ChangeHand(curSelectedModel.uniqueID, ManagerJoint.LEFT_JOINT, prev, curSelectedModel.curRightHandPose);
        }

    }

    /// <summary>
    /// Rebuilds the model with this unique ID as type newModelID, keeping its dress, transform and
    /// colors. Hair, glasses and hair accessory come from the arguments rather than the old model;
    /// these are the three indices AddWork_ChangeModel packs into prevVectorPos. Nothing is added
    /// to the history.
    /// </summary>
    public void ChangeModel_Undo(int _uniqueID, int newModelID, int _hair, int _glasses, int _hairAcce)
    {
        // The selection has to be remembered before the swap: once the old object is destroyed,
        // curSelectedModel must be pointed at the replacement.
        bool bCheckSelectedModel = false;
        poserModelController curModel = GetModelController(_uniqueID);
        if (curModel == curSelectedModel)      // 변경하려는 모델이 현재 선택된 모델일 경우...
        {
            bCheckSelectedModel = true;
        }

        // The new prefab takes the old model's dress ID, so only the body type changes.
        GameObject newModel = LoadModelPrefab(newModelID, curModel.EquipedDressID);

        mainJointController.SetHideAll();

        // Position, scale and rotation are all copied, so the replacement appears exactly where
        // the old model stood.
        newModel.transform.position = curModel.transform.position;
        newModel.transform.localScale = curModel.transform.localScale;
        newModel.transform.localRotation = curModel.transform.localRotation;

        poserModelController curNewModel = newModel.GetComponent<poserModelController>();

        // Reusing the old unique ID lets history entries and the UI list that refer to this ID
        // still find the model.
        curNewModel.SetID(newModelID, _uniqueID, curModel.EquipedDressID);      // 고유ID만 바꿈

        curNewModel.SetMaterial(curModel.materialIndex);

        curNewModel.ChangeVisibleMode(curModelVisibleMode);
        // The three props are set explicitly just below, from the values captured when the model
        // was first changed.
        curNewModel.CopyModelInfo(curModel, false, false, false);

        curNewModel.SetHairProp(_hair);
        curNewModel.SetGlassesProp(_glasses);
        curNewModel.SetHairAcceProp(_hairAcce);

        // Material 은 여기서..
        curNewModel.ChangeMaterialGlasses(curModel.materialIndex_Glasses);
        curNewModel.ChangeMaterialHairAcce(curModel.EquipHairAcceMaterial);

        // Eye state is copied only when the new model supports eye control and the old model has a
        // left eye. The right eye is then read without its own check, so both eyes are expected
        // together.
        if (newModel.GetComponent<poserModelController>().isAvaliable_EyeControl)
        {
            if (curModel.leftEye != null)
            {


                curNewModel.SetEyeDirection(ManagerJoint.LEFT_JOINT, curModel.leftEye.myEyePosition);
                curNewModel.SetEyeDirection(ManagerJoint.RIGHT_JOINT, curModel.rightEye.myEyePosition);

                curNewModel.ChangeMaterialEye(0, curModel.leftEye.myMaterial);
                curNewModel.ChangeMaterialEye(1, curModel.rightEye.myMaterial);
            }
        }

        // [Shoe]
        curNewModel.SetChangeShoe(curModel.myShoeIndex);
        curNewModel.SetChangeShoeMaterial(curModel.myShoeMaterialIndex);

        //[Skirt]
        curNewModel.ReloadSkirt();
        // The skirt is reloaded first and the costume material applied after it.
        curNewModel.SetMaterialCostume(curModel.costumeMaterialIndex);

        // 3dobject UI 리스트 바꾸자...
        myModels_UISelector.RefreshModelType(_uniqueID, newModelID);

        // The old controller leaves the list before it is destroyed, so the GetModelController
        // call below can only return the new model, which has the same ID.
        this.myLoadedModelList.Remove(curModel);
        curModel.RemoveMe();

        DestroyObject(curModel.gameObject);
        curModel = null;

        // The new controller is appended, making it the last entry in the list.
        this.myLoadedModelList.Add(newModel.GetComponent<poserModelController>());

        // 만약 선택된 모델이면 바로 커서까지 바꿔준다.
        if (bCheckSelectedModel)
        {
            // Only when the replaced model was selected is the selection moved to it, the mover
            // lock cleared and the cursor attached.
            curSelectedModel = GetModelController(_uniqueID);
            curSelectedModel.gameObject.GetComponent<DigitalRubyShared.FingersPanRotateScaleScript>().isLockMover = false;
            cursorController.SetCursor(curSelectedModel.gameObject);
        }

    }

    /// <summary>
    /// Replaces the model with the same body type in a different dress, keeping its unique ID, pose
    /// data and colors. The work is done on curSelectedModel, so the target is selected first.
    /// </summary>
    public bool ChangeDress(int _UniqueID, int _dressID)
    {
        // the figure to change is selected first (undo may name one that is not)
        if (curSelectedModel == null || curSelectedModel.uniqueID != _UniqueID)
            SetSelectModel(_UniqueID, false, false);
        // After the selection above this equals _UniqueID, and it becomes the new model's unique
        // ID.
        int prevID = curSelectedModel.uniqueID;

        UnityEngine.Vector3 newPos = curSelectedModel.transform.position;

        poserModelController curModel = GetModelController(_UniqueID);
        // The current prop indices are written to the shared prevHair/prevGlasses/prevHairAcce
        // fields, the same fields ChangeNewModel fills.
        prevHair = curModel.EquipHairType;
        prevGlasses = curModel.EquipAcceType;
        prevHairAcce = curModel.EquipHairAcceType;

        mainJointController.SetHideAll();

        GameObject newModel = LoadModelPrefab(curModel.modelID, _dressID);

        // The new dress ID is stored on the old controller first, because SetID below reads it
        // back from there.
        curSelectedModel.EquipedDressID = _dressID;

        newModel.transform.position = newPos;
        // Scale is reset to one here, whereas ChangeModel_Undo copies the old scale.
        newModel.transform.localScale = Vector3.one;

        newModel.GetComponent<poserModelController>().SetID(curModel.modelID, prevID, curSelectedModel.EquipedDressID);       // 캐릭터 모델 Prefab ID

        // Info is copied with all three flags true, unlike the other two swap paths.
        newModel.GetComponent<poserModelController>().CopyModelInfo(curSelectedModel, true, true, true);
        newModel.GetComponent<poserModelController>().SetMaterial(curSelectedModel.materialIndex);
        // Eye material and direction are read without a null check, so the selected model must
        // have both eyes.
        newModel.GetComponent<poserModelController>().ChangeMaterialEye(0, curSelectedModel.leftEye.GetMaterialIndex());
        newModel.GetComponent<poserModelController>().ChangeMaterialEye(1, curSelectedModel.rightEye.GetMaterialIndex());
        newModel.GetComponent<poserModelController>().SetEyeDirection(0, curSelectedModel.leftEye.GetDirection());
        newModel.GetComponent<poserModelController>().SetEyeDirection(1, curSelectedModel.rightEye.GetDirection());
        newModel.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);

        newModel.GetComponent<poserModelController>().SetChangeShoe(curSelectedModel.myShoeIndex);
        newModel.GetComponent<poserModelController>().SetChangeShoeMaterial(curSelectedModel.myShoeMaterialIndex);

        newModel.transform.localRotation = curSelectedModel.transform.localRotation;

        // The same swap order as the other replacement paths: leave the list, RemoveMe, destroy,
        // clear the selection and cursor, then add the replacement.
        this.myLoadedModelList.Remove(curSelectedModel);
        curSelectedModel.RemoveMe();

        DestroyObject(curSelectedModel.gameObject);
        curSelectedModel = null;
        cursorController.SetCursor(null);

        this.myLoadedModelList.Add(newModel.GetComponent<poserModelController>());
        // The replacement was just appended, so the last list element is the new model.
        curSelectedModel = this.myLoadedModelList[this.myLoadedModelList.Count - 1];
        curSelectedModel.gameObject.GetComponent<DigitalRubyShared.FingersPanRotateScaleScript>().isLockMover = false;
        cursorController.SetCursor(curSelectedModel.gameObject);

        // Returns false whether or not the swap happened.
        return false;
    }

    /// <summary>
    /// Swaps the selected model for type _modelIndex and records a changeModel entry. Returns true
    /// only when the swap ran.
    /// </summary>
    public bool ChangeNewModel(int _modelIndex)
    {

        // With nothing selected the toast text depends on the list: string 1 when no model is
        // loaded at all, string 2 when models exist but none is selected.
        if (curSelectedModel == null)
        {
            if (myLoadedModelList.Count == 0)
            {
                toastMessageController.SetText(string.Empty, GetXmlString(1), 2f);
            }
            else
            {
                toastMessageController.SetText(string.Empty, GetXmlString(2), 2f);
            }
            return false;
        }

        // Choosing the current type shows string 14 and makes no change or entry.
        if (_modelIndex == curSelectedModel.modelID)
        {
            toastMessageController.SetText(string.Empty, GetXmlString(14), 2f);
            return false;
        }

        // ID, type and props are captured before the old controller is destroyed, because the
        // history entry is built from them after the swap.
        int prevID = curSelectedModel.uniqueID;
        int prevModelId = curSelectedModel.modelID;

        UnityEngine.Vector3 newPos = curSelectedModel.transform.position;
        prevHair = curSelectedModel.EquipHairType;
        prevGlasses = curSelectedModel.EquipAcceType;
        prevHairAcce = curSelectedModel.EquipHairAcceType;

        mainJointController.SetHideAll();

        // The current dress is kept, so only the body type changes.
        GameObject newModel = LoadModelPrefab(_modelIndex, curSelectedModel.EquipedDressID);

        newModel.transform.position = newPos;
        newModel.transform.localScale = Vector3.one;
        newModel.transform.localRotation = curSelectedModel.transform.localRotation;

        newModel.GetComponent<poserModelController>().SetID(_modelIndex, prevID, curSelectedModel.EquipedDressID);
        newModel.GetComponent<poserModelController>().SetMaterial(curSelectedModel.materialIndex);
        newModel.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);

        // Props are not set separately here, unlike in ChangeModel_Undo.
        newModel.GetComponent<poserModelController>().CopyModelInfo(curSelectedModel, false, false, true);
        // Eye state is copied only when the old model has a left eye, and the right eye is assumed
        // present with it.
        if (curSelectedModel.leftEye != null)
        {
            newModel.GetComponent<poserModelController>().SetEyeDirection(0, curSelectedModel.leftEye.myEyePosition);
            newModel.GetComponent<poserModelController>().SetEyeDirection(1, curSelectedModel.rightEye.myEyePosition);
            newModel.GetComponent<poserModelController>().ChangeMaterialEye(0, curSelectedModel.leftEye.myMaterial);
            newModel.GetComponent<poserModelController>().ChangeMaterialEye(1, curSelectedModel.rightEye.myMaterial);
        }

        // [Shoe]
        newModel.GetComponent<poserModelController>().SetChangeShoe(curSelectedModel.myShoeIndex);
        newModel.GetComponent<poserModelController>().SetChangeShoeMaterial(curSelectedModel.myShoeMaterialIndex);

        //[Skirt]
        newModel.GetComponent<poserModelController>().ReloadSkirt();

        newModel.GetComponent<poserModelController>().SetMaterialCostume(curSelectedModel.costumeMaterialIndex);

        // Same teardown order as the other swaps: the list entry is removed before destruction, so
        // no lookup returns the destroyed controller.
        this.myLoadedModelList.Remove(curSelectedModel);
        curSelectedModel.RemoveMe();

        DestroyObject(curSelectedModel.gameObject);
        curSelectedModel = null;
        cursorController.SetCursor(null);

        this.myLoadedModelList.Add(newModel.GetComponent<poserModelController>());
        curSelectedModel = this.myLoadedModelList[this.myLoadedModelList.Count - 1];

        curSelectedModel.gameObject.GetComponent<DigitalRubyShared.FingersPanRotateScaleScript>().isLockMover = false;
        // The UI list row is keyed by the unchanged unique ID, so only its type and name display
        // are refreshed.
        myModels_UISelector.RefreshModelType(prevID, _modelIndex);
        myModels_UISelector.ShowName(0, prevID);
        cursorController.SetCursor(curSelectedModel.gameObject);
        // Recorded after the swap with the old and new type and the old props. Undo passes these
        // back to ChangeModel_Undo to rebuild the previous model.
        AddWork_ChangeModel(prevID, prevModelId, _modelIndex, prevHair, prevGlasses, prevHairAcce);
        return true;
    }

    #region HISTORY_ADDWORK
    /// <summary>
    /// Each helper fills one record and hands it to AddWork. prevIntValue/changedIntValue hold the
    /// before/after index, and uniqueID is the key used to find the target when the entry is
    /// replayed.
    /// </summary>
    private void AddWork_ChangeShoe(int _uniqueID, int _prevShoe, int _changedShoe)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.setShoeProp;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prevShoe;
        historyData.changedIntValue = _changedShoe;

        AddWork(historyData);
    }

    /// <summary>
    /// Hair changes are stored under the setHeadProp work type.
    /// </summary>
    private void AddWork_ChangeHair(int _uniqueID, int _prevHair, int _changedHair)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.setHeadProp;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prevHair;
        historyData.changedIntValue = _changedHair;

        AddWork(historyData);
    }

    private void AddWork_ChangeGlasses(int _uniqueID, int _prevGlasses, int _changedGlasses)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.setGlassesProp;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prevGlasses;
        historyData.changedIntValue = _changedGlasses;

        AddWork(historyData);
    }

    private void AddWork_ChangeHairAcce(int _uniqueID, int _prevHairAcce, int _changedHairAcce)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.setHairAcceProp;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prevHairAcce;
        historyData.changedIntValue = _changedHairAcce;

        AddWork(historyData);
    }

    private void AddWork_ChangeColor_GlobalProp(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = poserMainManager.HistoryType.changeColor_GlobalProp;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;

        AddWork(historyData);
    }

    private void AddWork_ChangeColor_Vehicle(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = poserMainManager.HistoryType.changeColor_Vehicle;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;

        AddWork(historyData);
    }

    private void AddWork_ChangeColor_Dragon(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = poserMainManager.HistoryType.changeColor_Dragon;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;

        AddWork(historyData);
    }

    private void AddWork_ChangeColor_Horse(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = poserMainManager.HistoryType.changeColor_Horse;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;

        AddWork(historyData);
    }

    private void AddWork_ChangeColor_Costume(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = poserMainManager.HistoryType.changeColor_Costume;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;

        AddWork(historyData);
    }

    /// <summary>
    /// Eye color also stores which eye in prevIntValue2, the same slot AddWork_ChangeColor_HandProp
    /// and AddWork_ChangeEyePos use for the side.
    /// </summary>
    private void AddWork_ChangeColor_Eye(int _uniqueID, int _side, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = poserMainManager.HistoryType.changeColor_Eye;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue2 = _side;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;

        AddWork(historyData);
    }

    private void AddWork_ChangeColor_HandProp(int _uniqueID, int _side, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = poserMainManager.HistoryType.changeColor_HandProp;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue2 = _side;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;

        AddWork(historyData);
    }

    /// <summary>
    /// Body color records share the same layout as the other single-index color entries; only the
    /// work type differs.
    /// </summary>
    private void AddWork_ChangeColor_ModelBody(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;
        historyData.workType = poserMainManager.HistoryType.changeColor_Body;
        AddWork(historyData);
    }

    private void AddWork_ChangeColor_Hair(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;
        historyData.workType = poserMainManager.HistoryType.changeColor_Hair;
        AddWork(historyData);
    }

    private void AddWork_ChangeColor_Glasses(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;
        historyData.workType = poserMainManager.HistoryType.changeColor_Glasses;
        AddWork(historyData);
    }

    private void AddWork_ChangeColor_HairAcce(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;
        historyData.workType = poserMainManager.HistoryType.changeColor_HairAcce;
        AddWork(historyData);
    }

    private void AddWork_ChangeColor_Shoe(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;
        historyData.workType = poserMainManager.HistoryType.changeColor_Shoe;
        AddWork(historyData);
    }

    /// <summary>
    /// The side is not stored as a field. It picks one of two work types, setLeftHand or
    /// setRightHand, and any value other than LEFT_JOINT counts as right.
    /// </summary>
    private void AddWork_ChangeHand(int _uniqueID, int _handSide, int _prevHand, int _ChangedHand)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        if (_handSide == ManagerJoint.LEFT_JOINT)
            historyData.workType = poserMainManager.HistoryType.setLeftHand;
        else
            historyData.workType = poserMainManager.HistoryType.setRightHand;

        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prevHand;
        historyData.changedIntValue = _ChangedHand;

        AddWork(historyData);
    }

    /// <summary>
    /// Eye position records the side in prevIntValue2, like eye color, under the changePos_Eye
    /// type.
    /// </summary>
    private void AddWork_ChangeEyePos(int _uniqueID, int _side, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue2 = _side;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;

        historyData.workType = poserMainManager.HistoryType.changePos_Eye;
        AddWork(historyData);
    }

    /// <summary>
    /// Records a dress change as old and new dress IDs.
    /// </summary>
    private void AddWork_ChangeModelDress(int _uniqueID, int _prev, int _changed)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.changeDress;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _prev;
        historyData.changedIntValue = _changed;

        AddWork(historyData);
    }

    /// <summary>
    /// The previous pose comes from the caller; the new pose is captured now through FillCurPose.
    /// Call this after the preset has been applied to the horse.
    /// </summary>
    private void AddWork_PresetChangeHorse(int _uniqueID, HorsePoseData _prevModel, poserHorseController _curModel)
    {

        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.setPresetHorse;
        historyData.uniqueID = _uniqueID;
        historyData.prevHorseData = _prevModel;

        _curModel.FillCurPose(out historyData.changedHorseData);

        AddWork(historyData);
    }

    /// <summary>
    /// Same pattern for dragons: the caller gives the old pose, and the current pose is read from
    /// the controller at call time.
    /// </summary>
    private void AddWork_PresetChangeDragon(int _uniqueID, DragonPoseData _prevModel, PoserDragonController _curModel)
    {

        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.setPresetDragon;
        historyData.uniqueID = _uniqueID;
        historyData.prevDragonData = _prevModel;

        _curModel.FillCurPose(out historyData.changedDragonData);

        AddWork(historyData);
    }

    /// <summary>
    /// Both vehicle poses are supplied by the caller, so the vehicle's current state is not read
    /// here.
    /// </summary>
    public void AddWork_VehicleChangeFullPose(int _uniqueID, VehiclePoseData _prevData, VehiclePoseData _changedData)
    {

        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.setPresetVehicle;
        historyData.uniqueID = _uniqueID;
        historyData.prevVehicleData = _prevData;
        historyData.changedVehicleData = _changedData;

        AddWork(historyData);
    }
    /// <summary>
    /// Uses the same setPresetDragon type as AddWork_PresetChangeDragon, so the two kinds of record
    /// are alike except in who captured the new pose.
    /// </summary>
    public void AddWork_DragonChangeFullPose(int _uniqueID, DragonPoseData _prevData, DragonPoseData _changedData)
    {

        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.setPresetDragon;
        historyData.uniqueID = _uniqueID;
        historyData.prevDragonData = _prevData;
        historyData.changedDragonData = _changedData;

        AddWork(historyData);
    }

    /// <summary>
    /// The new state is snapshotted through FillModelData at call time, so call this after the
    /// preset has been applied.
    /// </summary>
    private void AddWork_PresetChange(int _uniqueID, poserModelSaveData _prevModel, poserModelController _curModel)
    {

        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.setPresetModel;
        historyData.uniqueID = _uniqueID;
        historyData.prevModelData = _prevModel;

        _curModel.FillModelData(out historyData.changedModelData);

        AddWork(historyData);
    }

    /// <summary>
    /// A mirror entry holds only the model ID, with no before or after pose.
    /// </summary>
    private void AddWork_ModelMirror(int _uniqueID)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.mirrorPose;
        historyData.uniqueID = _uniqueID;

        AddWork(historyData);
    }

    /// <summary>
    /// Only a before snapshot is taken, read from the live controller, so this must run before the
    /// pose is reset.
    /// </summary>
    private void AddWork_ResetDefaultPose(int _uniqueID, poserModelController _prevData)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.resetTPose;
        historyData.uniqueID = _uniqueID;
        _prevData.FillModelData(out historyData.prevModelData);
        AddWork(historyData);
    }

    /// <summary>
    /// Stores category, prop ID and local position, rotation (as a quaternion) and scale, so the
    /// prop can be rebuilt. Call before the prop is destroyed. Note the slot order: category in
    /// prevIntValue, ID in prevIntValue2, the reverse of AddWork_NewProp.
    /// </summary>
    private void AddWork_DeleteGlobalProp(int _uniqueID, poserPropController _curProp)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.deleteGlobalProp;
        historyData.uniqueID = _uniqueID;                                                   // key
        historyData.prevIntValue = _curProp.propCategory;
        historyData.prevIntValue2 = _curProp.propID;                       // index
        historyData.prevVectorPos = _curProp.gameObject.transform.localPosition;
        historyData.prevRotationMain = _curProp.gameObject.transform.localRotation;
        historyData.prevVectorScale = _curProp.gameObject.transform.localScale;

        AddWork(historyData);
    }

    /// <summary>
    /// Snapshots the whole model through FillModelData; this must happen while the controller still
    /// exists.
    /// </summary>
    private void AddWork_DeleteModel(int _uniqueID, poserModelController _curModel)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.deleteModel;
        historyData.uniqueID = _uniqueID;                                                   // key

        _curModel.FillModelData(out historyData.prevModelData);

        AddWork(historyData);
    }

    /// <summary>
    /// The three prop indices are packed into one Vector3 as floats. For example hair 3, glasses 0
    /// and accessory 7 are stored as (3, 0, 7); a float holds whole numbers of this size exactly,
    /// so they survive the round trip back to int.
    /// </summary>
    private void AddWork_ChangeModel(int _uniqueID, int _prevModelID, int _changedModelID, int _prevHair, int _prevGlasses, int _prevHairAcce)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.changeModel;
        historyData.uniqueID = _uniqueID;                                                   // key
        historyData.prevIntValue = _prevModelID;
        historyData.changedIntValue = _changedModelID;
        historyData.prevVectorPos = new UnityEngine.Vector3(_prevHair, _prevGlasses, _prevHairAcce);
        AddWork(historyData);
    }

    /// <summary>
    /// Here the index goes in prevIntValue and the category in prevIntValue2.
    /// </summary>
    private void AddWork_NewProp(int _uniqueID, int _category, int _index)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.loadNewGlobalProp;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _index;
        historyData.prevIntValue2 = _category;

        AddWork(historyData);
    }

    /// <summary>
    /// Stores the prop's previous position, scale and rotation and its new position. No new scale
    /// or rotation is kept.
    /// </summary>
    private void AddWork_PropReset(int _uniqueID, int _category, int _index, UnityEngine.Vector3 _prevPos, UnityEngine.Vector3 _prevScale, UnityEngine.Quaternion _prevRotate, UnityEngine.Vector3 _changedPos)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.resetGlobalPropAll;
        historyData.uniqueID = _uniqueID;
        historyData.prevVectorPos = _prevPos;
        historyData.prevVectorScale = _prevScale;
        historyData.prevRotationMain = _prevRotate;
        historyData.changedVectorPos = _changedPos;

        AddWork(historyData);
    }

    /// <summary>
    /// Snapshots the passed controller through FillModelData at call time, under the copyModel work
    /// type.
    /// </summary>
    private void AddWork_CopyModel(int _uniqueID, poserModelController _data)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.copyModel;
        historyData.uniqueID = _uniqueID;
        _data.FillModelData(out historyData.prevModelData);

        AddWork(historyData);
    }

    /// <summary>
    /// Only the ID and model type are recorded for a newly loaded model.
    /// </summary>
    private void AddWork_NewModel(int _uniqueID, int _modelID)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.loadNewModel;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _modelID;

        AddWork(historyData);
    }

    /// <summary>
    /// Whether armor was equipped is carried in the bHasSubJoint flag.
    /// </summary>
    private void AddWork_LoadNewHorse(int _uniqueID, int _horseID, bool _bEquipArmor)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.loadNewHorse;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _horseID;
        historyData.bHasSubJoint = _bEquipArmor;

        AddWork(historyData);
    }

    /// <summary>
    /// Records the unique ID and vehicle type ID for a loaded vehicle.
    /// </summary>
    private void AddWork_LoadVehicle(int _uniqueID, int _vehicleID)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.loadNewVehicle;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _vehicleID;

        AddWork(historyData);
    }

    /// <summary>
    /// Records the unique ID and dragon type ID for a loaded dragon.
    /// </summary>
    private void AddWork_LoadNewDragon(int _uniqueID, int _dragonID)
    {
        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.loadNewDragon;
        historyData.uniqueID = _uniqueID;
        historyData.prevIntValue = _dragonID;

        AddWork(historyData);
    }

    /// <summary>
    /// No entry is made when the scale did not change. Unity's Vector3 == treats vectors as equal
    /// when they differ only by a tiny amount, so a negligible rescale is not recorded either.
    /// </summary>
    private void AddWork_ScaleModel(int _uniqueID, UnityEngine.Vector3 _prevScale, UnityEngine.Vector3 _newScale)
    {

        if (_prevScale == _newScale)
        {
            return;
        }

        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.scaleModel;
        historyData.uniqueID = _uniqueID;
        historyData.prevVectorScale = _prevScale;
        historyData.changedVectorScale = _newScale;

        AddWork(historyData);
    }

    /// <summary>
    /// Same no-change check as AddWork_ScaleModel, under the horse work type.
    /// </summary>
    private void AddWork_ScaleHorse(int _uniqueID, UnityEngine.Vector3 _prevScale, UnityEngine.Vector3 _newScale)
    {
        if (_prevScale == _newScale)
        {
            return;
        }

        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.scaleHorse;
        historyData.uniqueID = _uniqueID;
        historyData.prevVectorScale = _prevScale;
        historyData.changedVectorScale = _newScale;

        AddWork(historyData);
    }

    /// <summary>
    /// The vehicle version skips unchanged scales the same way.
    /// </summary>
    private void AddWork_ScaleVehicle(int _uniqueID, UnityEngine.Vector3 _prevScale, UnityEngine.Vector3 _newScale)
    {
        if (_prevScale == _newScale)
        {
            return;
        }

        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.scaleVehicle;
        historyData.uniqueID = _uniqueID;
        historyData.prevVectorScale = _prevScale;
        historyData.changedVectorScale = _newScale;

        AddWork(historyData);
    }

    /// <summary>
    /// The dragon version also returns without recording when the before and after scales compare
    /// equal.
    /// </summary>
    private void AddWork_ScaleDragon(int _uniqueID, UnityEngine.Vector3 _prevScale, UnityEngine.Vector3 _newScale)
    {
        if (_prevScale == _newScale)
        {
            return;
        }

        poserWorkHistoryData historyData = new poserWorkHistoryData();
        historyData.workType = HistoryType.scaleDragon;
        historyData.uniqueID = _uniqueID;
        historyData.prevVectorScale = _prevScale;
        historyData.changedVectorScale = _newScale;

        AddWork(historyData);
    }
    #endregion
}
