/*
 * Records undo/redo history entries for edits, maps model type numbers to shared indices and text
 * IDs, switches which object is selected, and drives camera mode and touch queries. Each AddWork_
 * helper fills one poserWorkHistoryData with the values before and after an edit and passes it to
 * AddWork. Most helpers return early when nothing changed. The joint helpers read the "after"
 * values straight from the transform, so they must be called after the edit has been applied. The
 * SetSelect methods share the curSelected* fields: each one clears all of them through
 * DeselectAllObjects, then takes the first object whose uniqueID matches, unlocks its gesture
 * mover and feeds the cursor, joint controller and UI selector. The camera-mode handlers hide and
 * later restore that selection's highlight around a swap of UI layers.
 */
using DigitalRubyShared;
using UnityEngine;

public partial class poserMainManager : MonoBehaviour
{
    /// <summary>
    /// Packs a whole-model move as a moveModel entry keyed by _uniqueID. It records nothing when
    /// position and rotation both equal their previous values, and Unity's == on Vector3 treats
    /// nearly equal vectors as equal, so tiny drifts are dropped too. The rotations arrive as Euler
    /// vectors and are stored as quaternions through eulerAngles. Reading them back can give an
    /// equivalent but different triple: an x of 370 comes back as 10.
    /// </summary>
    private void AddWork_MoveModel(int _uniqueID, Vector3 _prevPos, Vector3 _newPos, Vector3 _prevRotation, Vector3 _newRotation)
    {
        if (_prevPos == _newPos && _prevRotation == _newRotation){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.moveModel;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = _prevPos;
        workData.changedVectorPos = _newPos;
        workData.prevRotationMain.eulerAngles = _prevRotation;
        workData.changedRotationMain.eulerAngles = _newRotation;
        AddWork(workData);
    }

    /// <summary>
    /// Same layout and skip rule as AddWork_MoveModel, but tagged moveVehicle, so the entry is
    /// bound to the vehicle with this uniqueID.
    /// </summary>
    private void AddWork_MoveVehicle(int _uniqueID, Vector3 _prevPos, Vector3 _newPos, Vector3 _prevRotation, Vector3 _newRotation)
    {
        if (_prevPos == _newPos && _prevRotation == _newRotation){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.moveVehicle;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = _prevPos;
        workData.changedVectorPos = _newPos;
        workData.prevRotationMain.eulerAngles = _prevRotation;
        workData.changedRotationMain.eulerAngles = _newRotation;
        AddWork(workData);
    }

    /// <summary>
    /// Same layout and skip rule as AddWork_MoveModel, tagged moveDragon. The Euler-to-quaternion
    /// storage behaves the same way.
    /// </summary>
    private void AddWork_MoveDragon(int _uniqueID, Vector3 _prevPos, Vector3 _newPos, Vector3 _prevRotation, Vector3 _newRotation)
    {
        if (_prevPos == _newPos && _prevRotation == _newRotation){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.moveDragon;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = _prevPos;
        workData.changedVectorPos = _newPos;
        workData.prevRotationMain.eulerAngles = _prevRotation;
        workData.changedRotationMain.eulerAngles = _newRotation;
        AddWork(workData);
    }

    /// <summary>
    /// Same layout and skip rule as AddWork_MoveModel, tagged moveHorse.
    /// </summary>
    private void AddWork_MoveHorse(int _uniqueID, Vector3 _prevPos, Vector3 _newPos, Vector3 _prevRotation, Vector3 _newRotation)
    {
        if (_prevPos == _newPos && _prevRotation == _newRotation){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.moveHorse;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = _prevPos;
        workData.changedVectorPos = _newPos;
        workData.prevRotationMain.eulerAngles = _prevRotation;
        workData.changedRotationMain.eulerAngles = _newRotation;
        AddWork(workData);
    }

    /// <summary>
    /// Records a global prop scale change. The scale vectors go into the position slots
    /// (prevVectorPos/changedVectorPos), so a scaleGlobalProp entry must be read as scale from
    /// those fields. Equal scales add no entry.
    /// </summary>
    private void AddWork_ScaleGlobalProp(int _uniqueID, Vector3 prevScale, Vector3 changedScale)
    {
        if (prevScale == changedScale){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.scaleGlobalProp;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = prevScale;
        workData.changedVectorPos = changedScale;
        AddWork(workData);
    }

    /// <summary>
    /// Records a stirrup edit with local rotation, scale and position. Only the previous values are
    /// passed in; the changed ones are read from _targetObject's transform at call time, so call
    /// this after applying the edit. There is no equality check, so an unchanged stirrup still adds
    /// an entry.
    /// </summary>
    public void AddWork_AdjustHorseStirrup(int _uniqueID, Vector3 prevRot, Vector3 prevScale, Vector3 prevPos, GameObject _targetObject)
    {
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.AdjustHorstStirrup;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = prevPos;
        workData.changedVectorPos = _targetObject.transform.localPosition;
        workData.prevVectorScale = prevScale;
        workData.changedVectorScale = _targetObject.transform.localScale;
        workData.prevVectorRot = prevRot;
        workData.changedVectorRot = _targetObject.transform.localEulerAngles;
        // The side flag comes from a case-sensitive match on "Left" in the object name.
        // "StirrupLeft" gives 0; "StirrupRight" and "stirrup_left" both give 1.
        if (_targetObject.name.Contains("Left")){ workData.changedIntValue = 0; }
        else{ workData.changedIntValue = 1; }
        AddWork(workData);
    }

    /// <summary>
    /// The rotation stays an Euler vector here and goes into the position slots, unlike the move
    /// helpers, which convert to quaternions. Equal values are skipped.
    /// </summary>
    private void AddWork_RotGlobalProp(int _uniqueID, Vector3 prevRot, Vector3 changedRot)
    {
        if (prevRot == changedRot){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.rotateGlobalProp;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = prevRot;
        workData.changedVectorPos = changedRot;
        AddWork(workData);
    }

    /// <summary>
    /// Records a hand-prop move. _handSide is copied unchanged into changedIntValue so the entry
    /// keeps which hand held the prop. Equal positions are skipped.
    /// </summary>
    private void AddWork_MoveHandProp(int _uniqueID, int _handSide, Vector3 prevPos, Vector3 changedPos)
    {
        if (prevPos == changedPos){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.moveHandProp;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = prevPos;
        workData.changedVectorPos = changedPos;
        workData.changedIntValue = _handSide;
        AddWork(workData);
    }

    /// <summary>
    /// Hand-prop rotation as Euler vectors, stored in the position slots, with the hand side in
    /// changedIntValue.
    /// </summary>
    private void AddWork_RotHandProp(int _uniqueID, int _handSide, Vector3 prevRot, Vector3 changedRot)
    {
        if (prevRot == changedRot){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.rotHandProp;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = prevRot;
        workData.changedVectorPos = changedRot;
        workData.changedIntValue = _handSide;
        AddWork(workData);
    }

    /// <summary>
    /// Hand-prop scale, stored in the position slots like the other hand-prop entries, with the
    /// hand side in changedIntValue.
    /// </summary>
    private void AddWork_ScaleHandProp(int _uniqueID, int _handSide, Vector3 prevScale, Vector3 changedScale)
    {
        if (prevScale == changedScale){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.scaleHandProp;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = prevScale;
        workData.changedVectorPos = changedScale;
        workData.changedIntValue = _handSide;
        AddWork(workData);
    }

    /// <summary>
    /// Records only the position of a global prop; its rotation and scale have their own entry
    /// types.
    /// </summary>
    private void AddWork_MoveGlobalProp(int _uniqueID, Vector3 prevPos, Vector3 changedPos)
    {
        if (prevPos == changedPos){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.moveGlobalProp;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = prevPos;
        workData.changedVectorPos = changedPos;
        AddWork(workData);
    }

    /// <summary>
    /// Records a light change keyed by _lightID. There is no equality check, so every call adds an
    /// entry even when prevValue equals changedValue. The meaning of each vector component is set
    /// by the caller.
    /// </summary>
    public void AddWork_ChangeLight(int _lightID, Vector3 prevValue, Vector3 changedValue)
    {
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.changeLight;
        workData.uniqueID = _lightID;
        workData.prevVectorPos = prevValue;
        workData.changedVectorPos = changedValue;
        AddWork(workData);
    }

    /// <summary>
    /// Records a model joint's rotation and scale in one entry. The joint is stored by name in
    /// targetMainString, not by reference. The entry is skipped only when both rotation and scale
    /// are unchanged; a scale-only edit is still recorded. The changed values are read from the
    /// transform now, so prevRotate and prevScale must be captured before the edit starts.
    /// </summary>
    public void AddWork_RotateAndScaleJoint(int _uniqueID, Quaternion prevRotate, Vector3 prevScale, GameObject mainJoint)
    {
        if (prevRotate == mainJoint.transform.localRotation && prevScale == mainJoint.transform.localScale){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.rotateAndScaleJoint;
        workData.uniqueID = _uniqueID;
        workData.prevRotationMain = prevRotate;
        workData.prevVectorScale = prevScale;
        workData.targetMainString = mainJoint.name;
        workData.changedRotationMain = mainJoint.transform.localRotation;
        workData.changedVectorScale = mainJoint.transform.localScale;
        AddWork(workData);
    }

    /// <summary>
    /// Records a horse joint's local position. prevPos must be captured before the drag, because
    /// the new value is read from mainJoint at call time.
    /// </summary>
    public void AddWork_MoveJointPosHorse(int _uniqueID, Vector3 prevPos, GameObject mainJoint)
    {
        if (mainJoint.transform.localPosition == prevPos){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.moveJointHorse;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = prevPos;
        workData.targetMainString = mainJoint.name;
        workData.changedVectorPos = mainJoint.transform.localPosition;
        AddWork(workData);
    }

    /// <summary>
    /// Vehicle counterpart of AddWork_MoveJointPosHorse. It stores the joint name and its current
    /// localPosition and skips when nothing moved.
    /// </summary>
    public void AddWork_MoveJointPosVehicle(int _uniqueID, Vector3 prevPos, GameObject mainJoint)
    {
        if (mainJoint.transform.localPosition == prevPos){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.moveJointVehicle;
        workData.uniqueID = _uniqueID;
        workData.prevVectorPos = prevPos;
        workData.targetMainString = mainJoint.name;
        workData.changedVectorPos = mainJoint.transform.localPosition;
        AddWork(workData);
    }

    /// <summary>
    /// Horse counterpart of AddWork_RotateAndScaleJoint, with the same rule: it skips only if both
    /// rotation and scale are unchanged.
    /// </summary>
    public void AddWork_RotateAndScaleJointHorse(int _uniqueID, Quaternion prevRotate, Vector3 prevScale, GameObject mainJoint)
    {
        if (prevRotate == mainJoint.transform.localRotation && prevScale == mainJoint.transform.localScale){ return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.rotateAndScaleJointHorse;
        workData.uniqueID = _uniqueID;
        workData.prevRotationMain = prevRotate;
        workData.prevVectorScale = prevScale;
        workData.targetMainString = mainJoint.name;
        workData.changedRotationMain = mainJoint.transform.localRotation;
        workData.changedVectorScale = mainJoint.transform.localScale;
        AddWork(workData);
    }

    /// <summary>
    /// Records a vehicle joint rotation with an optional sub joint. Tracing the skip test: main
    /// unchanged with no sub returns; main unchanged but sub rotated records; main rotated always
    /// records. prevRotationSub is stored even when _subJoint is null, so bHasSubJoint is what
    /// tells readers whether the sub fields are meaningful.
    /// </summary>
    public void AddWork_RotateJointVehicle(int _uniqueID, Quaternion prevValue, Quaternion _prevValue_Sub, GameObject mainJoint, GameObject _subJoint)
    {
        if (prevValue == mainJoint.transform.localRotation && (_subJoint == null || _prevValue_Sub == _subJoint.transform.localRotation)) { return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.rotateJointVehicle;
        workData.uniqueID = _uniqueID;
        workData.prevRotationMain = prevValue;
        workData.prevRotationSub = _prevValue_Sub;
        workData.changedRotationMain = mainJoint.transform.localRotation;
        workData.targetMainString = mainJoint.name;
        workData.bHasSubJoint = false;
        if (_subJoint != null)
        {
            workData.bHasSubJoint = true;
            workData.changedRotationSub = _subJoint.transform.localRotation;
            workData.targetSubString = _subJoint.name;
        }
        AddWork(workData);
        // After recording, the highlight mesh of each moved part is refreshed on
        // curSelectedVehicle. The joints must therefore belong to the currently selected vehicle,
        // and curSelectedVehicle must not be null at this point.
        curSelectedVehicle.RefreshHighlightMesh_Parts(curSelectedVehicle.GetJointIndex(mainJoint));
        if (_subJoint != null){ curSelectedVehicle.RefreshHighlightMesh_Parts(curSelectedVehicle.GetJointIndex(_subJoint)); }
    }

    /// <summary>
    /// Dragon version of AddWork_RotateJointVehicle, with the same skip rule and sub-joint
    /// handling.
    /// </summary>
    public void AddWork_RotateJointDragon(int _uniqueID, Quaternion prevValue, Quaternion _prevValue_Sub, GameObject mainJoint, GameObject _subJoint)
    {
        if (prevValue == mainJoint.transform.localRotation && (_subJoint == null || _prevValue_Sub == _subJoint.transform.localRotation)) { return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.rotateJointDragon;
        workData.uniqueID = _uniqueID;
        workData.prevRotationMain = prevValue;
        workData.prevRotationSub = _prevValue_Sub;
        workData.changedRotationMain = mainJoint.transform.localRotation;
        workData.targetMainString = mainJoint.name;
        workData.bHasSubJoint = false;
        if (_subJoint != null)
        {
            workData.bHasSubJoint = true;
            workData.changedRotationSub = _subJoint.transform.localRotation;
            workData.targetSubString = _subJoint.name;
        }
        AddWork(workData);
        // Refreshes highlights on curSelectedDragon, so a dragon must be selected and must own
        // these joints.
        curSelectedDragon.RefreshHighlightMesh_Parts(curSelectedDragon.GetJointIndex(mainJoint));
        if (_subJoint != null){ curSelectedDragon.RefreshHighlightMesh_Parts(curSelectedDragon.GetJointIndex(_subJoint)); }
    }

    /// <summary>
    /// Horse version of the same pattern, tagged rotateJointHorse.
    /// </summary>
    public void AddWork_RotateJointHorse(int _uniqueID, Quaternion prevValue, Quaternion _prevValue_Sub, GameObject mainJoint, GameObject _subJoint)
    {
        if (prevValue == mainJoint.transform.localRotation && (_subJoint == null || _prevValue_Sub == _subJoint.transform.localRotation)) { return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.rotateJointHorse;
        workData.uniqueID = _uniqueID;
        workData.prevRotationMain = prevValue;
        workData.prevRotationSub = _prevValue_Sub;
        workData.changedRotationMain = mainJoint.transform.localRotation;
        workData.targetMainString = mainJoint.name;
        workData.bHasSubJoint = false;
        if (_subJoint != null)
        {
            workData.bHasSubJoint = true;
            workData.changedRotationSub = _subJoint.transform.localRotation;
            workData.targetSubString = _subJoint.name;
        }
        AddWork(workData);
        // Refreshes highlights on curSelectedHorse, with the same precondition as the dragon and
        // vehicle versions.
        curSelectedHorse.RefreshHighlightMesh_Parts(curSelectedHorse.GetJointIndex(mainJoint));
        if (_subJoint != null){ curSelectedHorse.RefreshHighlightMesh_Parts(curSelectedHorse.GetJointIndex(_subJoint)); }
    }

    /// <summary>
    /// Model version of the joint-rotation entry, with the same skip rule. Unlike the horse, dragon
    /// and vehicle versions, it does not refresh any highlight mesh.
    /// </summary>
    public void AddWork_RotateJoint(int _uniqueID, Quaternion prevValue, Quaternion prevValue_Sub, GameObject mainJoint, GameObject subJoint)
    {
        if (prevValue == mainJoint.transform.localRotation && (subJoint == null || prevValue_Sub == subJoint.transform.localRotation)) { return; }
        var workData = new poserWorkHistoryData();
        workData.workType = HistoryType.rotateJoint;
        workData.uniqueID = _uniqueID;
        workData.prevRotationMain = prevValue;
        workData.prevRotationSub = prevValue_Sub;
        workData.changedRotationMain = mainJoint.transform.localRotation;
        workData.targetMainString = mainJoint.name;
        workData.bHasSubJoint = false;
        if (subJoint != null)
        {
            workData.bHasSubJoint = true;
            workData.changedRotationSub = subJoint.transform.localRotation;
            workData.targetSubString = subJoint.name;
        }
        AddWork(workData);
    }

    /// <summary>
    /// Picks an entry of DB_hairAcceTransform from the model type, using the same grouping as
    /// GetBaseModelIndex. Types not listed, such as 23–26 or anything above 31, leave baseIndex at
    /// 0. For example, type 21 falls in the group returning 5 and yields DB_hairAcceTransform[5].
    /// The array needs at least eight entries, because index 7 is reachable.
    /// </summary>
    public Transform GetModelHairAcceTransformInfo(int _type)
    {
        int baseIndex = 0;
        switch (_type)
        {
            case 0:
            case 12:
            case 15:
            case 16:
            case 17:
                baseIndex = 0;
                break;
            case 1:
            case 6:
            case 7:
            case 13:
            case 14:
                baseIndex = 1;
                break;
            case 2:
                baseIndex = 2;
                break;
            case 3:
            case 8:
                baseIndex = 3;
                break;
            case 4:
            case 5:
            case 27:
            case 28:
            case 29:
                baseIndex = 4;
                break;
            case 9:
            case 20:
            case 21:
            case 22:
            case 30:
            case 31:
                baseIndex = 5;
                break;
            case 10:
            case 18:
            case 19:
                baseIndex = 6;
                break;
            case 11:
                baseIndex = 7;
                break;
        }
        return DB_hairAcceTransform[baseIndex].transform;
    }

    /// <summary>
    /// Collapses a model type into one of eight base indices, 0–7. Type 28 gives 4, and an unlisted
    /// type such as 23 falls to the default 0.
    /// </summary>
    public int GetBaseModelIndex(int _curModelIndex)
    {
        switch (_curModelIndex)
        {
            case 0:
            case 12:
            case 15:
            case 16:
            case 17:
                return 0;
            case 1:
            case 6:
            case 7:
            case 13:
            case 14:
                return 1;
            case 2:
                return 2;
            case 3:
            case 8:
                return 3;
            case 4:
            case 5:
            case 27:
            case 28:
            case 29:
                return 4;
            case 9:
            case 20:
            case 21:
            case 22:
            case 30:
            case 31:
                return 5;
            case 10:
            case 18:
            case 19:
                return 6;
            case 11:
                return 7;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Returns exactly what GetBaseModelIndex returns for every input, including the default 0 for
    /// unlisted types. The two tables must change together to stay in step.
    /// </summary>
    public int GetModelStartPoseIndex(int _type)
    {
        switch (_type)
        {
            case 0:
            case 12:
            case 15:
            case 16:
            case 17:
                return 0;
            case 1:
            case 6:
            case 7:
            case 13:
            case 14:
                return 1;
            case 2:
                return 2;
            case 3:
            case 8:
                return 3;
            case 4:
            case 5:
            case 27:
            case 28:
            case 29:
                return 4;
            case 9:
            case 20:
            case 21:
            case 22:
            case 30:
            case 31:
                return 5;
            case 10:
            case 18:
            case 19:
                return 6;
            case 11:
                return 7;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Returns the text ID that SetSelectModel passes to GetXmlString for the joint panel title.
    /// 117 is both the case-0 value and the fallback, so types 30, 31, negatives or any other
    /// unlisted value show the same text as type 0. The IDs do not follow type order: type 24 maps
    /// to 382 and type 25 to 381.
    /// </summary>
    public int GetModelNameIndex(int _type)
    {
        var textID_ModelName = 117;
        switch (_type)
        {
            case 0:
                textID_ModelName = 117;
                break;
            case 1:
                textID_ModelName = 118;
                break;
            case 2:
                textID_ModelName = 119;
                break;
            case 3:
                textID_ModelName = 120;
                break;
            case 4:
                textID_ModelName = 151;
                break;
            case 5:
                textID_ModelName = 152;
                break;
            case 6:
                textID_ModelName = 153;
                break;
            case 7:
                textID_ModelName = 154;
                break;
            case 8:
                textID_ModelName = 155;
                break;
            case 9:
                textID_ModelName = 185;
                break;
            case 10:
                textID_ModelName = 201;
                break;
            case 11:
                textID_ModelName = 292;
                break;
            case 12:
                textID_ModelName = 325;
                break;
            case 13:
                textID_ModelName = 327;
                break;
            case 14:
                textID_ModelName = 328;
                break;
            case 15:
                textID_ModelName = 346;
                break;
            case 16:
                textID_ModelName = 347;
                break;
            case 17:
                textID_ModelName = 348;
                break;
            case 18:
                textID_ModelName = 363;
                break;
            case 19:
                textID_ModelName = 364;
                break;
            case 20:
                textID_ModelName = 365;
                break;
            case 21:
                textID_ModelName = 366;
                break;
            case 22:
                textID_ModelName = 367;
                break;
            case 23:
                textID_ModelName = 380;
                break;
            case 24:
                textID_ModelName = 382;
                break;
            case 25:
                textID_ModelName = 381;
                break;
            case 26:
                textID_ModelName = 383;
                break;
            case 27:
                textID_ModelName = 377;
                break;
            case 28:
                textID_ModelName = 378;
                break;
            case 29:
                textID_ModelName = 379;
                break;
        }
        return textID_ModelName;
    }

    /// <summary>
    /// Clears all five selection kinds. For each it turns off the highlight, sets isLockMover on
    /// its FingersPanRotateScaleScript so gestures stop moving it, and nulls the reference. The
    /// cursor and joint controller are left alone. Each selected object needs that component, or
    /// GetComponent yields null and the assignment throws.
    /// </summary>
    public void DeselectAllObjects()
    {
        if (curSelectedProp != null)
        {
            curSelectedProp.SetSelect(false);
            curSelectedProp.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = true;
            curSelectedProp = null;
        }
        if (curSelectedModel != null)
        {
            curSelectedModel.SelectAll(false);
            curSelectedModel.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = true;
            curSelectedModel = null;
        }
        if (curSelectedHorse != null)
        {
            curSelectedHorse.SelectAll(false);
            curSelectedHorse.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = true;
            curSelectedHorse = null;
        }
        if (curSelectedDragon != null)
        {
            curSelectedDragon.SelectAll(false);
            curSelectedDragon.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = true;
            curSelectedDragon = null;
        }
        if (curSelectedVehicle != null)
        {
            curSelectedVehicle.SelectAll(false);
            curSelectedVehicle.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = true;
            curSelectedVehicle = null;
        }
    }

    /// <summary>
    /// Selects the vehicle with _uniqueID. The deselect runs first, so an ID missing from
    /// myLoadedVehicleList leaves nothing selected at all. The search stops at the first match.
    /// </summary>
    public void SetSelectVehicle(int _uniqueID, bool _bCameraAutoFocused = false, bool _isSelectFullBody = true)
    {
        DeselectAllObjects();
        for (int i = 0; i < myLoadedVehicleList.Count; i++)
        {
            if (myLoadedVehicleList[i].uniqueID == _uniqueID)
            {
                curSelectedVehicle = myLoadedVehicleList[i];
                // Unlocks gesture movement for the new selection; the previous selection was
                // locked by DeselectAllObjects.
                curSelectedVehicle.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = false;
                cursorController.SetCursor(curSelectedVehicle.gameObject);
                // With _isSelectFullBody false, the vehicle becomes current and gets the cursor,
                // but gets no highlight, and the joint controller keeps whatever data it had.
                if (_isSelectFullBody)
                {
                    curSelectedVehicle.SelectAll(true);
                    mainJointController.SetDataForVehicle(curSelectedVehicle);
                }
                // myModels_UISelector indices used by these setters: 0 model, 1 prop, 2 horse, 3
                // dragon, 4 vehicle.
                myModels_UISelector.SetSelect(4, _uniqueID); // type Index
                // Refocusing is optional and uses the same arguments (0, 30f) as every other
                // setter, aimed at the object's position.
                if (_bCameraAutoFocused){ gestureCameraConroller.RefreshCameraPosition(curSelectedVehicle.transform.position, 0, 30f); }
                break;
            }
        }
    }

    /// <summary>
    /// Dragon version, with steps in the same order: deselect, search, unlock, cursor, optional
    /// highlight and joint data, UI index 3, optional refocus.
    /// </summary>
    public void SetSelectDragon(int _uniqueID, bool _bCameraAutoFocused = false, bool _isSelectFullBody = true)
    {
        DeselectAllObjects();
        for (int i = 0; i < myLoadedDragonList.Count; i++)
        {
            if (myLoadedDragonList[i].uniqueID == _uniqueID)
            {
                curSelectedDragon = myLoadedDragonList[i];
                curSelectedDragon.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = false;
                cursorController.SetCursor(curSelectedDragon.gameObject);
                if (_isSelectFullBody)
                {
                    curSelectedDragon.SelectAll(true);
                    mainJointController.SetDataForDragon(curSelectedDragon);
                }
                myModels_UISelector.SetSelect(3, _uniqueID); // type Index
                if (_bCameraAutoFocused){ gestureCameraConroller.RefreshCameraPosition(curSelectedDragon.transform.position, 0, 30f); }
                break;
            }
        }
    }

    /// <summary>
    /// Horse version of the same sequence, with UI index 2.
    /// </summary>
    public void SetSelectHorse(int _uniqueID, bool _bCameraAutoFocused = false, bool _isSelectFullBody = true)
    {
        DeselectAllObjects();
        for (int i = 0; i < myLoadedHorseList.Count; i++)
        {
            if (myLoadedHorseList[i].uniqueID == _uniqueID)
            {
                curSelectedHorse = myLoadedHorseList[i];
                curSelectedHorse.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = false;
                cursorController.SetCursor(curSelectedHorse.gameObject);
                if (_isSelectFullBody)
                {
                    curSelectedHorse.SelectAll(true);
                    mainJointController.SetDataForHorse(curSelectedHorse);
                }
                myModels_UISelector.SetSelect(2, _uniqueID); // type Index
                if (_bCameraAutoFocused){ gestureCameraConroller.RefreshCameraPosition(curSelectedHorse.transform.position, 0, 30f); }
                break;
            }
        }
    }

    /// <summary>
    /// Prop version. _bCameraAutoFocused has no default here, unlike the vehicle, dragon and horse
    /// setters. The highlight uses SetSelect, and the joint controller receives the uniqueID
    /// together with the GameObject.
    /// </summary>
    public void SetSelectProp(int _uniqueID, bool _bCameraAutoFocused, bool _isSelectFullBody = true)
    {
        DeselectAllObjects();
        for (int i = 0; i < myLoadedPropList.Count; i++)
        {
            if (myLoadedPropList[i].uniqueID == _uniqueID)
            {
                curSelectedProp = myLoadedPropList[i];
                curSelectedProp.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = false;
                cursorController.SetCursor(curSelectedProp.gameObject);
                if (_isSelectFullBody)
                {
                    curSelectedProp.SetSelect(true);
                    mainJointController.SetDataForGlobalProps(_uniqueID, curSelectedProp.gameObject);
                }
                myModels_UISelector.SetSelect(1, _uniqueID); // type Index
                if (_bCameraAutoFocused){ gestureCameraConroller.RefreshCameraPosition(curSelectedProp.transform.position, 0, 30f); }
                break;
            }
        }
    }

    /// <summary>
    /// _isSelectFullBody defaults to true, as for the other kinds. The joint panel title comes
    /// from the model type's name text.
    /// </summary>
    public void SetSelectModel(int _uniqueID, bool _bCameraAutoFocused, bool _isSelectFullBody = true)
    {
        // Same sequence as the other setters, with extra skirt-control handling at the end.
        DeselectAllObjects();
        for (int i = 0; i < myLoadedModelList.Count; i++)
        {
            if (myLoadedModelList[i].uniqueID == _uniqueID)
            {
                curSelectedModel = myLoadedModelList[i];
                curSelectedModel.gameObject.GetComponent<FingersPanRotateScaleScript>().isLockMover = false;
                cursorController.SetCursor(curSelectedModel.gameObject);
                if (_isSelectFullBody)
                {
                    curSelectedModel.SelectAll(true);
                    // Title lookup chain: model type, then GetModelNameIndex, then GetXmlString.
                    // Type 2, for example, gives text ID 119.
                    mainJointController.SetDataForModel(curSelectedModel, GetXmlString(GetModelNameIndex(instance.GetModelType(_uniqueID))));
                }
                myModels_UISelector.SetSelect(0, _uniqueID);
                if (_bCameraAutoFocused){ gestureCameraConroller.RefreshCameraPosition(curSelectedModel.transform.position, 0, 30f); }
                // Skirt controls appear only for a costume model with skirt physics on; any other
                // model hides them. If no ID matches, this line never runs and the skirt group
                // keeps its state.
                if (curSelectedModel.isCostumeModel == true && curSelectedModel.skirtPhysicsOn == true){ uiSkirtGroup.ShowAll(false, skirtDragModeOn); }
                else{ uiSkirtGroup.HideAll(); }
                break;
            }
        }
    }

    /// <summary>
    /// Refocuses the orbit camera with mode _type on the selected model. With no model selected it
    /// targets the world origin; a selected prop, horse, dragon or vehicle is not used as a target.
    /// </summary>
    public void resetOrbitCamera(int _type)
    {
        Vector3 targetPos = Vector3.zero;
        if (curSelectedModel != null){ targetPos = curSelectedModel.transform.position; }
        gestureCameraConroller.RefreshCameraPosition(targetPos, _type, 30f);
    }

    /// <summary>
    /// Enters camera mode by swapping layer groups and hiding highlight and cursor for a selected
    /// model, prop or dragon. The curSelected* references stay set.
    /// </summary>
    public void OnClickCameraMode()
    {
        groupLayer1.SetActive(false);
        groupLayer2.SetActive(true);
        if (curSelectedModel != null)
        {
            curSelectedModel.SelectAll(false);
            cursorController.SetCursor(null);
        }
        if (curSelectedProp != null)
        {
            curSelectedProp.SetSelect(false);
            cursorController.SetCursor(null);
        }
        if (curSelectedDragon != null)
        {
            curSelectedDragon.SetSelect(false);
            cursorController.SetCursor(null);
        }
        mainJointController.SetHideAll();
        // FOV slider runs 25–60 and starts at Camera.main's current field of view; the fish-eye
        // slider runs 0.3–1 and starts at curFishEyeValue. Both pass this GameObject with IDs 0
        // and 1.
        sliderLayer2_FOV.Init(gameObject, 0, GetXmlString(66), 25f, 60f, Camera.main.fieldOfView, 1);
        sliderLayer2_FishEYE.Init(gameObject, 1, GetXmlString(175), 0.3f, 1f, curFishEyeValue, 1);
        // On the first entry, the saved shadow and AA options are copied into the instant flags
        // and applied, with shadow at 80f. Later entries reapply the instant flags instead, so
        // choices made in camera mode carry over between visits and myOptionData is not reread.
        // isFirstViewModeIntro is cleared after that first pass.
        if (isFirstViewModeIntro)
        {
            if (myOptionData.bHasShadow == true)
            {
                isInstantOption_Shadow = true;
                _SetLayer2Shadow(true, 80f);
            }
            if (myOptionData.AAStep > 0)
            {
                isInstantOption_AA = true;
                _SetLayer2AA(true);
            }
            isFirstViewModeIntro = false;
        }
        else
        {
            _SetLayer2Shadow(isInstantOption_Shadow, 80f);
            _SetLayer2AA(isInstantOption_AA);
        }
    }

    /// <summary>
    /// Leaves camera mode. Only a selected model gets its joint highlight and cursor back. Fish-eye
    /// is forced off, and shadow is restored from the saved myOptionData (1 on, 0 off) rather than
    /// from the instant flags, followed by SetAA.
    /// </summary>
    public void OnClickCancelCameraMode()
    {
        groupLayer1.SetActive(true);
        groupLayer2.SetActive(false);
        if (curSelectedModel != null)
        {
            curSelectedModel.ShowJointHighlight();
            cursorController.SetCursor(curSelectedModel.gameObject);
        }
        SetForcedToggleFishEYEMode(false);
        if (myOptionData.bHasShadow == true){ instance.ToggleShadow(1); }
        else{ instance.ToggleShadow(0); }
        SetAA();
    }

    /// <summary>
    /// Cycles the visible mode 0→1→2→0; from 2 the increment gives 3, which wraps to 0. The mode is
    /// applied to every loaded model, horse and dragon, while props and vehicles are not touched.
    /// The icon sprite is then set to match.
    /// </summary>
    public void OnClickChangeMaterial()
    {
        curModelVisibleMode++;
        if (curModelVisibleMode > 2)
        {
            curModelVisibleMode = 0;
        }
        for (int i = 0; i < myLoadedModelList.Count; i++)
        {
            myLoadedModelList[i].ChangeVisibleMode(curModelVisibleMode);
        }
        for (int i = 0; i < myLoadedHorseList.Count; i++)
        {
            myLoadedHorseList[i].ChangeVisibleMode(curModelVisibleMode);
        }
        for (int i = 0; i < myLoadedDragonList.Count; i++)
        {
            myLoadedDragonList[i].ChangeVisibleMode(curModelVisibleMode);
        }
        if (curModelVisibleMode == 0)
        {
            materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial01";
        }
        else if (curModelVisibleMode == 1)
        {
            materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial02";
        }
        else
        {
            materialIcon.spriteName = "Img_PoserUI_Icon_ChangeMaterial03";
        }
    }

    /// <summary>
    /// Index 0 shows the popup background and opens the model selector with (0, 0); index 2 opens
    /// the shop; any other index does nothing.
    /// </summary>
    public void OnClickMainMenuButton(int _index)
    {
        switch (_index)
        {
            case 0:
                popupsBG.SetActive(true);
                myPopupUI_ModelSelector.openPopup(0, 0);
                break;
            case 2:
                OpenShop();
                break;
        }
    }

    /// <summary>
    /// True only in the frame where the first touch ends and UICamera.Raycast reports a hit at its
    /// position. Other fingers are ignored, and with no touches, as with mouse-only input, it
    /// returns false.
    /// </summary>
    public bool isReleaseUI()
    {
        if (Input.touchCount > 0)
        {
            Touch curTouch = Input.touches[0];
            if (curTouch.phase == TouchPhase.Ended && UICamera.Raycast(Input.touches[0].position))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Counterpart of isReleaseUI for the frame in which the first touch begins.
    /// </summary>
    public bool isTouchUI()
    {
        if (Input.touchCount > 0)
        {
            Touch curTouch = Input.touches[0];
            if (curTouch.phase == TouchPhase.Began && UICamera.Raycast(Input.touches[0].position))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the cached lastTouchPosition without reading Input, so the value is only as fresh as
    /// its last assignment.
    /// </summary>
    public Vector3 GetMainTouchPosition()
    {
        return lastTouchPosition;
    }
}
