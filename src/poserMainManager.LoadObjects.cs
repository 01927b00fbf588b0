/*
 * Creates, restores and duplicates the objects placed in the poser scene: human models, props,
 * horses, dragons, vehicles and folders. It also applies saved poses to them. Each creation path
 * instantiates a prefab from Resources or from a downloaded bundle in myDownloadedBundle, resets
 * its transform and takes a unique ID from a per-kind seed counter or from the caller. It then
 * adds the controller to the matching loaded list and registers an icon with myModels_UISelector.
 * Prop, vehicle, dragon and horse loads record a work-history entry only when no ID is forced, so
 * the *_Undo paths can rebuild objects under their old IDs without adding new entries. Count
 * limits come from IsPurchaseUser and IsPurchaseDLC.
 */
using UnityEngine;


public partial class poserMainManager : MonoBehaviour {

    /// <summary>
    /// Looks the horse up by unique ID, and an unknown ID does nothing. Null data resets the horse
    /// to its default pose; otherwise the data is copied onto the horse.
    /// </summary>
    void ChangeHorsePreset(int _uniqueID, HorsePoseData _data) {

        poserHorseController c = GetHorseController(_uniqueID);

        if(c == null) {
            return;
        }

        if(_data == null) {
            c.ResetPose();
        }else{
            c.SetCopyPose(_data, true);
        }
    }

    /// <summary>
    /// Works the same way as ChangeHorsePreset, using the dragon controller and DragonPoseData.
    /// </summary>
    void ChangeDragonPreset(int _uniqueID, DragonPoseData _data) {

        PoserDragonController c = GetDragonController(_uniqueID);

        if (c == null) {
            return;
        }

        if (_data == null) {
            c.ResetPose();
        } else {
            c.SetCopyPose(_data, true);
        }
    }

    /// <summary>
    /// Null data puts the model back to its default pose through SetDefaultPose; otherwise the
    /// saved model info is copied onto it. An ID with no model is ignored.
    /// </summary>
    public void ChangeFullModelPose(int _uniqueID, poserModelSaveData _data) {

        poserModelController c = GetModelController(_uniqueID);
           
        if(c == null) {
            return;
        }

        if(_data == null) {
            c.SetDefaultPose();
        }else{
            c.CopyModelInfo(_data, true);
        }
    }

    /// <summary>
    /// Turns a dress ID into the guard flag of the bool overload. Dress 0 loads without the guard,
    /// and every other value, negatives included, loads with it. For example, dress 2 calls
    /// LoadModelPrefab(type, true). Model types 13 and above are forced onto the guarded path
    /// anyway.
    /// </summary>
    public GameObject LoadModelPrefab(int _modelType, int _dressID) {
        if (_dressID == 0) {
            return LoadModelPrefab(_modelType, false);
        } else {
            return LoadModelPrefab(_modelType, true);
        }

    }

    /// <summary>
    /// Indices that are not DLC models count as ready and return true without checking any pack,
    /// with _packIndex left at eNone. For a DLC index the result comes from CheckDLCState for its
    /// pack. For example, index 5 returns true at once, while index 30 maps to eArmorPack1 and
    /// CheckDLCState decides.
    /// </summary>
    public bool isDLCModelReady(int _index, out DLCAssetIndex _packIndex) {

        if (isDLCModel(_index, out _packIndex)) {
            if(CheckDLCState(_packIndex, false)) {
                return true;
            }

            return false;
        }

        return true;
    }

