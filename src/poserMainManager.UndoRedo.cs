/*
 * Applies one recorded edit history entry to the scene in either direction. SetWorkBuffer switches
 * on the entry's workType and finds the affected object by uniqueID through the Get*Controller
 * lookups. It then writes either the entry's prev* fields (undo) or its changed* fields (redo)
 * into transforms, or hands them to material, pose, load and delete helpers. Creation and deletion
 * entries mirror each other: one direction tears the object, its selector icon and its list entry
 * down, and the other rebuilds it through a *_Undo loader using the stored IDs. Joint edits also
 * resync mainJointController's cached values when the edited joint is the selected one. The small
 * lookups at the end map a uniqueID or type to a model type or a fixed name index.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class poserMainManager : MonoBehaviour {

    /// <summary>
    /// _isUndo picks which half of the same entry is applied: true writes the prev* values, false
    /// writes the changed* values. Cases whose controller lookup returns null leave with return
    /// instead of break, so they also skip the closing RefreshOldValue_WorkHistory call. Cases that
    /// dereference the lookup without checking need the target to still be loaded under
    /// _data.uniqueID.
    /// </summary>
    public void SetWorkBuffer(poserWorkHistoryData _data, bool _isUndo)
    {
        // A workType with no case here changes nothing in the scene, but it still falls through to
        // the closing refresh of mainJointController.
        switch (_data.workType)
        {
            // For lights, uniqueID selects the light rather than a loaded object. 0 means
            // lightDirection and any other value means lightBack, and the stored vector is applied
            // as local Euler angles. Example: uniqueID 0 with _isUndo true sets lightDirection's
            // localEulerAngles to prevVectorPos.
            case HistoryType.changeLight:
                if (_isUndo)
                {
                    if (_data.uniqueID == 0)
                    {
                        lightDirection.transform.localEulerAngles = _data.prevVectorPos;
                    }
                    else
                    {
                        lightBack.transform.localEulerAngles = _data.prevVectorPos;
                    }
                }
                else
                {
                    if (_data.uniqueID == 0)
                    {
                        lightDirection.transform.localEulerAngles = _data.changedVectorPos;
                    }
                    else
                    {
                        lightBack.transform.localEulerAngles = _data.changedVectorPos;
                    }
                }
                break;


            // Restores both the local rotation and the local scale of one named joint on a human
            // model. Unlike rotateJoint, it touches no sub joint and does not resync the
            // selection.
            case HistoryType.rotateAndScaleJoint:
                poserModelController curTarget = GetModelController(_data.uniqueID);
                if (curTarget == null)
                {
                    return;
                }
                // The joint found by name is used without a null check, so targetMainString must
                // name a joint that exists on this model.
                GameObject mainJoint = curTarget.GetJointAtName(_data.targetMainString);
                if (_isUndo)
                {
                    mainJoint.transform.localRotation = _data.prevRotationMain;
                    mainJoint.transform.localScale = _data.prevVectorScale;
                }
                else
                {
                    mainJoint.transform.localRotation = _data.changedRotationMain;
                    mainJoint.transform.localScale = _data.changedVectorScale;
                }

                break;


            // Horse counterpart of rotateAndScaleJoint: the named joint's local rotation and local
            // scale are both replaced from the chosen half of the entry.
            case HistoryType.rotateAndScaleJointHorse:
                poserHorseController curHorse_Tmp = GetHorseController(_data.uniqueID);
                if (curHorse_Tmp == null)
                {
                    return;
                }
                GameObject mainJoint_Horse = curHorse_Tmp.GetJointAtName(_data.targetMainString);
                if (_isUndo)
                {
                    mainJoint_Horse.transform.localRotation = _data.prevRotationMain;
                    mainJoint_Horse.transform.localScale = _data.prevVectorScale;
                }
                else
                {
                    mainJoint_Horse.transform.localRotation = _data.changedRotationMain;
                    mainJoint_Horse.transform.localScale = _data.changedVectorScale;
                }

                break;

            // Mirroring a horse joint can change its position, scale and rotation together, so all
            // three local values are replaced. This keeps the joint matching the snapshot as a
            // whole rather than partially.
            case HistoryType.horseJointMirror:
                poserHorseController curHorse_MirrorH = GetHorseController(_data.uniqueID);
                if (curHorse_MirrorH == null)
                {
                    return;
                }
                GameObject mainJoint_MirrorH = curHorse_MirrorH.GetJointAtName(_data.targetMainString);
                if (_isUndo)
                {
                    mainJoint_MirrorH.transform.localPosition = _data.prevVectorPos;
                    mainJoint_MirrorH.transform.localScale = _data.prevVectorScale;
                    mainJoint_MirrorH.transform.localEulerAngles = _data.prevVectorRot;
                }
                else
                {
                    mainJoint_MirrorH.transform.localPosition = _data.changedVectorPos;
                    mainJoint_MirrorH.transform.localScale = _data.changedVectorScale;
                    mainJoint_MirrorH.transform.localEulerAngles = _data.changedVectorRot;
                }
                break;

            // Only the local position of the named horse joint is recorded for this kind of edit,
            // so rotation and scale are left as they are.
            case HistoryType.moveJointHorse:
                poserHorseController curHorse_Joint = GetHorseController(_data.uniqueID);
                if (curHorse_Joint == null)
                {
                    return;
                }
                GameObject mainJoint_HorsePos = curHorse_Joint.GetJointAtName(_data.targetMainString);
                if (_isUndo)
                {
                    mainJoint_HorsePos.transform.localPosition = _data.prevVectorPos;
                }
                else
                {
                    mainJoint_HorsePos.transform.localPosition = _data.changedVectorPos;
                }
                // If this joint is the one mainJointController currently has selected, its cached
                // previous position is overwritten with the position just applied. The
                // controller's stored value then agrees with where the joint now sits.
                if (mainJointController.CheckSelectedJointHorse(_data.uniqueID, mainJoint_HorsePos))
                {
                    mainJointController.RefreshPrevPos(mainJoint_HorsePos.transform.localPosition);
                }
                break;

            // Vehicle counterpart of moveJointHorse: the named joint's local position is swapped,
            // then the selection cache is resynced if that joint is selected.
            case HistoryType.moveJointVehicle:
                PoserVehicleController curVehicle_Joint = GetVehicleController(_data.uniqueID);
                if (curVehicle_Joint == null)
                {
                    return;
                }
                GameObject mainJoint_Vehicle = curVehicle_Joint.GetJointAtName(_data.targetMainString);
                if (_isUndo)
                {
                    mainJoint_Vehicle.transform.localPosition = _data.prevVectorPos;
                }
                else
                {
                    mainJoint_Vehicle.transform.localPosition = _data.changedVectorPos;
                }
                if (mainJointController.CheckSelectedJointVehicle(_data.uniqueID, mainJoint_Vehicle))
                {
                    mainJointController.RefreshPrevPos(mainJoint_Vehicle.transform.localPosition);
                }
                break;


            // Dragon joint rotation covers a main joint and an optional sub joint. Each gets its
            // own stored quaternion, main from *RotationMain and sub from *RotationSub.
            case HistoryType.rotateJointDragon:
                PoserDragonController curDragon_Tmp = GetDragonController(_data.uniqueID);
                if (curDragon_Tmp == null)
                {
                    return;
                }
                GameObject mainJoint_DragonTmp = curDragon_Tmp.GetJointAtName(_data.targetMainString);
                // GetSubJointAtName may come back null (every use below checks for it), in which
                // case only the main joint is rotated.
                GameObject subJointDragonTmp = curDragon_Tmp.GetSubJointAtName(_data.targetSubString);
                if (_isUndo)
                {
                    mainJoint_DragonTmp.transform.localRotation = _data.prevRotationMain;
                    if (subJointDragonTmp != null)
                    {
                        subJointDragonTmp.transform.localRotation = _data.prevRotationSub;
                    }
                }
                else
                {
                    mainJoint_DragonTmp.transform.localRotation = _data.changedRotationMain;
                    if (subJointDragonTmp != null)
                    {
                        subJointDragonTmp.transform.localRotation = _data.changedRotationSub;
                    }
                }
                // When the edited main joint is selected, both rotations are pushed into
                // mainJointController. Identity stands in for the sub rotation when there is no
                // sub joint, so RefreshPrevValue always receives two quaternions.
                if (mainJointController.CheckSelectedJointDragon(_data.uniqueID, mainJoint_DragonTmp))
                {
                    Quaternion subQuat = Quaternion.identity;
                    if(subJointDragonTmp != null)
                        subQuat = subJointDragonTmp.transform.localRotation;

                    mainJointController.RefreshPrevValue(mainJoint_DragonTmp.transform.localRotation, subQuat);
                }

                // Highlight parts are refreshed by joint index for the main joint and, when
                // present, the sub joint. This runs after the rotations are applied, so the
                // refresh sees the new values.
                curDragon_Tmp.RefreshHighlightMesh_Parts(curDragon_Tmp.GetJointIndex(mainJoint_DragonTmp));
                if (subJointDragonTmp != null)
                {
                    curDragon_Tmp.RefreshHighlightMesh_Parts(curDragon_Tmp.GetJointIndex(subJointDragonTmp));
                }
                break;

            // Vehicle joint rotation follows the same steps as the dragon case: apply main and
            // optional sub rotation, resync the selected joint, then refresh highlight parts for
            // each joint touched.
            case HistoryType.rotateJointVehicle:
                PoserVehicleController curVehicle = GetVehicleController(_data.uniqueID);
                if (curVehicle == null)
                {
                    return;
                }
                GameObject mainJoint_Vehicle_Tmp = curVehicle.GetJointAtName(_data.targetMainString);
                GameObject subJoint_Vehicle_Tmp = curVehicle.GetSubJointAtName(_data.targetSubString);
                if (_isUndo)
                {
                    mainJoint_Vehicle_Tmp.transform.localRotation = _data.prevRotationMain;
                    if (subJoint_Vehicle_Tmp != null)
                    {
                        subJoint_Vehicle_Tmp.transform.localRotation = _data.prevRotationSub;
                    }
                }
                else
                {
                    mainJoint_Vehicle_Tmp.transform.localRotation = _data.changedRotationMain;
                    if (subJoint_Vehicle_Tmp != null)
                    {
                        subJoint_Vehicle_Tmp.transform.localRotation = _data.changedRotationSub;
                    }
                }
                if (mainJointController.CheckSelectedJointVehicle(_data.uniqueID, mainJoint_Vehicle_Tmp))
                {
                    Quaternion subQuat = Quaternion.identity;
                    if (subJoint_Vehicle_Tmp != null)
                        subQuat = subJoint_Vehicle_Tmp.transform.localRotation;

                    mainJointController.RefreshPrevValue(mainJoint_Vehicle_Tmp.transform.localRotation, subQuat);
                }

                curVehicle.RefreshHighlightMesh_Parts(curVehicle.GetJointIndex(mainJoint_Vehicle_Tmp));
                if (subJoint_Vehicle_Tmp != null)
                {
                    curVehicle.RefreshHighlightMesh_Parts(curVehicle.GetJointIndex(subJoint_Vehicle_Tmp));
                }
                break;

            // Horse joint rotation, identical in shape to the dragon and vehicle cases: rotations
            // first, then selection resync, then highlight refresh by joint index.
            case HistoryType.rotateJointHorse:
                poserHorseController curHorse_Tmp2 = GetHorseController(_data.uniqueID);
                if (curHorse_Tmp2 == null)
                {
                    return;
                }
                GameObject mainJoint_Horse_Tmp = curHorse_Tmp2.GetJointAtName(_data.targetMainString);
                GameObject subJoint_Horse_Tmp = curHorse_Tmp2.GetSubJointAtName(_data.targetSubString);
                if (_isUndo)
                {
                    mainJoint_Horse_Tmp.transform.localRotation = _data.prevRotationMain;
                    if (subJoint_Horse_Tmp != null)
                    {
                        subJoint_Horse_Tmp.transform.localRotation = _data.prevRotationSub;
                    }
                }
                else
                {
                    mainJoint_Horse_Tmp.transform.localRotation = _data.changedRotationMain;
                    if (subJoint_Horse_Tmp != null)
                    {
                        subJoint_Horse_Tmp.transform.localRotation = _data.changedRotationSub;
                    }
                }
                if (mainJointController.CheckSelectedJointHorse(_data.uniqueID, mainJoint_Horse_Tmp))
                {
                    Quaternion subQuat = Quaternion.identity;
                    if (subJoint_Horse_Tmp != null)
                        subQuat = subJoint_Horse_Tmp.transform.localRotation;

                    mainJointController.RefreshPrevValue(mainJoint_Horse_Tmp.transform.localRotation, subQuat);
                }

                curHorse_Tmp2.RefreshHighlightMesh_Parts(curHorse_Tmp2.GetJointIndex(mainJoint_Horse_Tmp));
                if (subJoint_Horse_Tmp != null)
                {
                    curHorse_Tmp2.RefreshHighlightMesh_Parts(curHorse_Tmp2.GetJointIndex(subJoint_Horse_Tmp));
                }
                break;

            // Human model joint rotation. The selection check here also receives the sub joint,
            // and unlike the animal and vehicle cases no highlight parts are refreshed afterwards.
            case HistoryType.rotateJoint:
                poserModelController curTarget2 = GetModelController(_data.uniqueID);
                if (curTarget2 == null)
                {
                    return;
                }
                GameObject mainJoint_Tmp2 = curTarget2.GetJointAtName(_data.targetMainString);
                GameObject subJoint_Tmp2 = curTarget2.GetSubJointAtName(_data.targetSubString);
                if (_isUndo)
                {
                    mainJoint_Tmp2.transform.localRotation = _data.prevRotationMain;
                    if (subJoint_Tmp2 != null)
                    {
                        subJoint_Tmp2.transform.localRotation = _data.prevRotationSub;
                    }
                }
                else
                {
                    mainJoint_Tmp2.transform.localRotation = _data.changedRotationMain;
                    if (subJoint_Tmp2 != null)
                    {
                        subJoint_Tmp2.transform.localRotation = _data.changedRotationSub;
                    }
                }
                // CheckSelectedJoint is given the sub joint as well, which may be null when the
                // entry has no sub joint.
                if (mainJointController.CheckSelectedJoint(_data.uniqueID, mainJoint_Tmp2, subJoint_Tmp2))
                {
                    Quaternion subQuat = Quaternion.identity;
                    if(subJoint_Tmp2 != null)
                        subQuat = subJoint_Tmp2.transform.localRotation;

                    mainJointController.RefreshPrevValue(mainJoint_Tmp2.transform.localRotation, subQuat);
                }
                break;

            // Whole-object scaling writes localScale on the controller's own transform, so every
            // joint under it scales with it.
            case HistoryType.scaleDragon:
                PoserDragonController curDragon_Scale = GetDragonController(_data.uniqueID);
                if (curDragon_Scale == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curDragon_Scale.transform.localScale = _data.prevVectorScale;
                }
                else
                {
                    curDragon_Scale.transform.localScale = _data.changedVectorScale;
                }
                break;


            // Horse counterpart of scaleDragon: root localScale from prevVectorScale or
            // changedVectorScale.
            case HistoryType.scaleHorse:
                poserHorseController curHorse_Scale = GetHorseController(_data.uniqueID);
                if (curHorse_Scale == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curHorse_Scale.transform.localScale = _data.prevVectorScale;
                }
                else
                {
                    curHorse_Scale.transform.localScale = _data.changedVectorScale;
                }
                break;

            // Vehicle counterpart of scaleDragon: root localScale from prevVectorScale or
            // changedVectorScale.
            case HistoryType.scaleVehicle:
                PoserVehicleController curVehicle_Scale = GetVehicleController(_data.uniqueID);
                if (curVehicle_Scale == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curVehicle_Scale.transform.localScale = _data.prevVectorScale;
                }
                else
                {
                    curVehicle_Scale.transform.localScale = _data.changedVectorScale;
                }
                break;


            // Model counterpart of scaleDragon: root localScale from prevVectorScale or
            // changedVectorScale.
            case HistoryType.scaleModel:
                poserModelController curModel_Scale = GetModelController(_data.uniqueID);
                if (curModel_Scale == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curModel_Scale.transform.localScale = _data.prevVectorScale;
                }
                else
                {
                    curModel_Scale.transform.localScale = _data.changedVectorScale;
                }
                break;

            // Moving a whole object restores the world position and the world rotation together.
            // The rotation is stored as a quaternion and applied through its eulerAngles.
            case HistoryType.moveDragon:
                PoserDragonController curDragon = GetDragonController(_data.uniqueID);
                if (curDragon == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curDragon.transform.position = _data.prevVectorPos;
                    curDragon.transform.eulerAngles = _data.prevRotationMain.eulerAngles;
                }
                else
                {
                    curDragon.transform.position = _data.changedVectorPos;
                    curDragon.transform.eulerAngles = _data.changedRotationMain.eulerAngles;
                }
                break;
            // Vehicle counterpart of moveDragon: world position from the vector field, world
            // rotation from the quaternion's Euler angles.
            case HistoryType.moveVehicle:
                PoserVehicleController curVehicle_Move = GetVehicleController(_data.uniqueID);
                if (curVehicle_Move == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curVehicle_Move.transform.position = _data.prevVectorPos;
                    curVehicle_Move.transform.eulerAngles = _data.prevRotationMain.eulerAngles;
                }
                else
                {
                    curVehicle_Move.transform.position = _data.changedVectorPos;
                    curVehicle_Move.transform.eulerAngles = _data.changedRotationMain.eulerAngles;
                }
                break;

            // Horse counterpart of moveDragon, with the same position-plus-rotation pair.
            case HistoryType.moveHorse:
                poserHorseController curHorse = GetHorseController(_data.uniqueID);
                if (curHorse == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curHorse.transform.position = _data.prevVectorPos;
                    curHorse.transform.eulerAngles = _data.prevRotationMain.eulerAngles;
                }
                else
                {
                    curHorse.transform.position = _data.changedVectorPos;
                    curHorse.transform.eulerAngles = _data.changedRotationMain.eulerAngles;
                }
                break;

            // Model counterpart of moveDragon, with the same position-plus-rotation pair.
            case HistoryType.moveModel:
                poserModelController curModel = GetModelController(_data.uniqueID);
                if (curModel == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curModel.transform.position = _data.prevVectorPos;
                    curModel.transform.eulerAngles = _data.prevRotationMain.eulerAngles;
                }
                else
                {
                    curModel.transform.position = _data.changedVectorPos;
                    curModel.transform.eulerAngles = _data.changedRotationMain.eulerAngles;
                }
                break;

            // Global props record only their world position for a move, so their rotation and
            // scale stay untouched here.
            case HistoryType.moveGlobalProp:
                poserPropController curProp = GetPropController(_data.uniqueID);
                if (curProp == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curProp.transform.position = _data.prevVectorPos;
                }
                else
                {
                    curProp.transform.position = _data.changedVectorPos;
                }
                break;


            // Hand props belong to a model's hand controller. changedIntValue picks the hand in
            // both directions, so an undo also reads it: 0 selects the left hand and any other
            // value the right hand. This case has no null check on the model lookup.
            case HistoryType.moveHandProp:
                poserModelController curPMoveHand_Pos = GetModelController(_data.uniqueID);
                if (_isUndo)
                {
                    if (_data.changedIntValue == 0)
                    {
                        curPMoveHand_Pos.myLeftHandController.setPropLocalPosition(_data.prevVectorPos);
                    }
                    else
                    {
                        curPMoveHand_Pos.myRightHandController.setPropLocalPosition(_data.prevVectorPos);
                    }
                }
                else
                {
                    if (_data.changedIntValue == 0)
                    {
                        curPMoveHand_Pos.myLeftHandController.setPropLocalPosition(_data.changedVectorPos);
                    }
                    else
                    {
                        curPMoveHand_Pos.myRightHandController.setPropLocalPosition(_data.changedVectorPos);
                    }
                }
                break;

            // Same hand selection as moveHandProp. The Vector3 kept in prevVectorPos or
            // changedVectorPos is handed to setPropLocalRotation.
            case HistoryType.rotHandProp:
                poserModelController curPMoveHand_Rot = GetModelController(_data.uniqueID);
                if (_isUndo)
                {
                    if (_data.changedIntValue == 0)
                    {
                        curPMoveHand_Rot.myLeftHandController.setPropLocalRotation(_data.prevVectorPos);
                    }
                    else
                    {
                        curPMoveHand_Rot.myRightHandController.setPropLocalRotation(_data.prevVectorPos);
                    }
                }
                else
                {
                    if (_data.changedIntValue == 0)
                    {
                        curPMoveHand_Rot.myLeftHandController.setPropLocalRotation(_data.changedVectorPos);
                    }
                    else
                    {
                        curPMoveHand_Rot.myRightHandController.setPropLocalRotation(_data.changedVectorPos);
                    }
                }
                break;

            // Same hand selection as moveHandProp. The scale vector is read from the *VectorPos
            // fields, not *VectorScale, and passed to setPropLocalScale.
            case HistoryType.scaleHandProp:
                poserModelController curPMoveHand_Scale = GetModelController(_data.uniqueID);
                if (_isUndo)
                {
                    if (_data.changedIntValue == 0)
                    {
                        curPMoveHand_Scale.myLeftHandController.setPropLocalScale(_data.prevVectorPos);
                    }
                    else
                    {
                        curPMoveHand_Scale.myRightHandController.setPropLocalScale(_data.prevVectorPos);
                    }
                }
                else
                {
                    if (_data.changedIntValue == 0)
                    {
                        curPMoveHand_Scale.myLeftHandController.setPropLocalScale(_data.changedVectorPos);
                    }
                    else
                    {
                        curPMoveHand_Scale.myRightHandController.setPropLocalScale(_data.changedVectorPos);
                    }
                }
                break;

            // For global prop scaling the scale is stored in prevVectorPos and changedVectorPos
            // rather than the *VectorScale fields. The code that records this entry must fill
            // those same fields.
            case HistoryType.scaleGlobalProp:
                poserPropController curProp_Scale = GetPropController(_data.uniqueID);
                if (curProp_Scale == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curProp_Scale.transform.localScale = _data.prevVectorPos;
                }
                else
                {
                    curProp_Scale.transform.localScale = _data.changedVectorPos;
                }
                break;

            // Global prop rotation is stored as a world Euler-angle vector in the *VectorPos
            // fields and written to eulerAngles directly.
            case HistoryType.rotateGlobalProp:
                poserPropController curProp_Rot = GetPropController(_data.uniqueID);
                if (curProp_Rot == null)
                {
                    return;
                }
                if (_isUndo)
                {
                    curProp_Rot.transform.eulerAngles = _data.prevVectorPos;
                }
                else
                {
                    curProp_Rot.transform.eulerAngles = _data.changedVectorPos;
                }
                break;


            // A full reset restores all three local values on undo. On redo only the position is
            // read from the entry (changedVectorPos); rotation is forced to identity and scale to
            // one. This case has no null check on the prop lookup.
            case HistoryType.resetGlobalPropAll:
                poserPropController curProp_All = GetPropController(_data.uniqueID);
                if (_isUndo)
                {
                    curProp_All.gameObject.transform.localPosition = _data.prevVectorPos;
                    curProp_All.gameObject.transform.localRotation = _data.prevRotationMain;
                    curProp_All.gameObject.transform.localScale = _data.prevVectorScale;
                }
                else
                {
                    curProp_All.gameObject.transform.localPosition = _data.changedVectorPos;
                    curProp_All.gameObject.transform.localRotation = Quaternion.identity;
                    curProp_All.gameObject.transform.localScale = Vector3.one;
                }
                break;


            // Undoing a prop deletion rebuilds it through LoadNewProp_Undo with the same uniqueID,
            // the two stored ints and the saved position, scale and rotation, with the final flag
            // false. Redoing the deletion tears it down again.
            case HistoryType.deleteGlobalProp:
                if (_isUndo)
                {
                    LoadNewProp_Undo(_data.prevIntValue, _data.prevIntValue2, _data.uniqueID, _data.prevVectorPos, _data.prevVectorScale, _data.prevRotationMain, false);
                }
                else
                {
                    poserPropController p = GetPropController(_data.uniqueID);
                    if (p != null)
                    {
                        // Teardown order: hide everything on mainJointController, let the prop run
                        // RemoveMe, drop its selector icon (category 1, used for props throughout
                        // this method), remove it from myLoadedPropList, then destroy its
                        // GameObject. If no prop has this uniqueID, the whole teardown is skipped.
                        mainJointController.SetHideAll();

                        p.RemoveMe();
                        myModels_UISelector.DeleteIcon(1, p.uniqueID);   // 여기서 진짜로 UI가 떨어질 수 있게된다.

                        myLoadedPropList.Remove(p);
                        DestroyObject(p.gameObject);
                        p = null;
                    }
                }
                break;


            // Inverse of deleteGlobalProp: undo removes the prop with the same teardown sequence.
            // Redo reloads it with zero position, unit scale, identity rotation and the final flag
            // true. On redo the two int fields are passed in the opposite order from the
            // deleteGlobalProp case.
            case HistoryType.loadNewGlobalProp:
                if (_isUndo)
                {
                    poserPropController p = GetPropController(_data.uniqueID);
                    if (p != null)
                    {
                        mainJointController.SetHideAll();

                        p.RemoveMe();
                        myModels_UISelector.DeleteIcon(1, p.uniqueID);   // 여기서 진짜로 UI가 떨어질 수 있게된다.

                        myLoadedPropList.Remove(p);
                        DestroyObject(p.gameObject);
                        p = null;
                    }
                }
                else
                {
                    LoadNewProp_Undo(_data.prevIntValue2, _data.prevIntValue, _data.uniqueID, Vector3.zero, Vector3.one, Quaternion.identity, true);
                }
                break;

            // Undoing a copy removes the copied model (icon category 0 for models). Redo recreates
            // a model of prevModelData._modelType under the same uniqueID and then copies the
            // stored model data into it.
            case HistoryType.copyModel:
                if (_isUndo)
                {
                    poserModelController m = GetModelController(_data.uniqueID);
                    if (m != null)
                    {
                        mainJointController.SetHideAll();

                        m.RemoveMe();
                        myModels_UISelector.DeleteIcon(0, m.uniqueID);   // 여기서 진짜로 UI가 떨어질 수 있게 된다.

                        myLoadedModelList.Remove(m);
                        DestroyObject(m.gameObject);
                        m = null;
                    }
                }
                else
                {
                    LoadModel_Undo(_data.uniqueID, _data.prevModelData._modelType);

                    // This lookup expects LoadModel_Undo to have registered the new model under
                    // _data.uniqueID, because the result is used without a null check.
                    poserModelController newModel = GetModelController(_data.uniqueID);
                    newModel.CopyModelInfo(_data.prevModelData, true);
                }
                break;

            // Same removal path as copyModel on undo. Redo reloads the model with its type taken
            // from prevIntValue, which is used for redo here even though it is a prev* field.
            case HistoryType.loadNewModel:
                if (_isUndo)
                {
                    poserModelController m = GetModelController(_data.uniqueID);
                    if (m != null)
                    {
                        mainJointController.SetHideAll();

                        m.RemoveMe();
                        myModels_UISelector.DeleteIcon(0, m.uniqueID);   // 여기서 진짜로 UI가 떨어질 수 있게 된다.

                        myLoadedModelList.Remove(m);
                        DestroyObject(m.gameObject);
                        m = null;
                    }
                }
                else
                {
                    LoadModel_Undo(_data.uniqueID, _data.prevIntValue);
                }
                break;

            // Dragon load history: undo tears the dragon down (icon category 3), and redo reloads
            // it by uniqueID with the type in prevIntValue.
            case HistoryType.loadNewDragon:
                if (_isUndo)
                {
                    PoserDragonController dragon = GetDragonController(_data.uniqueID);
                    if (dragon != null)
                    {
                        mainJointController.SetHideAll();

                        dragon.RemoveMe();
                        myModels_UISelector.DeleteIcon(3, dragon.uniqueID);   // 여기서 진짜로 UI가 떨어질 수 있게 된다.

                        myLoadedDragonList.Remove(dragon);
                        DestroyObject(dragon.gameObject);
                        dragon = null;
                    }
                }
                else
                {
                    LoadNewDragon_Undo(_data.uniqueID, _data.prevIntValue);
                }
                break;

            // Vehicle load history: undo tears the vehicle down (icon category 4), and redo
            // reloads it by uniqueID with the type in prevIntValue.
            case HistoryType.loadNewVehicle:
                if (_isUndo)
                {
                    PoserVehicleController vehicle = GetVehicleController(_data.uniqueID);
                    if (vehicle != null)
                    {
                        mainJointController.SetHideAll();

                        vehicle.RemoveMe();
                        myModels_UISelector.DeleteIcon(4, vehicle.uniqueID);   // 여기서 진짜로 UI가 떨어질 수 있게 된다.

                        myLoadedVehicleList.Remove(vehicle);
                        DestroyObject(vehicle.gameObject);
                        vehicle = null;
                    }
                }
                else
                {
                    LoadNewVehicle_Undo(_data.uniqueID, _data.prevIntValue);
                }
                break;

            // Horse load history: undo tears the horse down (icon category 2), and redo reloads it
            // by uniqueID with the type in prevIntValue and the bHasSubJoint flag.
            case HistoryType.loadNewHorse:
                if (_isUndo)
                {
                    poserHorseController horse = GetHorseController(_data.uniqueID);
                    if (horse != null)
                    {
                        mainJointController.SetHideAll();

                        horse.RemoveMe();
                        myModels_UISelector.DeleteIcon(2, horse.uniqueID);   // 여기서 진짜로 UI가 떨어질 수 있게 된다.

                        myLoadedHorseList.Remove(horse);
                        DestroyObject(horse.gameObject);
                        horse = null;
                    }
                }
                else
                {
                    LoadNewHorse_Undo(_data.uniqueID, _data.prevIntValue, _data.bHasSubJoint);
                }
                break;


            // The same SetMirrorModel call runs whether undoing or redoing, and _isUndo is not
            // read in this case.
            case HistoryType.mirrorPose:
                SetMirrorModel(_data.uniqueID, false);
                break;


            // Undo passes prevIntValue plus the three components of prevVectorPos cast to int; the
            // cast truncates toward zero. Example: prevVectorPos (2.0, 5.0, 1.0) gives 2, 5, 1,
            // and 2.9 would also give 2. Redo passes changedIntValue with 0, 0, 0 for those three.
            case HistoryType.changeModel:
                if (_isUndo)
                {
                    ChangeModel_Undo(_data.uniqueID, _data.prevIntValue, (int)_data.prevVectorPos.x, (int)_data.prevVectorPos.y, (int)_data.prevVectorPos.z);
                }
                else
                {
                    ChangeModel_Undo(_data.uniqueID, _data.changedIntValue, 0, 0, 0);
                }
                break;


            // Presets replace a model's whole pose from a stored model data object: prevModelData
            // on undo, changedModelData on redo.
            case HistoryType.setPresetModel:
                if (_isUndo)
                {
                    ChangeFullModelPose(_data.uniqueID, _data.prevModelData);
                }
                else
                {
                    ChangeFullModelPose(_data.uniqueID, _data.changedModelData);
                }
                break;

            // Horse preset history swaps between prevHorseData and changedHorseData through
            // ChangeHorsePreset.
            case HistoryType.setPresetHorse:
                if (_isUndo)
                {
                    ChangeHorsePreset(_data.uniqueID, _data.prevHorseData);
                }
                else
                {
                    ChangeHorsePreset(_data.uniqueID, _data.changedHorseData);
                }
                break;

            // Dragon preset history swaps between prevDragonData and changedDragonData through
            // ChangeDragonPreset.
            case HistoryType.setPresetDragon:
                if (_isUndo)
                {
                    ChangeDragonPreset(_data.uniqueID, _data.prevDragonData);
                }
                else
                {
                    ChangeDragonPreset(_data.uniqueID, _data.changedDragonData);
                }
                break;

            // Vehicles apply the chosen preset data directly through SetCopyPose with true as its
            // second argument. The controller is looked up twice, once for the null guard and once
            // for the call.
            case HistoryType.setPresetVehicle:
                if (GetVehicleController(_data.uniqueID) == null)
                    return;
                GetVehicleController(_data.uniqueID).SetCopyPose(_isUndo ? _data.prevVehicleData : _data.changedVehicleData, true);
                break;


            // Undo restores the saved pose from prevModelData. Redo passes null instead of a data
            // object, so the reset result depends on how ChangeFullModelPose handles null.
            case HistoryType.resetTPose:
                if (_isUndo)
                {
                    ChangeFullModelPose(_data.uniqueID, _data.prevModelData);
                }
                else
                {
                    ChangeFullModelPose(_data.uniqueID, null);
                }
                break;


            // Undoing a model deletion calls DeleteModel_Undo with the saved model data. Redo
            // repeats the same teardown sequence as the other removals, using icon category 0.
            case HistoryType.deleteModel:
                if (_isUndo)
                {
                    DeleteModel_Undo(_data.uniqueID, _data.prevModelData);
                }
                else
                {
                    poserModelController m = GetModelController(_data.uniqueID);
                    if (m != null)
                    {
                        mainJointController.SetHideAll();

                        m.RemoveMe();
                        myModels_UISelector.DeleteIcon(0, m.uniqueID);   // 여기서 진짜로 UI가 떨어질 수 있게된다.

                        myLoadedModelList.Remove(m);
                        DestroyObject(m.gameObject);
                        m = null;
                    }
                }
                break;

            // Hand poses are stored as int values; the right hand is addressed with
            // ManagerJoint.RIGHT_JOINT.
            case HistoryType.setRightHand:
                if (_isUndo)
                {
                    SetHandPose_Undo(_data.uniqueID, ManagerJoint.RIGHT_JOINT, _data.prevIntValue);
                }
                else
                {
                    SetHandPose_Undo(_data.uniqueID, ManagerJoint.RIGHT_JOINT, _data.changedIntValue);
                }
                break;

            // Dress, color and accessory entries only store an int choice per direction, which is
            // passed to the matching setter for that part.
            case HistoryType.changeDress:
                if (_isUndo)
                {
                    ChangeDress(_data.uniqueID, _data.prevIntValue);
                }
                else
                {
                    ChangeDress(_data.uniqueID, _data.changedIntValue);
                }
                break;

            // Body color history swaps prevIntValue and changedIntValue through
            // ChangeModelColor_Undo.
            case HistoryType.changeColor_Body:
                if (_isUndo)
                {
                    ChangeModelColor_Undo(_data.uniqueID, _data.prevIntValue);
                }
                else
                {
                    ChangeModelColor_Undo(_data.uniqueID, _data.changedIntValue);
                }
                break;

            // Costume color history swaps prevIntValue and changedIntValue through
            // changeCostumeColor_Undo.
            case HistoryType.changeColor_Costume:
                if (_isUndo)
                {
                    changeCostumeColor_Undo(_data.uniqueID, _data.prevIntValue);
                }
                else
                {
                    changeCostumeColor_Undo(_data.uniqueID, _data.changedIntValue);
                }
                break;

            // Hair, glasses, hair accessory and shoe colors are set directly on the model
            // controller, with no null check on the lookup.
            case HistoryType.changeColor_Hair:
                poserModelController targetHCostume = GetModelController(_data.uniqueID);
                if (_isUndo)
                {
                    targetHCostume.ChangeMaterialHair(_data.prevIntValue);
                }
                else
                {
                    targetHCostume.ChangeMaterialHair(_data.changedIntValue);
                }
                break;
            case HistoryType.changeColor_Glasses:
                poserModelController targetGCostume = GetModelController(_data.uniqueID);
                if (_isUndo)
                {
                    targetGCostume.ChangeMaterialGlasses(_data.prevIntValue);
                }
                else
                {
                    targetGCostume.ChangeMaterialGlasses(_data.changedIntValue);
                }
                break;
            case HistoryType.changeColor_HairAcce:
                poserModelController targetHACostume = GetModelController(_data.uniqueID);
                if (_isUndo)
                {
                    targetHACostume.ChangeMaterialHairAcce(_data.prevIntValue);
                }
                else
                {
                    targetHACostume.ChangeMaterialHairAcce(_data.changedIntValue);
                }
                break;
            case HistoryType.changeColor_Shoe:
                poserModelController targetSCostume = GetModelController(_data.uniqueID);
                if (_isUndo)
                {
                    targetSCostume.SetChangeShoeMaterial(_data.prevIntValue);
                }
                else
                {
                    targetSCostume.SetChangeShoeMaterial(_data.changedIntValue);
                }
                break;
            // Global prop color passes true as the second argument in both directions, with no
            // null check on the prop lookup.
            case HistoryType.changeColor_GlobalProp:
                poserPropController targetGPColor = GetPropController(_data.uniqueID);

                if (_isUndo)
                {
                    targetGPColor.ChangeMaterial(_data.prevIntValue, true);
                }
                else
                {
                    targetGPColor.ChangeMaterial(_data.changedIntValue, true);
                }
                break;


            // Dragon color history passes the stored int straight to ChangeMaterial.
            case HistoryType.changeColor_Dragon:
                PoserDragonController targetDragonColor = GetDragonController(_data.uniqueID);

                if (_isUndo)
                {
                    targetDragonColor.ChangeMaterial(_data.prevIntValue);
                }
                else
                {
                    targetDragonColor.ChangeMaterial(_data.changedIntValue);
                }
                break;


            // Horse color history passes the stored int straight to ChangeMaterial.
            case HistoryType.changeColor_Horse:
                poserHorseController targetHorse = GetHorseController(_data.uniqueID);

                if (_isUndo)
                {
                    targetHorse.ChangeMaterial(_data.prevIntValue);
                }
                else
                {
                    targetHorse.ChangeMaterial(_data.changedIntValue);
                }
                break;

            // Vehicle color history passes the stored int straight to ChangeMaterial.
            case HistoryType.changeColor_Vehicle:
                PoserVehicleController targetVehicle = GetVehicleController(_data.uniqueID);

                if (_isUndo)
                {
                    targetVehicle.ChangeMaterial(_data.prevIntValue);
                }
                else
                {
                    targetVehicle.ChangeMaterial(_data.changedIntValue);
                }
                break;


            // prevIntValue2 is passed as the first argument in both directions, and only the
            // second argument switches between prevIntValue and changedIntValue. The recorder must
            // keep that shared first value in prevIntValue2 for redo to work.
            case HistoryType.changeColor_HandProp:
                poserModelController targetHandProp = GetModelController(_data.uniqueID);

                if (_isUndo)
                {
                    targetHandProp.ChangeMaterialHandProp(_data.prevIntValue2, _data.prevIntValue);
                }
                else
                {
                    targetHandProp.ChangeMaterialHandProp(_data.prevIntValue2, _data.changedIntValue);
                }
                break;




            // Eye direction uses the same layout: prevIntValue2 is the shared first argument, and
            // the second switches between prev and changed.
            case HistoryType.changePos_Eye:
                poserModelController targetEye = GetModelController(_data.uniqueID);

                if (_isUndo)
                {
                    targetEye.SetEyeDirection(_data.prevIntValue2, _data.prevIntValue);
                }
                else
                {
                    targetEye.SetEyeDirection(_data.prevIntValue2, _data.changedIntValue);
                }
                break;


            // Eye color follows the eye direction layout, with prevIntValue2 shared by both
            // directions.
            case HistoryType.changeColor_Eye:
                poserModelController targetEyeColor = GetModelController(_data.uniqueID);

                if (_isUndo)
                {
                    targetEyeColor.ChangeMaterialEye(_data.prevIntValue2, _data.prevIntValue);
                }
                else
                {
                    targetEyeColor.ChangeMaterialEye(_data.prevIntValue2, _data.changedIntValue);
                }
                break;


            // Left hand counterpart of setRightHand, addressed with ManagerJoint.LEFT_JOINT.
            case HistoryType.setLeftHand:
                if (_isUndo)
                {
                    SetHandPose_Undo(_data.uniqueID, ManagerJoint.LEFT_JOINT, _data.prevIntValue);
                }
                else
                {
                    SetHandPose_Undo(_data.uniqueID, ManagerJoint.LEFT_JOINT, _data.changedIntValue);
                }
                break;

            // Head, shoe, glasses and hair accessory entries each store one int per direction,
            // passed to the matching *_Undo setter.
            case HistoryType.setHeadProp:
                if (_isUndo)
                {
                    SetHairProp_Undo(_data.uniqueID, _data.prevIntValue);
                }
                else
                {
                    SetHairProp_Undo(_data.uniqueID, _data.changedIntValue);
                }
                break;

            case HistoryType.setShoeProp:
                if (_isUndo)
                {
                    SetShoe_Undo(_data.uniqueID, _data.prevIntValue);
                }
                else
                {
                    SetShoe_Undo(_data.uniqueID, _data.changedIntValue);
                }
                break;

            case HistoryType.setGlassesProp:
                if (_isUndo)
                {
                    SetGlassesProp_Undo(_data.uniqueID, _data.prevIntValue);
                }
                else
                {
                    SetGlassesProp_Undo(_data.uniqueID, _data.changedIntValue);
                }
                break;

            case HistoryType.setHairAcceProp:
                if (_isUndo)
                {
                    SetHairAcce_Undo(_data.uniqueID, _data.prevIntValue);
                }
                else
                {
                    SetHairAcce_Undo(_data.uniqueID, _data.changedIntValue);
                }
                break;


        }

        // The cached old values are refreshed only when mainJointController's own GameObject is
        // active (activeSelf, not activeInHierarchy). Early returns above never reach this line.
        if (mainJointController.gameObject.activeSelf)
        {
            mainJointController.RefreshOldValue_WorkHistory();
        }
    }



    /// <summary>
    /// Linear search over the loaded models that returns the modelID of the first one whose
    /// uniqueID matches, or -1 when none does. Example: with models whose uniqueIDs are 3 and 7,
    /// asking for 5 returns -1.
    /// </summary>
    public int GetModelType(int _uniqueID)
    {
        for (int i = 0; i < myLoadedModelList.Count; i++)
        {
            if (myLoadedModelList[i].uniqueID == _uniqueID)
            {
                return myLoadedModelList[i].modelID;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns 1 whatever _uniqueID is passed; the argument is not read.
    /// </summary>
    public int GetAnimalModelType(int _uniqueID)
    {
        return 1;
    }

    /// <summary>
    /// Returns the fixed index 315 regardless of _modelType.
    /// </summary>
    public int GetHorseNameIndex(int _modelType)
    {
        return 315;
    }

    /// <summary>
    /// Finds the vehicle by uniqueID and maps its bikeID to a fixed index: 1–4 give 351–354 and 5–7
    /// give 399–401. Example: bikeID 6 returns 400. A match with any other bikeID does not return
    /// inside the loop, so the search goes on and ends at the 351 fallback, which also covers an
    /// unknown uniqueID.
    /// </summary>
    public int GetVehicleNameIndex(int _uniqueID)
    {
        for (int i = 0; i < myLoadedVehicleList.Count; i++)
        {
            if (myLoadedVehicleList[i].uniqueID == _uniqueID) {
                switch (myLoadedVehicleList[i].bikeID)
                {
                    case 1: return 351;
                    case 2: return 352;
                    case 3: return 353;
                    case 4: return 354;
                    case 5: return 399;
                    case 6: return 400;
                    case 7: return 401;
                }
            }
        }
        return 351;
    }

    /// <summary>
    /// Returns the fixed index 341 regardless of _modelType.
    /// </summary>
    public int GetDragonNameIndex(int _modelType)
    {
        return 341;
    }
}