    public bool isDLCModel(int _index, out DLCAssetIndex packIndex) {

        // An out parameter must be set on every return path, so it starts at eNone for the
        // early-return and default cases.
        packIndex = DLCAssetIndex.eNone;

        // Indices below 13 are never DLC models. Indices 13 to 17 also fall through to the default
        // case below and return false.
        if (_index < 13) {
            return false;
        }

        // Index 18 to 22 or 27 to 29 maps to eCostumeModels1, 23 to 26 to eCollaboration1, and 30
        // to 31 to eArmorPack1. Anything above 31 is not a DLC model.
        switch(_index) {

            case 18: case 19: case 20: case 21: case 22: case 27: case 28: case 29:
                packIndex = DLCAssetIndex.eCostumeModels1;
                return true;

            case 23: case 24: case 25: case 26:
                packIndex = DLCAssetIndex.eCollaboration1;
                return true;

            case 30: case 31:
                packIndex = DLCAssetIndex.eArmorPack1;
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// Chooses the prefab source for a model type. Without the guard it loads from the NudeModelEye
    /// folder. With the guard, DLC types load from their downloaded bundle when the pack is ready,
    /// and returns null when it is not. Other guarded types load from the RashGaurdModelEye folder.
    /// </summary>
    public GameObject LoadModelPrefab(int _modelType, bool _isAttachedGuard) {

        // For example, type 15 requested with false still takes the guarded path. Because 15 is
        // not a DLC index, it loads from RashGaurdModelEye.
        if(_modelType >= 13) {
            _isAttachedGuard = true;
        }

        if (!_isAttachedGuard) {
            // prefabModelsName is indexed directly by the model type, so the type must lie within
            // that array.
            return (GameObject)Instantiate(Resources.Load(string.Format("{0}{1}", "NudeModelEye/", prefabModelsName[_modelType])));
        }


        DLCAssetIndex packIndex;
        if (isDLCModel(_modelType, out packIndex)) {

            // isDLCModelReady calls isDLCModel again and writes the same pack index into
            // packIndex.
            if (isDLCModelReady(_modelType, out packIndex)) {

                // The bundle array is indexed by the pack enum's integer value, and the asset path
                // is built by GetBundleFullPath from the pack and the prefab name.
                return (GameObject)Instantiate(myDownloadedBundle[(int)packIndex].LoadAsset(GetBundleFullPath(packIndex, prefabModelsName[_modelType])));

            } else {
                return null;
            }
        }else{
            return (GameObject)Instantiate(Resources.Load(string.Format("{0}{1}", "RashGaurdModelEye/", prefabModelsName[_modelType])));
        }
    }



    /// <summary>
    /// Moves the currently selected model under the folder whose ID is 0.
    /// </summary>
    public void OnClickGroup_Model() {
        AddChild_Folder(0, curSelectedModel.uniqueID);
    }

    public void OnClickGroup_Props() {

    }

    public void OnClickGroup_Animals() {

    }

    public void OnClickCreateFolder() {
        
        OnCreateFolder();
    }

    /// <summary>
    /// With the default -1, the folder takes the next ID from curUniqueSeed_Folder and advances the
    /// seed; for example, seed 3 gives folder 3 and leaves the seed at 4. Any other value is used
    /// as given and the seed is not touched, so a restored folder keeps its earlier ID.
    /// </summary>
    public void OnCreateFolder(int _uniqueID = -1) {
      

        int targetUniqueID = 0;
        if(_uniqueID == -1) {
            targetUniqueID = curUniqueSeed_Folder;
            curUniqueSeed_Folder++;
        } else {
            targetUniqueID = _uniqueID;
        }
        
        //Folder Setting
        GameObject _newFolder = new GameObject();
        // Every folder gets this same name. Folders are told apart by the UniqueID on their
        // controller.
        _newFolder.name = "Folder01";
        _newFolder.AddComponent<PoserFolderController>();
        _newFolder.GetComponent<PoserFolderController>().UniqueID = targetUniqueID;
        // Parents the folder under folderManager and zeroes its local transform so it sits at the
        // manager's origin.
        _newFolder.transform.parent = folderManager.transform;
        _newFolder.transform.localPosition = Vector3.zero;
        _newFolder.transform.localScale = Vector3.one;
        _newFolder.transform.localEulerAngles = Vector3.zero;
        myLoadedFolderList.Add(_newFolder.GetComponent<PoserFolderController>());

        // Folders register with icon kind 100 and no item index (-1).
        myModels_UISelector.AddIcon(100, -1, targetUniqueID);
    }

    /// <summary>
    /// Reparents a model under a folder, both found by ID. Neither lookup is checked for null here,
    /// so both objects must exist.
    /// </summary>
    public void AddChild_Folder(int _parentID, int _childID) {
        poserModelController _model = GetModelController(_childID);
        PoserFolderController _folder = GetFolderController(_parentID);
        
        // The world position, local scale and world rotation are captured before reparenting,
        // because setting the parent changes how the local values are read.
        Vector3 original_pos		= _model.transform.position;
		Vector3 original_scale	    = _model.transform.localScale;
		Vector3 original_rotation	= _model.transform.eulerAngles;


        // After parenting, the position is restored in world space. The captured scale and
        // rotation are written back as local values relative to the folder.
        _model.transform.parent = _folder.transform;
		_model.transform.position = original_pos;
		_model.transform.localScale = original_scale;
		_model.transform.localEulerAngles = original_rotation;

        // ParentGroup records on the model which folder ID now holds it.
        _model.ParentGroup = _parentID;
    }

    public void DeleteChild_Folder(int _parentID, int _childID) {

    }

    /// <summary>
    /// Rebuilds a deleted model under its old unique ID from saved data. The prefab, ID, material
    /// and visibility are set first, and CopyModelInfo then applies the saved state on top. No
    /// work-history entry is added here.
    /// </summary>
    public void DeleteModel_Undo(int _uniqueID, poserModelSaveData _data) {

        // This uses the int overload: EquipBody 0 loads the unguarded prefab and any other value
        // loads the guarded one.
        GameObject _newModel = LoadModelPrefab(_data._modelType, _data.EquipBody);
        _newModel.transform.position	= Vector3.zero;
        _newModel.transform.localScale	= Vector3.one;
        _newModel.GetComponent<poserModelController>().SetID(_data._modelType, _uniqueID, _data.EquipBody);
		_newModel.GetComponent<poserModelController>().SetMaterial(_data.materialIndex);
		_newModel.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);


        _newModel.GetComponent<poserModelController>().CopyModelInfo(_data, true);

        myLoadedModelList.Add(_newModel.GetComponent<poserModelController>());
        myModels_UISelector.AddIcon(0, _data._modelType, _uniqueID);

        // If the rebuilt model is the only one loaded, it becomes the current selection. For
        // example, an empty list reaches Count 1 after the Add above and triggers this.
        if(myLoadedModelList.Count == 1) {
            curSelectedModel	= myLoadedModelList[0];
            SetSelectModel(_uniqueID, true, false);
        }
    }

    /// <summary>
    /// Reloads the horse under its old ID. Because the ID is forced, LoadNewHorse takes the same
    /// seed and limit steps but skips its history entry. Always returns false, and the created
    /// object is discarded.
    /// </summary>
    public bool LoadNewHorse_Undo(int _uniqueID, int _horseID, bool _bHasEquip) {
        LoadNewHorse(_horseID, _bHasEquip, true, _uniqueID);

        return false;
    }

    /// <summary>
    /// Reloads the dragon under its old ID. The forced ID stops LoadNewDragon from advancing the
    /// dragon seed or adding a history entry.
    /// </summary>
    public void LoadNewDragon_Undo(int _uniqueID, int _dragonID) {


        LoadNewDragon(_dragonID, true, _uniqueID);
    }
    /// <summary>
    /// Reloads the vehicle under its old ID. The forced ID stops LoadNewVehicle from advancing the
    /// vehicle seed or adding a history entry.
    /// </summary>
    public void LoadNewVehicle_Undo(int _uniqueID, int _vehicleID) {


        LoadNewVehicle(_vehicleID, true, _uniqueID);
    }


    /// <summary>
    /// Rebuilds a model under its old ID with the guarded prefab, dress 1, material 0 and costume
    /// material 0. No saved pose is applied, unlike DeleteModel_Undo. Always returns false.
    /// </summary>
    public bool LoadModel_Undo(int _uniqueID, int _modelIndex) {


        GameObject _newModel = LoadModelPrefab(_modelIndex, true);
        _newModel.transform.position	= Vector3.zero;
        _newModel.transform.localScale	= Vector3.one;
        _newModel.GetComponent<poserModelController>().SetID(_modelIndex, _uniqueID, 1);
		_newModel.GetComponent<poserModelController>().SetMaterial(0);
		_newModel.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);
		_newModel.GetComponent<poserModelController>().RefreshHighlightMesh();
        _newModel.GetComponent<poserModelController>().ReloadSkirt();
        _newModel.GetComponent<poserModelController>().SetMaterialCostume(0);
        
        
        myLoadedModelList.Add(_newModel.GetComponent<poserModelController>());
        myModels_UISelector.AddIcon(0, _modelIndex, _uniqueID);

        // Hides the skirt UI group after loading, which LoadNewModel also does.
        uiSkirtGroup.HideAll();

        if(myLoadedModelList.Count == 1) {
            curSelectedModel	= myLoadedModelList[0];
            SetSelectModel(_uniqueID, true, false);
        }

        return false;
    }


    /// <summary>
    /// Returns true once the loaded model count reaches the cap, which is 3, or 14 for a purchase
    /// user. For example, a purchase user with 14 models gets true and one with 13 gets false.
    /// </summary>
    public bool isLimitLoadModel() {

        int limitCount = 3;

        if(IsPurchaseUser()) {
            limitCount = 14;
        }

        if(myLoadedModelList.Count >= limitCount) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The prop cap is 80 for a purchase user and 3 otherwise. The check is count &gt;= cap, so the
    /// third prop is the last one a non-purchase user can load.
    /// </summary>
    public bool isLimitPropCount() {
        int limitCount = 80;

        if(!IsPurchaseUser()) {
            limitCount = 3;
        }

        if (myLoadedPropList.Count >= limitCount) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Without the ez_horse purchase this returns false, so no count cap applies here. With it, the
    /// cap is 2, or 6 for a purchase user.
    /// </summary>
    public bool isLimitHorseCount() {

        if (!IsPurchaseDLC(PRODUCTS_ID.ez_horse)) {
            return false;
        }

        int limitCount = 2;

        if(IsPurchaseUser()) {
            limitCount = 6;
        }

        if (myLoadedHorseList.Count >= limitCount) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Without the ez_dragon purchase no cap applies here. With it, the cap is 2, or 6 for a
    /// purchase user.
    /// </summary>
    public bool isLimitDragonCount() {
        if (!IsPurchaseDLC(PRODUCTS_ID.ez_dragon)) {
            return false;
        }

        int limitCount = 2;

        if (IsPurchaseUser()) {
            limitCount = 6;
        }

        if (myLoadedDragonList.Count >= limitCount) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Without the ez_bicycle purchase no cap applies here. With it, the cap is 4, or 12 for a
    /// purchase user.
    /// </summary>
    public bool isLimitVehicleCount() {

        if (!IsPurchaseDLC(PRODUCTS_ID.ez_bicycle)) {
            return false;
        }

        int limitCount = 4;

        if (IsPurchaseUser()) {
            limitCount = 12;
        }

        if (myLoadedVehicleList.Count >= limitCount) {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Restores a prop with an explicit ID and transform. No count limit is checked and no history
    /// entry is added. Index 0 or below returns before anything is created.
    /// </summary>
    public void LoadNewProp_Undo(int _propCategory, int _propIndex, int _uniqueID, Vector3 _pos, Vector3 _scale, Quaternion _rotate, bool _needGround) {
        GameObject _newProp = null;

        if(_propIndex <= 0) {
            return;
        }

        if(_propCategory == 0) {
            // {0:00} pads the index to at least two digits. For example, category 1 with index 7
            // loads "Props/prefab_Props_Normal_07", and index 123 stays "123".
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Figure_{0:00}", _propIndex)));
        }else if(_propCategory == 1) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Normal_{0:00}", _propIndex)));
        }else if(_propCategory == 2) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Education_{0:00}", _propIndex)));
        } else if (_propCategory == 3) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_GlobalHand_{0:00}", _propIndex)));
        } else if (_propCategory == 4) {
            if (CheckDLCState(DLCAssetIndex.eFantasyPack, true)) {
                _newProp = (GameObject)Instantiate(instance.myDownloadedBundle[(int)DLCAssetIndex.eFantasyPack].LoadAsset(string.Format("assets/resources/assetbundleresources/fantasypack/prefab_props_global_fantasy_{0:00}.prefab", _propIndex)));
            }
            
        }else if(_propCategory == 5) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Global_Modern_{0:00}", _propIndex)));
        }
        
        _newProp.GetComponent<poserPropController>().propCategory = _propCategory;
        _newProp.GetComponent<poserPropController>().uniqueID = _uniqueID;
        _newProp.GetComponent<poserPropController>().propID = _propIndex;
        _newProp.GetComponent<poserPropController>().SetSelect(false);


        _newProp.transform.localPosition = _pos;
        _newProp.transform.localScale = _scale;
        _newProp.transform.localRotation = _rotate;

        // When grounding is requested, the height returned by FindGround is subtracted from the
        // restored y position. For example, a result of 0.4 lowers the prop by 0.4.
        if (_needGround) {
            float h = _newProp.GetComponent<poserPropController>().FindGround();
            _newProp.transform.localPosition += new Vector3(0, -h, 0);

        }

        myLoadedPropList.Add(_newProp.GetComponent<poserPropController>());

        // Props register with icon kind 1 and their prop index.
        myModels_UISelector.AddIcon(1, _propIndex, _uniqueID);
    }

    

    /// <summary>
    /// Creates a new prop at the origin. An index of 0 or below returns null. Reaching the prop cap
    /// shows toast string 164 for 2 seconds and returns null. The Fantasy category returns null
    /// when its pack is not available.
    /// </summary>
    public GameObject LoadNewProp(int _propCategory, int _propIndex, bool _bForceUniqueID = false, int _uniqueID = 0) {
        if (_propIndex <= 0) {
            return null;
        }

        if(isLimitPropCount()) {
            toastMessageController.SetText(string.Empty, GetXmlString(164), 2.0f);
            return null;
        }


        GameObject _newProp;

        if (_propCategory == 0) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Figure_{0:00}", _propIndex)));
        } else if (_propCategory == 1) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Normal_{0:00}", _propIndex)));
        } else if (_propCategory == 2) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Education_{0:00}", _propIndex)));
        } else if (_propCategory == 3) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_GlobalHand_{0:00}", _propIndex)));
        } else if (_propCategory == 4) {
            if (CheckDLCState(DLCAssetIndex.eFantasyPack, true)) {
                _newProp = (GameObject)Instantiate(instance.myDownloadedBundle[(int)DLCAssetIndex.eFantasyPack].LoadAsset(string.Format("assets/resources/assetbundleresources/fantasypack/prefab_props_global_fantasy_{0:00}.prefab", _propIndex)));
            } else {
                return null;
            }
        } else {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Global_Modern_{0:00}", _propIndex)));
        }

        _newProp.transform.localPosition = Vector3.zero;
        _newProp.transform.localScale = Vector3.one;
        _newProp.transform.localRotation = Quaternion.identity;


        // By default the prop takes the current seed and the seed then advances, so seed 7 gives
        // ID 7 and leaves 8. A forced ID is used as given and leaves the seed unchanged.
        int _tempUniqueID = curUniqueSeed_Prop;

        if (_bForceUniqueID) {
            _tempUniqueID = _uniqueID;
        }else{
            curUniqueSeed_Prop++;
        }



        _newProp.GetComponent<poserPropController>().propCategory = _propCategory;
        _newProp.GetComponent<poserPropController>().uniqueID = _tempUniqueID;
        _newProp.GetComponent<poserPropController>().propID = _propIndex;
        _newProp.GetComponent<poserPropController>().SetSelect(false);

        // The prop is dropped from the origin by the height FindGround reports.
        float height = _newProp.GetComponent<poserPropController>().FindGround();
        _newProp.transform.localPosition = new Vector3(0, -height, 0);


        myLoadedPropList.Add(_newProp.GetComponent<poserPropController>());

        myModels_UISelector.AddIcon(1, _propIndex, _tempUniqueID);

        // Only props created with a fresh ID are recorded in the work history; a forced ID skips
        // the entry.
        if (!_bForceUniqueID) {
            AddWork_NewProp(_tempUniqueID, _propCategory, _propIndex);
        }
        return _newProp;
    }


    /// <summary>
    /// Duplicates a prop by loading a new instance from the source's category and prop ID, not by
    /// cloning the object. The unique ID is reserved, and the seed advanced, before the source is
    /// looked up.
    /// </summary>
    public GameObject CopyPasteProp(int _srcUniqueID, bool _bForceUniqueID = false, int _forcedUniqueID = 0, bool _bAddWorkHistory = true) {
        int _uniqueID = curUniqueSeed_Prop;

        if (_bForceUniqueID) {
            _uniqueID = _forcedUniqueID;
        } else {
            curUniqueSeed_Prop++;
        }
        
        poserPropController _srcProp = GetPropController(_srcUniqueID);
        GameObject _newProp = null;

        if (_srcProp.propCategory == 0) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Figure_{0:00}", _srcProp.propID)));
        } else if (_srcProp.propCategory == 1) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Normal_{0:00}", _srcProp.propID)));
        } else if (_srcProp.propCategory == 2) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Education_{0:00}", _srcProp.propID)));
        } else if (_srcProp.propCategory == 3) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_GlobalHand_{0:00}", _srcProp.propID)));
        } else if (_srcProp.propCategory == 4) {
            if (CheckDLCState(DLCAssetIndex.eFantasyPack, true)) {
                _newProp = (GameObject)Instantiate(instance.myDownloadedBundle[(int)DLCAssetIndex.eFantasyPack].LoadAsset(string.Format("assets/resources/assetbundleresources/fantasypack/prefab_props_global_fantasy_{0:00}.prefab", _srcProp.propID)));
            }
        }else if(_srcProp.propCategory == 5) {
            _newProp = (GameObject)Instantiate(Resources.Load(string.Format("Props/prefab_Props_Global_Modern_{0:00}", _srcProp.propID)));
        }
        


        
        _newProp.GetComponent<poserPropController>().propCategory = _srcProp.propCategory;
        _newProp.GetComponent<poserPropController>().uniqueID = _uniqueID;
        _newProp.GetComponent<poserPropController>().propID = _srcProp.propID;
        _newProp.GetComponent<poserPropController>().SetSelect(false);

        // Places the copy one unit along local x from the source and copies the source's scale and
        // rotation.
        _newProp.transform.localPosition = _srcProp.gameObject.transform.localPosition + new Vector3(1, 0, 0);
        _newProp.transform.localScale = _srcProp.gameObject.transform.localScale;
        _newProp.transform.localRotation = _srcProp.gameObject.transform.localRotation;


        myLoadedPropList.Add(_newProp.GetComponent<poserPropController>());

        myModels_UISelector.AddIcon(1, _srcProp.propID, _uniqueID);

        return _newProp;
    }

    /// <summary>
    /// Reserves the vehicle ID here, then calls LoadNewVehicle with that ID forced. The seed
    /// therefore advances only once and LoadNewVehicle adds no history entry. The source's current
    /// pose is read with FillCurPose and applied to the copy.
    /// </summary>
    public GameObject CopyPasteVehicle(int _srcUniqueID, bool _bForceUniqueID = false, int _forcedUniqueID = 0, bool _bAddWorkHistory = true) {
        
        int _tempUniqueID = curUniqueSeed_Vehicle;
        if (_bForceUniqueID) {
            _tempUniqueID = _forcedUniqueID;
        } else {
            curUniqueSeed_Vehicle++;
        }

        PoserVehicleController _srcVehicle = GetVehicleController(_srcUniqueID);
        GameObject _newVehicle = LoadNewVehicle(_srcVehicle.bikeID, true, _tempUniqueID);

        VehiclePoseData _data;
        _srcVehicle.FillCurPose(out _data);
        _newVehicle.GetComponent<PoserVehicleController>().SetCopyPose(_data, true);

        return _newVehicle;
    }

    public GameObject CopyPasteDragon(int _srcUniqueID, bool _bForceUniqueID = false, int _forcedUniqueID = 0, bool _bAddWorkHistory = true) {


        // The ID is chosen before loading and then passed as forced, so LoadNewDragon neither
        // advances the seed again nor records history.
        int _tempUniqueID = curUniqueSeed_Dragon;
        if (_bForceUniqueID) {
            _tempUniqueID = _forcedUniqueID;
        } else {
            curUniqueSeed_Dragon++;
        }
        PoserDragonController _srcDragon = GetDragonController(_srcUniqueID);
        // Always loads dragon ID 1, whatever the source dragon is. The pose is then copied from
        // the source below.
        GameObject _newDragon = LoadNewDragon(1, true, _tempUniqueID);

        DragonPoseData _data;
        _srcDragon.FillCurPose(out _data);
        _newDragon.GetComponent<PoserDragonController>().SetCopyPose(_data, true);

        return _newDragon;
    }

    /// <summary>
    /// Reserves a horse ID, loads horse 1 with the armor flag set and that ID forced, then copies
    /// the pose straight from the source controller.
    /// </summary>
    public GameObject CopyPasteHorse(int _srcUniqueID, bool _bForceUniqueID = false, int _forcedUniqueID = 0, bool _bAddWorkHistory = true) {
        int _uniqueID = curUniqueSeed_Horse;

        if (_bForceUniqueID) {
            _uniqueID = _forcedUniqueID;
        }else{
            curUniqueSeed_Horse++;
        }




        poserHorseController _srcHorse = GetHorseController(_srcUniqueID);


        GameObject _newHorse = LoadNewHorse(1, true, true, _uniqueID);



        _newHorse.GetComponent<poserHorseController>().SetCopyPose(_srcHorse);

        return _newHorse;
    }

    /// <summary>
    /// UniqueSeed is incremented before use, unlike the prop, horse, dragon and vehicle seeds,
    /// which are used first and then incremented. For example, a seed of 5 gives the copy ID 6 and
    /// leaves the seed at 6.
    /// </summary>
    public GameObject CopyPasteModel(int _srcUniqueID, bool _bForceUniqueID = false, int _forcedUniqueID = 0, bool _bAddWorkHistory = true) {

        int _uniqueID = UniqueSeed;

        if (_bForceUniqueID) {
            _uniqueID = _forcedUniqueID;
        } else {
            UniqueSeed++;
            _uniqueID = UniqueSeed;
        }


        poserModelController _srcModel = GetModelController(_srcUniqueID);

        // The source's equipped dress ID picks the prefab variant, so dress 0 copies as unguarded.
        GameObject _newModel = LoadModelPrefab(_srcModel.modelID, _srcModel.EquipedDressID);
        _newModel.transform.localScale		= _srcModel.gameObject.transform.localScale;
		_newModel.transform.localRotation	= _srcModel.gameObject.transform.localRotation;
		_newModel.GetComponent<poserModelController>().SetID(_srcModel.modelID, _uniqueID, _srcModel.EquipedDressID);
		_newModel.GetComponent<poserModelController>().SetMaterial(_srcModel.materialIndex);


        // Eye material and direction are copied only when the source has a left eye. The right eye
        // is read in the same block.
        if (_srcModel.leftEye != null) {
            _newModel.GetComponent<poserModelController>().ChangeMaterialEye(0, _srcModel.leftEye.GetMaterialIndex());
            _newModel.GetComponent<poserModelController>().ChangeMaterialEye(1, _srcModel.rightEye.GetMaterialIndex());

            _newModel.GetComponent<poserModelController>().SetEyeDirection(0, _srcModel.leftEye.GetDirection());
            _newModel.GetComponent<poserModelController>().SetEyeDirection(1, _srcModel.rightEye.GetDirection());
        }

		_newModel.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);
        _newModel.GetComponent<poserModelController>().SetMaterialCostume(_srcModel.costumeMaterialIndex);

		myLoadedModelList.Add(_newModel.GetComponent<poserModelController>());
		myModels_UISelector.AddIcon(0, _srcModel.modelID, _uniqueID);



		// The source's full model data is captured and applied to the copy.
		poserModelSaveData _data;
		_srcModel.FillModelData(out _data);
		_newModel.GetComponent<poserModelController>().CopyModelInfo(_data, true);
		// uniqueID is written again after CopyModelInfo, so the copy ends with its own ID whatever
		// that call applied.
		_newModel.GetComponent<poserModelController>().uniqueID = _uniqueID;



        // Costume models also carry the costume flag and the skirt physics setting, and
        // ReloadSkirt is called after both are set.
        if (_srcModel.isCostumeModel) {
            _newModel.GetComponent<poserModelController>().isCostumeModel = true;
            _newModel.GetComponent<poserModelController>().skirtPhysicsOn = _srcModel.skirtPhysicsOn;
            _newModel.GetComponent<poserModelController>().ReloadSkirt();
        }

        // Position is set last, after CopyModelInfo. It is the source position plus a random
        // offset of up to ±3.5 on x and ±3 on z, with y unchanged.
        _newModel.transform.position = _srcModel.gameObject.transform.position + new Vector3(Random.Range(-3.5f, 3.5f), 0, Random.Range(-3.0f, 3.0f));




        if (_bAddWorkHistory) {
            AddWork_CopyModel(_uniqueID, _newModel.GetComponent<poserModelController>());
        }

        return _newModel;
    }

    /// <summary>
    /// Clamps the index into the array rather than failing. For example, -2 becomes 0, and 9 with 5
    /// materials becomes 4. The eye and prop lookups below clamp the same way.
    /// </summary>
    public Material GetModelMaterial(int _index) {
        if(_index < 0) {
            _index = 0;
        }

        if(_index >= bodyMaterials.Length) {
            _index = bodyMaterials.Length - 1;
        }

        return bodyMaterials[_index];
    }

    
    public Material GetEyeMaterial(int _index) {
        if(_index < 0) {
            _index = 0;
        }

        if(_index >= eyeMaterials.Length) {
            _index = eyeMaterials.Length - 1;
        }

        return eyeMaterials[_index];
    }

    public Material GetPropMaterial_Selected() {
        return material_Selected;
    }

    public Material GetPropMaterial(int _index) {
        if (_index < 0) {
            _index = 0;
        }

        if (_index >= propMaterials.Length) {
            _index = propMaterials.Length - 1;
        }

        return propMaterials[_index];
    }


    /// <summary>
    /// Creates a vehicle from the bicycle pack bundle. Vehicle ID 0 is accepted, while dragons and
    /// horses reject 0. Reaching the cap shows toast 164 and returns null, and an unavailable pack
    /// also returns null.
    /// </summary>
    public GameObject LoadNewVehicle(int _VehicleID, bool _bForceUniqueID = false, int _uniqueID = -1) {

        GameObject _newVehicle = null;

        if (_VehicleID < 0) {
            return null;
        }

        if (isLimitVehicleCount()) {
            toastMessageController.SetText(string.Empty, GetXmlString(164), 2.0f);
            return null;
        }

        if (CheckDLCState(DLCAssetIndex.eVehiclePack1, true)) {
            _newVehicle = (GameObject)Instantiate(myDownloadedBundle[(int)DLCAssetIndex.eVehiclePack1].LoadAsset(string.Format("assets/resources/assetbundleresources/bicyclepack/prefabs/prefab_vehicle_{0:00}.prefab", _VehicleID)));
        } else {
            return null;
        }



        _newVehicle.transform.localPosition = Vector3.zero;
        _newVehicle.transform.localScale = new Vector3(1, 1, 1);
        _newVehicle.transform.localRotation = Quaternion.identity;


        // The vehicle seed advances only for non-forced loads, in the same way as props.
        int _tempUniqueID = curUniqueSeed_Vehicle;

        if(_bForceUniqueID) {
            _tempUniqueID = _uniqueID;
        }else{
            curUniqueSeed_Vehicle++;
        }

        _newVehicle.GetComponent<PoserVehicleController>().uniqueID = _tempUniqueID;
        _newVehicle.GetComponent<PoserVehicleController>().bikeID = _VehicleID;
        _newVehicle.transform.localPosition = new Vector3(0, 0, 0);


        myLoadedVehicleList.Add(_newVehicle.GetComponent<PoserVehicleController>());

        // Vehicles register with icon kind 4 and are given the current visible mode.
        myModels_UISelector.AddIcon(4, _VehicleID, _tempUniqueID);
        _newVehicle.GetComponent<PoserVehicleController>().ChangeVisibleMode(curModelVisibleMode);


        

        if (!_bForceUniqueID) {
            AddWork_LoadVehicle(_tempUniqueID, _VehicleID);
        }
        return _newVehicle;
    }



    /// <summary>
    /// Loads from the dragon bundle only when it is present in myDownloadedBundle; CheckDLCState is
    /// not called here. The prefab path is fixed, so _dragonID only reaches the icon and the
    /// history entry.
    /// </summary>
    public GameObject LoadNewDragon(int _dragonID, bool _bForceUniqueID = false, int _uniqueID = -1) {
        GameObject _newDragon = null;

        if(_dragonID <= 0) {
            return null;
        }

        if (isLimitDragonCount()) {
            toastMessageController.SetText(string.Empty, GetXmlString(164), 2.0f);
            return null;
        }


        if(myDownloadedBundle[(int)DLCAssetIndex.eDragonPack] != null) {
            _newDragon = (GameObject)Instantiate(myDownloadedBundle[(int)DLCAssetIndex.eDragonPack].LoadAsset("assets/resources/assetbundleresources/dragonpack/prefabs/prefab_dragon_01.prefab"));
        } else {
            return null;
        }

        // Skips all setup and returns null if the bundle produced no object.
        if(_newDragon != null) {
            _newDragon.transform.localPosition = Vector3.zero;
            _newDragon.transform.localScale = new Vector3(1, 1, 1);
            _newDragon.transform.localRotation = Quaternion.identity;


            int _tempUniqueID = curUniqueSeed_Dragon;

            if(_bForceUniqueID) {
                _tempUniqueID = _uniqueID;
            }else{
                curUniqueSeed_Dragon++;
            }

            _newDragon.GetComponent<PoserDragonController>().uniqueID = _tempUniqueID;
            _newDragon.transform.localPosition = new Vector3(0, 0, 0);


            myLoadedDragonList.Add(_newDragon.GetComponent<PoserDragonController>());

            myModels_UISelector.AddIcon(3, _dragonID, _tempUniqueID);
            _newDragon.GetComponent<PoserDragonController>().ChangeVisibleMode(curModelVisibleMode);


            if(!_bForceUniqueID) {
                AddWork_LoadNewDragon(_tempUniqueID, _dragonID);
            }
        }
        

        return _newDragon;
    }

    /// <summary>
    /// Loads the single horse prefab when the horse bundle is present. In this code _horseID
    /// reaches only the icon and history, and _equipArmor reaches only AddWork_LoadNewHorse.
    /// </summary>
    public GameObject LoadNewHorse(int _horseID, bool _equipArmor, bool _bForceUniqueID = false, int _uniqueID = 0) {
        GameObject _newHorse = null;

        if(_horseID <= 0) {
            return null;
        }

        if(isLimitHorseCount()) {
            toastMessageController.SetText(string.Empty, GetXmlString(164), 2.0f);
            return null;
        }


        
        if(myDownloadedBundle[(int)DLCAssetIndex.eHorsePack] != null) {
            _newHorse = (GameObject)Instantiate(myDownloadedBundle[(int)DLCAssetIndex.eHorsePack].LoadAsset(string.Format("assets/resources/assetbundleresources/horsepack/prefabs/prefab_horse_01.prefab")));
        } else {
            return null;
        }

        _newHorse.transform.localPosition = Vector3.zero;
        _newHorse.transform.localScale = Vector3.one;
        _newHorse.transform.localRotation = Quaternion.identity;


        int _tempUniqueID = curUniqueSeed_Horse;

        if (_bForceUniqueID) {
            _tempUniqueID = _uniqueID;
        }else{
            curUniqueSeed_Horse++;
        }

        _newHorse.GetComponent<poserHorseController>().uniqueID = _tempUniqueID;
        _newHorse.transform.localPosition = new Vector3(0, 0, 0);


        myLoadedHorseList.Add(_newHorse.GetComponent<poserHorseController>());

        myModels_UISelector.AddIcon(2, _horseID, _tempUniqueID);
        _newHorse.GetComponent<poserHorseController>().ChangeVisibleMode(curModelVisibleMode);

        if(!_bForceUniqueID) {
            AddWork_LoadNewHorse(_tempUniqueID, _horseID, _equipArmor);
        }
        return _newHorse;
    }





    /// <summary>
    /// Creates a new model. UniqueSeed is pre-incremented for fresh loads, and a forced call uses
    /// the given ID and leaves the seed alone. Unlike the other loaders, AddWork_NewModel runs even
    /// when the ID is forced.
    /// </summary>
    public GameObject LoadNewModel(int _modelIndex, bool _bForceUnique = false, int _uniqueID = 0, int _startPose = 0, int _dressID = 1) {
        
        if(!_bForceUnique) {
            UniqueSeed++;
        }
		int _tempUniqueID = UniqueSeed;
		if (_bForceUnique) {
			_tempUniqueID = _uniqueID;
		}
        


        GameObject _newModel;
        if (_dressID == 0) {
            _newModel = LoadModelPrefab(_modelIndex, false);
        } else {
            _newModel = LoadModelPrefab(_modelIndex, true);
        }


        _newModel.transform.position = Vector3.zero;
        _newModel.transform.localScale = Vector3.one;
        // SetID always receives dress 1. The requested dress ID is stored separately in
        // EquipedDressID below.
        _newModel.GetComponent<poserModelController>().SetID(_modelIndex, _tempUniqueID, 1);
        _newModel.GetComponent<poserModelController>().SetMaterial(0);
        _newModel.GetComponent<poserModelController>().ChangeVisibleMode(curModelVisibleMode);
        _newModel.GetComponent<poserModelController>().RefreshHighlightMesh();

        // Models with eye control start both eyes at position 4.
        if(_newModel.GetComponent<poserModelController>().isAvaliable_EyeControl) {
            _newModel.GetComponent<poserModelController>().leftEye.myEyePosition = 4;
            _newModel.GetComponent<poserModelController>().rightEye.myEyePosition = 4;
        }


        _newModel.GetComponent<poserModelController>().EquipedDressID = _dressID;
        _newModel.GetComponent<poserModelController>().skirtPhysicsOn = false;


        AddWork_NewModel(_tempUniqueID, _modelIndex);


        // _startPose is 1-based, and 0 means no start pose. For example, 3 picks myChildrenPose[2]
        // of the preset group for this model type.
        if (_startPose != 0) {
            int _startPoseTypeIndex = GetModelStartPoseIndex(_modelIndex);
            poserModelSaveData _tempData;
            // The model's state is captured before the preset is applied. AddWork_PresetChange
            // therefore receives the pre-preset data together with the controller.
            _newModel.GetComponent<poserModelController>().FillModelData(out _tempData);
            _newModel.GetComponent<poserModelController>().CopyModelPreset(StartPoseCategory[_startPoseTypeIndex].GetComponent<poserBodyPresetGorupController>().myChildrenPose[_startPose - 1].GetComponent<RenewalPoserPresetController>(), false, false);
            AddWork_PresetChange(_tempUniqueID, _tempData, _newModel.GetComponent<poserModelController>());
        }

        _newModel.GetComponent<poserModelController>().ReloadSkirt();
        _newModel.GetComponent<poserModelController>().SetMaterialCostume(0);


        uiSkirtGroup.HideAll();


        myLoadedModelList.Add(_newModel.GetComponent<poserModelController>());
        myModels_UISelector.AddIcon(0, _modelIndex, _tempUniqueID);


        // The first model loaded into an empty scene becomes the current selection.
        if(myLoadedModelList.Count == 1) {
            curSelectedModel	= myLoadedModelList[0];
            SetSelectModel(_tempUniqueID, true, false);
        }


        return _newModel;
    }
}
