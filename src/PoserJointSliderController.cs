/*
 * A SetData method picks the target kind, its object and an optional joint. It then centres the
 * sliders, shows only the move and scale sliders that kind allows, and takes a snapshot of the
 * current values. Each frame Update reads how far each shown slider sits from centre and turns,
 * moves or scales the joint or object by an amount scaled to frame time. The first change of a
 * hold renews the snapshot and marks the hold as changed. On a mouse or touch release, Release
 * centres the sliders, and RecordWork passes the snapshot to the main manager's undo method for
 * that kind before a new snapshot is taken. The reset and mirror buttons act on the current target
 * directly and record their own entries.
 */
using UnityEngine;

/// <summary>
/// The slider panel that turns and moves what is selected: a joint of a model, horse, dragon or
/// vehicle, a whole object, a prop, the light or the camera. A slider held off centre changes the
/// target every frame, faster the further it is held; on release the sliders spring back and the
/// change becomes one undo step. It keeps the target and the values that step starts from.
/// </summary>
public class PoserJointSliderController : MonoBehaviour
{
    // The kinds of target.
    public const int TARGET_NONE = 0;
    /// <summary>
    /// The numeric order is relied on. BeginChange tests the range TARGET_MODEL to
    /// TARGET_GLOBAL_PROP and isLocalMode tests from TARGET_HAND_PROP upwards, so a new kind must
    /// be placed with those ranges in mind.
    /// </summary>
    public const int TARGET_MODEL = 1;
    public const int TARGET_MODEL_JOINT = 2;
    public const int TARGET_HORSE = 3;
    public const int TARGET_HORSE_JOINT = 4;
    public const int TARGET_DRAGON = 5;
    public const int TARGET_DRAGON_JOINT = 6;
    public const int TARGET_VEHICLE = 7;
    public const int TARGET_VEHICLE_JOINT = 8;
    public const int TARGET_GLOBAL_PROP = 9;
    public const int TARGET_HAND_PROP = 10;
    public const int TARGET_LIGHT = 11;
    public const int TARGET_CAMERA = 12;

    public GameObject AxisGuide;
    public GameObject SubAxisGuide;
    public UILabel labelTitle;

    // The sliders, hidden while nothing is selected.
    public GameObject groupSliders;
    /// <summary>
    /// The three rotation sliders are left shown whenever the group is; Show toggles only the move
    /// sliders and the scale slider.
    /// </summary>
    public UISlider sliderRotX;
    public UISlider sliderRotY;
    public UISlider sliderRotZ;
    public UISlider sliderMoveX;
    public UISlider sliderMoveY;
    public UISlider sliderMoveZ;
    public UISlider sliderScale;

    // Units and share of scale a second with a slider at its end.
    public float moveSpeed = 0.5f;
    public float scaleSpeed = 0.5f;
    /// <summary>
    /// The uniform local scale given to the axis guides when ShowGuide parents them to a turning
    /// transform.
    /// </summary>
    public float axisScale = 0.25f;

    /// <summary>
    /// Set only by SetDataForGlobalProps; every other target clears it through SetTarget.
    /// </summary>
    public bool isGlobalPropMode = false;

    /// <summary>
    /// One of the TARGET_ constants; with TARGET_NONE, Update does nothing.
    /// </summary>
    public int curTargetType = TARGET_NONE;
    /// <summary>
    /// The owner's unique ID handed to the undo methods: the model's ID for hand props, 0 for the
    /// light, -1 for the camera and for no target.
    /// </summary>
    public int curUniqueID = -1;
    /// <summary>
    /// The whole object; for joint kinds it is the owning model, horse, dragon or vehicle, whose
    /// components the reset, mirror and record steps look up.
    /// </summary>
    public GameObject curTarget;
    /// <summary>
    /// Set only for joint kinds, where GetMoved returns it instead of curTarget.
    /// </summary>
    public GameObject curJoint;
    /// <summary>
    /// The twist joint that follows turns of curJoint; set only by SetData for model joints.
    /// </summary>
    public GameObject curSubJoint;
    /// <summary>
    /// The twin joint used by OnClickMirrorJoint; for the light target it holds the back light
    /// passed to SetDataForLight.
    /// </summary>
    public GameObject curMirrorJoint;
    public GameObject curMirrorSubJoint;
    /// <summary>
    /// The twist joint's share of a turn. With 0.5, a 10 degree turn of the joint about
    /// curSubForceUp turns the sub joint 5 degrees about the same local axis.
    /// </summary>
    public float curSubForceValue;
    /// <summary>
    /// Turn compares it by exact equality with Vector3.right, up or forward, so only those three
    /// axes can drive the sub joint.
    /// </summary>
    public Vector3 curSubForceUp = Vector3.up;
    /// <summary>
    /// The rest rotation in Euler angles that the reset button gives the light; for the camera the
    /// reset goes through resetOrbitCamera instead.
    /// </summary>
    public Vector3 curDefaultValue;

    // Where the next undo entry starts from.
    public Vector3 prevPos;
    public Quaternion prevMainValue = Quaternion.identity;
    public Quaternion prevSubValue = Quaternion.identity;
    public Vector3 prevScale = Vector3.one;
    /// <summary>
    /// Euler angles in the same space as prevPos; the prop, light and whole-object undo entries
    /// take angles rather than the quaternion.
    /// </summary>
    public Vector3 prevEuler;

    // True when a slider moved since the last release.
    private bool isChanged = false;

    /// <summary>
    /// Clears the target and hides the slider group, but leaves this panel itself active; Update
    /// then returns at once.
    /// </summary>
    public void SetHideAll()
    {
        SetTarget(TARGET_NONE, -1, null, null, string.Empty);
    }

    public bool isJointMode()
    {
        // These four kinds work on curJoint in local space.
        return curTargetType == TARGET_MODEL_JOINT || curTargetType == TARGET_HORSE_JOINT
            || curTargetType == TARGET_DRAGON_JOINT || curTargetType == TARGET_VEHICLE_JOINT;
    }

    public bool CheckSelectedJoint(int _uniqueID, GameObject _joint, GameObject _subJoint)
    {
        // Model joints also compare the sub joint, so the same joint with a different twist
        // partner does not count as selected.
        return curTargetType == TARGET_MODEL_JOINT && curUniqueID == _uniqueID
            && curJoint == _joint && curSubJoint == _subJoint;
    }

    public bool CheckSelectedJointHorse(int _uniqueID, GameObject _joint)
    {
        return IsSelected(TARGET_HORSE_JOINT, _uniqueID, _joint);
    }

    public bool CheckSelectedJointDragon(int _uniqueID, GameObject _joint)
    {
        return IsSelected(TARGET_DRAGON_JOINT, _uniqueID, _joint);
    }

    public bool CheckSelectedJointVehicle(int _uniqueID, GameObject _joint)
    {
        return IsSelected(TARGET_VEHICLE_JOINT, _uniqueID, _joint);
    }

    private bool IsSelected(int _type, int _uniqueID, GameObject _joint)
    {
        // Shared by the horse, dragon and vehicle checks, which have no sub joint to compare.
        return curTargetType == _type && curUniqueID == _uniqueID && curJoint == _joint;
    }

    public void RefreshPrevPos(Vector3 _pos)
    {
        // Replaces only the start position of the next undo entry and leaves the other snapshot
        // values as they are.
        prevPos = _pos;
    }

    public void RefreshPrevValue(Quaternion _main, Quaternion _sub)
    {
        prevMainValue = _main;
        prevSubValue = _sub;
    }

    /// <summary>
    /// After an undo or redo the next entry starts from what the target is now.
    /// </summary>
    public void RefreshOldValue_WorkHistory()
    {
        // Null when there is no target or the joint or object was destroyed; the snapshot is then
        // left as it was.
        Transform t = GetMoved();
        if (t == null)
        {
            return;
        }
        // The rotation is always taken locally, unlike position and Euler angles, because
        // RecordWork compares it with localRotation.
        prevMainValue = t.localRotation;
        prevScale = t.localScale;
        prevPos = isLocalMode() ? t.localPosition : t.position;
        prevEuler = isLocalMode() ? t.localEulerAngles : t.eulerAngles;
        // Without a sub joint the sub value is identity, the same value the horse, dragon and
        // vehicle undo entries pass.
        prevSubValue = curSubJoint != null ? curSubJoint.transform.localRotation : Quaternion.identity;
    }

    /// <summary>
    /// Called after the object was moved from outside (dropped onto the ground).
    /// </summary>
    public void SetOldPosition()
    {
        if (curTarget != null)
        {
            // Only the world position is renewed, which matches whole objects, whose prevPos is
            // kept in world space.
            prevPos = curTarget.transform.position;
        }
    }

    public void SetDataForModel(poserModelController _model, string _name)
    {
        Show(TARGET_MODEL, _model.uniqueID, _model.gameObject, null, _name);
    }

    public void SetDataForHorse(poserHorseController _horse)
    {
        Show(TARGET_HORSE, _horse.uniqueID, _horse.gameObject, null, string.Empty);
    }

    public void SetDataForDragon(PoserDragonController _dragon)
    {
        Show(TARGET_DRAGON, _dragon.uniqueID, _dragon.gameObject, null, string.Empty);
    }

    public void SetDataForVehicle(PoserVehicleController _vehicle)
    {
        Show(TARGET_VEHICLE, _vehicle.uniqueID, _vehicle.gameObject, null, string.Empty);
    }

    public void SetDataForGlobalProps(int _uniqueID, GameObject _prop)
    {
        Show(TARGET_GLOBAL_PROP, _uniqueID, _prop, null, string.Empty);
        // Set after Show, because SetTarget inside it resets the flag to false.
        isGlobalPropMode = true;
    }

    public void SetDataForHandProps(poserPropController _prop)
    {
        // A hand prop is filed under its model's unique ID; RecordWork works out the hand from the
        // prop's propType.
        Show(TARGET_HAND_PROP, _prop.parentModelUniqueID, _prop.gameObject, null, string.Empty);
    }

    public void SetDataForLight(GameObject _light, GameObject _backLight, Vector3 _defaultRot, Vector3 _defaultValue)
    {
        // The light always uses ID 0, which RecordWork also passes to AddWork_ChangeLight.
        Show(TARGET_LIGHT, 0, _light, null, string.Empty);
        // Set after Show, because SetTarget clears the mirror joint.
        curMirrorJoint = _backLight;
        curDefaultValue = _defaultRot;
    }

    public void SetDataForCamera(string _name, GameObject _camera, Vector3 _defaultRot)
    {
        Show(TARGET_CAMERA, -1, _camera, null, _name);
        curDefaultValue = _defaultRot;
    }

    public void SetDataVehicleJoint(int _uniqueID, string _name, GameObject _joint, GameObject _model)
    {
        // The vehicle becomes curTarget and the part becomes curJoint, so isMoveJoint can look the
        // part up in the vehicle's position list.
        Show(TARGET_VEHICLE_JOINT, _uniqueID, _model, _joint, _name);
    }

    public void SetDataDragonJoint(int _uniqueID, string _name, GameObject _joint, GameObject _mirrorJoint, GameObject _model)
    {
        Show(TARGET_DRAGON_JOINT, _uniqueID, _model, _joint, _name);
        curMirrorJoint = _mirrorJoint;
    }

    public void SetDataHorseJoint(int _uniqueID, string _name, GameObject _joint, GameObject _mirrorJoint, GameObject _model)
    {
        Show(TARGET_HORSE_JOINT, _uniqueID, _model, _joint, _name);
        curMirrorJoint = _mirrorJoint;
    }

    public void SetData(int _uniqueID, string _name, GameObject _joint, GameObject _subJoint, GameObject _mirrorJoint, float _subForceValue, GameObject _mirrorSubJoint, Vector3 _subForceUp)
    {
        // The model is looked up by ID rather than passed in, and it becomes curTarget for the
        // highlight refresh after a change.
        poserModelController model = poserMainManager.instance.GetModelController(_uniqueID);
        Show(TARGET_MODEL_JOINT, _uniqueID, model != null ? model.gameObject : null, _joint, _name);
        // These are set after Show, whose SetTarget clears them, so the snapshot is taken again
        // below to include the sub joint's rotation.
        curSubJoint = _subJoint;
        curMirrorJoint = _mirrorJoint;
        curMirrorSubJoint = _mirrorSubJoint;
        curSubForceValue = _subForceValue;
        curSubForceUp = _subForceUp;
        RefreshOldValue_WorkHistory();
    }

    private void Show(int _type, int _uniqueID, GameObject _target, GameObject _joint, string _name)
    {
        // SetTarget runs first, so isJointMode and isMoveJoint below see the new kind and joint.
        SetTarget(_type, _uniqueID, _target, _joint, _name);
        gameObject.SetActive(true);
        // Joints only turn, except stirrups and vehicle parts that slide; hands, head and feet scale.
        bool isMove = (!isJointMode() || isMoveJoint()) && _type != TARGET_LIGHT;
        // For example, a horse joint whose name contains stirrup gets the move sliders, and a
        // model joint ending in Hand gets scale but not move.
        bool isScale = _type != TARGET_LIGHT && _type != TARGET_CAMERA && _type != TARGET_DRAGON_JOINT && _type != TARGET_VEHICLE_JOINT
            && (_type != TARGET_MODEL_JOINT || isScaleJoint(_joint));
        ShowSlider(sliderMoveX, isMove);
        ShowSlider(sliderMoveY, isMove);
        ShowSlider(sliderMoveZ, isMove);
        ShowSlider(sliderScale, isScale);
        // Snapshot of the new target, so the undo entry for the first hold starts from here.
        RefreshOldValue_WorkHistory();
    }

    // The sliders are centred and shown while there is a target.
    private void SetTarget(int _type, int _uniqueID, GameObject _target, GameObject _joint, string _name)
    {
        curTargetType = _type;
        curUniqueID = _uniqueID;
        curTarget = _target;
        curJoint = _joint;
        // Sub and mirror joints are cleared for every target; the SetData methods that need them
        // set them again after Show.
        curSubJoint = null;
        curMirrorJoint = null;
        curMirrorSubJoint = null;
        isGlobalPropMode = false;
        // A hold in progress on the old target is dropped without an undo entry.
        isChanged = false;
        HideGuides();
        CenterSliders();
        if (labelTitle != null)
        {
            labelTitle.text = _name;
        }
        if (groupSliders != null)
        {
            // Only the slider group follows the target; the panel's own active state is left to
            // Show and to callers.
            groupSliders.SetActive(_type != TARGET_NONE);
        }
    }

    void Update()
    {
        if (curTargetType == TARGET_NONE)
        {
            return;
        }
        Transform t = GetMoved();
        if (t == null)
        {
            // The target went away without SetHideAll.
            SetHideAll();
            return;
        }

        // Release runs before the sliders are read, so on the release frame they are already
        // centred and read as zero.
        if (isTouchUP())
        {
            Release();
        }

        float dt = Time.deltaTime;
        bool isTurned = false;
        // The axes turn one after another in X, Y, Z order; isTurned records whether any of them
        // turned, so the guides stay only while turning.
        isTurned |= Turn(t, Vector3.right, TurnSpeed(sliderRotX) * dt);
        isTurned |= Turn(t, Vector3.up, TurnSpeed(sliderRotY) * dt);
        isTurned |= Turn(t, Vector3.forward, TurnSpeed(sliderRotZ) * dt);
        // Hidden sliders read as zero. For example, moveX held at 0.75 gives offset 0.5, so with
        // moveSpeed 0.5 and a 0.02 s frame the step is 0.005 units.
        Vector3 move = new Vector3(Offset(sliderMoveX), Offset(sliderMoveY), Offset(sliderMoveZ)) * moveSpeed * dt;
        if (move != Vector3.zero)
        {
            BeginChange();
            if (curTargetType == TARGET_CAMERA)
            {
                // The camera moves along its own axes.
                t.position += t.rotation * move;
            }
            else if (isLocalMode())
            {
                // Local-mode targets move in their parent's space.
                t.localPosition += move;
            }
            else
            {
                // Whole objects move along the world axes.
                t.position += move;
            }
        }
        // The scale is multiplied each frame, so it compounds: at offset 1 with scaleSpeed 0.5, a
        // 0.02 s frame multiplies it by 1.01, and a slider below centre shrinks the target.
        float scale = Offset(sliderScale) * scaleSpeed * dt;
        if (scale != 0f)
        {
            BeginChange();
            t.localScale *= 1f + scale;
        }
        if (!isTurned)
        {
            HideGuides();
        }
    }

    // Degrees a second: left of centre turns one way, right the other, faster towards the ends.
    private float TurnSpeed(UISlider _slider)
    {
        float offset = Offset(_slider);
        if (offset == 0f)
        {
            return 0f;
        }
        // For example, offset 0.5 with sliderAcce 2 and sliderPower 1 gives 2.5 squared, 6.25
        // degrees a second; full offset gives 25.
        float val = Mathf.Pow(Mathf.Abs(offset) * 5.0f, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
        // The sign is flipped, so a slider left of centre gives a positive angle.
        return offset < 0f ? val : -val;
    }

    // From -1 to 1 from the centre of a shown slider.
    private float Offset(UISlider _slider)
    {
        // A hidden slider counts as centred, so the sliders that Show turned off never act; 0.5 is
        // the resting value CenterSliders sets.
        if (_slider == null || !_slider.gameObject.activeInHierarchy || _slider.value == 0.5f)
        {
            return 0f;
        }
        // For example, 0.75 gives 0.5 and 0 gives -1.
        return (_slider.value - 0.5f) * 2.0f;
    }

    private bool Turn(Transform _t, Vector3 _axis, float _angle)
    {
        if (_angle == 0f)
        {
            return false;
        }
        // The hold begins before the transform changes, so the snapshot keeps the values from
        // before this turn.
        BeginChange();
        // Joints and local-mode targets turn about their own axes, and whole objects turn about
        // the world axes.
        if (isJointMode() || isLocalMode())
        {
            _t.Rotate(_axis, _angle, Space.Self);
            // The guide is parented to the turning transform so it shows the axes being used.
            ShowGuide(AxisGuide, _t);
            // A twist joint takes its share of a turn about its own axis.
            if (curSubJoint != null && curSubForceValue != 0f && _axis == curSubForceUp)
            {
                curSubJoint.transform.Rotate(_axis, _angle * curSubForceValue, Space.Self);
                ShowGuide(SubAxisGuide, curSubJoint.transform);
            }
        }
        else
        {
            _t.Rotate(_axis, _angle, Space.World);
        }
        return true;
    }

    // The first change after a release: the step starts from here.
    private void BeginChange()
    {
        if (isChanged)
        {
            return;
        }
        isChanged = true;
        // The snapshot is taken before the first change of the hold and replaces any older one.
        RefreshOldValue_WorkHistory();
        // Only whole models, horses, dragons, vehicles and scene props tell the main manager that
        // a move begins; joints, hand props, the light and the camera do not.
        if (curTargetType >= TARGET_MODEL && curTargetType <= TARGET_GLOBAL_PROP && !isJointMode())
        {
            poserMainManager.instance.startMoveModel();
        }
    }

    // The sliders spring back and what changed since the hold began becomes one undo step.
    private void Release()
    {
        CenterSliders();
        HideGuides();
        // A click or touch end with no slider change only recentres the sliders, so plain taps
        // make no undo entries.
        if (!isChanged)
        {
            return;
        }
        isChanged = false;
        // RecordWork compares against the old snapshot, so the snapshot is renewed only after it.
        RecordWork();
        RefreshOldValue_WorkHistory();
    }

    private void RecordWork()
    {
        poserMainManager mm = poserMainManager.instance;
        // Both callers have just checked GetMoved against null, through Update or CheckTarget.
        Transform t = GetMoved();
        // These comparisons are exact, so any difference at all counts as a change.
        bool moved = (isLocalMode() ? t.localPosition : t.position) != prevPos;
        bool turned = t.localRotation != prevMainValue;
        bool scaled = t.localScale != prevScale;
        Vector3 euler = isLocalMode() ? t.localEulerAngles : t.eulerAngles;
        switch (curTargetType)
        {
            case TARGET_MODEL_JOINT:
                // A model joint records rotation with scale when scaled, otherwise rotation with
                // the sub joint; it has no move case, because its move sliders are hidden.
                if (scaled)
                {
                    mm.AddWork_RotateAndScaleJoint(curUniqueID, prevMainValue, prevScale, curJoint);
                }
                else
                {
                    mm.AddWork_RotateJoint(curUniqueID, prevMainValue, prevSubValue, curJoint, curSubJoint);
                }
                if (curTarget != null)
                {
                    curTarget.GetComponent<poserModelController>().RefreshHighlightMesh();
                }
                break;
            case TARGET_HORSE_JOINT:
                // One entry is made, chosen in the order move, then scale, then rotation.
                if (moved)
                {
                    mm.AddWork_MoveJointPosHorse(curUniqueID, prevPos, curJoint);
                }
                else if (scaled)
                {
                    mm.AddWork_RotateAndScaleJointHorse(curUniqueID, prevMainValue, prevScale, curJoint);
                }
                else
                {
                    mm.AddWork_RotateJointHorse(curUniqueID, prevMainValue, Quaternion.identity, curJoint, null);
                }
                break;
            case TARGET_DRAGON_JOINT:
                // Dragon joints only turn, since Show hides their move and scale sliders.
                mm.AddWork_RotateJointDragon(curUniqueID, prevMainValue, Quaternion.identity, curJoint, null);
                break;
            case TARGET_VEHICLE_JOINT:
                // Vehicle parts record either a move or a rotation; their scale slider is hidden.
                if (moved)
                {
                    mm.AddWork_MoveJointPosVehicle(curUniqueID, prevPos, curJoint);
                }
                else
                {
                    mm.AddWork_RotateJointVehicle(curUniqueID, prevMainValue, Quaternion.identity, curJoint, null);
                }
                break;
            case TARGET_MODEL:
            case TARGET_HORSE:
            case TARGET_DRAGON:
            case TARGET_VEHICLE:
                // Whole objects can record both a move-or-turn entry and a scale entry from one
                // hold; the move entry carries the start position and the Euler angles together.
                if (moved || turned)
                {
                    EndMove(mm);
                }
                if (scaled)
                {
                    EndScale(mm);
                }
                break;
            case TARGET_GLOBAL_PROP:
                // Scene props pass start and end values in world space, up to three entries for
                // one hold.
                if (moved)
                {
                    mm.endMoveProp(curUniqueID, prevPos, t.position);
                }
                if (turned)
                {
                    mm.endRotProp(curUniqueID, prevEuler, euler);
                }
                if (scaled)
                {
                    mm.endScaleProp(curUniqueID, prevScale, t.localScale);
                }
                break;
            case TARGET_HAND_PROP:
                // Hand props are local-mode, so positions and angles are local to the hand; side
                // is 0 for the left hand and 1 otherwise.
                int side = curTarget.GetComponent<poserPropController>().propType == PoserPropsType.leftHand ? 0 : 1;
                if (moved)
                {
                    mm.endMoveHandProp(curUniqueID, side, prevPos, t.localPosition);
                }
                if (turned)
                {
                    mm.endRotHandProp(curUniqueID, side, prevEuler, euler);
                }
                if (scaled)
                {
                    mm.endScaleHandProp(curUniqueID, side, prevScale, t.localScale);
                }
                break;
            case TARGET_LIGHT:
                // The light records only its angles, as its move and scale sliders are hidden; the
                // camera has no case here and makes no entry.
                mm.AddWork_ChangeLight(0, prevEuler, euler);
                break;
        }
    }

    private void EndMove(poserMainManager _mm)
    {
        switch (curTargetType)
        {
            case TARGET_MODEL:
                _mm.endMoveModel(prevPos, prevEuler);
                break;
            case TARGET_HORSE:
                _mm.endMoveHorse(prevPos, prevEuler);
                break;
            case TARGET_DRAGON:
                _mm.endMoveDragon(prevPos, prevEuler);
                break;
            // Only TARGET_VEHICLE reaches this default, as RecordWork sends nothing but the four
            // whole-object kinds here.
            default:
                _mm.endMoveVehicle(prevPos, prevEuler);
                break;
        }
    }

    private void EndScale(poserMainManager _mm)
    {
        switch (curTargetType)
        {
            case TARGET_MODEL:
                _mm.endScaleModel(prevScale);
                break;
            case TARGET_HORSE:
                _mm.endScaleHorse(prevScale);
                break;
            case TARGET_DRAGON:
                _mm.endScaleDragon(prevScale);
                break;
            // Only TARGET_VEHICLE reaches this default, as RecordWork sends nothing but the four
            // whole-object kinds here.
            default:
                _mm.endScaleVehicle(prevScale);
                break;
        }
    }

    /// <summary>
    /// The reset button puts the joint back to its rest pose, the light and the camera to their start.
    /// </summary>
    public void OnClickResetJoint()
    {
        if (!CheckTarget())
        {
            return;
        }
        // The hold is begun first, so the snapshot keeps the pose from before the reset and
        // Release records the reset as one step.
        BeginChange();
        switch (curTargetType)
        {
            case TARGET_MODEL_JOINT:
                // A model joint rests at identity local rotation, and its scale is left as it is.
                curJoint.transform.localRotation = Quaternion.identity;
                if (curSubJoint != null)
                {
                    curSubJoint.transform.localRotation = Quaternion.identity;
                }
                break;
            case TARGET_HORSE_JOINT:
                // Horse, dragon and vehicle joints leave the rest pose to their own controllers;
                // vehicle parts also get their position reset.
                curTarget.GetComponent<poserHorseController>().ResetJoint(curJoint);
                break;
            case TARGET_DRAGON_JOINT:
                curTarget.GetComponent<PoserDragonController>().ResetJoint(curJoint);
                break;
            case TARGET_VEHICLE_JOINT:
                curTarget.GetComponent<PoserVehicleController>().ResetJoint(curJoint);
                curTarget.GetComponent<PoserVehicleController>().ResetPosition(curJoint);
                break;
            case TARGET_LIGHT:
                curTarget.transform.localEulerAngles = curDefaultValue;
                break;
            case TARGET_CAMERA:
                // The camera reset goes through the main manager, and since RecordWork has no
                // camera case it makes no undo entry.
                poserMainManager.instance.resetOrbitCamera(1);
                break;
            default:
                // Whole objects and props lose their rotation and scale but keep their position.
                curTarget.transform.localRotation = Quaternion.identity;
                curTarget.transform.localScale = Vector3.one;
                break;
        }
        Release();
    }

    /// <summary>
    /// The mirror button: the joint's twin on the other side takes its mirrored turn.
    /// </summary>
    public void OnClickMirrorJoint()
    {
        if (!CheckTarget())
        {
            return;
        }
        // This test comes after CheckTarget, so an empty selection still shows the toast while a
        // non-joint target or a joint without a twin simply does nothing.
        if (curMirrorJoint == null || !isJointMode())
        {
            return;
        }
        poserMainManager mm = poserMainManager.instance;
        Transform src = curJoint.transform;
        Transform dst = curMirrorJoint.transform;
        if (curTargetType == TARGET_HORSE_JOINT)
        {
            // Horse joints mirror by Euler angles and copy the scale; the undo entry gets the
            // twin's old angles, scale and position and whether the joint is a stirrup.
            Vector3 prevAngle = dst.localEulerAngles;
            Vector3 prevJointScale = dst.localScale;
            Vector3 prevJointPos = dst.localPosition;
            dst.localEulerAngles = new Vector3(-src.localEulerAngles.x, -src.localEulerAngles.y, src.localEulerAngles.z);
            dst.localScale = src.localScale;
            mm.AddWork_HorseJointMirror(curUniqueID, prevAngle, prevJointScale, prevJointPos, curJoint.name.ToLower().Contains("stirrup"), curMirrorJoint);
            // A mirror is recorded directly rather than through a hold, so isChanged and the
            // snapshot stay as they were.
            return;
        }
        Quaternion prevMirror = dst.localRotation;
        dst.localRotation = Mirror(src.localRotation);
        if (curTargetType == TARGET_DRAGON_JOINT)
        {
            mm.AddWork_RotateJointDragon(curUniqueID, prevMirror, Quaternion.identity, curMirrorJoint, null);
            return;
        }
        // The twin's sub joint is mirrored only when both sub joints exist; otherwise its recorded
        // old value stays identity.
        Quaternion prevMirrorSub = Quaternion.identity;
        if (curMirrorSubJoint != null && curSubJoint != null)
        {
            prevMirrorSub = curMirrorSubJoint.transform.localRotation;
            curMirrorSubJoint.transform.localRotation = Mirror(curSubJoint.transform.localRotation);
        }
        mm.AddWork_RotateJoint(curUniqueID, prevMirror, prevMirrorSub, curMirrorJoint, curSubJoint != null ? curMirrorSubJoint : null);
        curTarget.GetComponent<poserModelController>().RefreshHighlightMesh();
    }

    // The same turn seen in the mirror across the left/right plane.
    private Quaternion Mirror(Quaternion _q)
    {
        // Negating y and z reflects the turn across the plane across the X axis. For example, a
        // turn of angle a about Y becomes a turn of -a about Y, while a turn about X stays the
        // same.
        return new Quaternion(_q.x, -_q.y, -_q.z, _q.w);
    }

    // An action with nothing selected only tells so.
    private bool CheckTarget()
    {
        if (curTargetType != TARGET_NONE && GetMoved() != null)
        {
            return true;
        }
        poserMainManager mm = poserMainManager.instance;
        // The toast shows string 1 when no model is loaded and string 2 otherwise, for 2 seconds.
        mm.toastMessageController.SetText(string.Empty, mm.GetXmlString(mm.myLoadedModelList.Count == 0 ? 1 : 2), 2.0f);
        return false;
    }

    // What the sliders change: the joint, else the object.
    private Transform GetMoved()
    {
        if (isJointMode())
        {
            return curJoint != null ? curJoint.transform : null;
        }
        return curTarget != null ? curTarget.transform : null;
    }

    // Joints, hand props, the light and the camera keep local values; whole objects keep world values.
    private bool isLocalMode()
    {
        // This relies on the constant order: 10 to 12 are the hand prop, the light and the camera.
        return isJointMode() || curTargetType >= TARGET_HAND_PROP;
    }

    private bool isMoveJoint()
    {
        // Only horse joints whose name contains stirrup, in any case, and the parts in the
        // vehicle's position list can slide.
        if (curJoint == null)
        {
            return false;
        }
        if (curTargetType == TARGET_HORSE_JOINT)
        {
            return curJoint.name.ToLower().Contains("stirrup");
        }
        return curTargetType == TARGET_VEHICLE_JOINT && curTarget != null
            && curTarget.GetComponent<PoserVehicleController>().myJointPosList.Contains(curJoint);
    }

    private bool isScaleJoint(GameObject _joint)
    {
        // Names are matched case-sensitively: a name containing Twist never scales, one containing
        // Head does, and Hand or Foot count only at the end, so LeftHand scales and HandIndex1
        // does not.
        if (_joint == null || _joint.name.Contains("Twist"))
        {
            return false;
        }
        return _joint.name.Contains("Head") || _joint.name.EndsWith("Hand") || _joint.name.EndsWith("Foot");
    }

    private void ShowSlider(UISlider _slider, bool _bShow)
    {
        if (_slider != null)
        {
            _slider.gameObject.SetActive(_bShow);
        }
    }

    private void CenterSliders()
    {
        // Every slider, shown or hidden, goes back to 0.5, which Offset reads as zero.
        UISlider[] all = { sliderRotX, sliderRotY, sliderRotZ, sliderMoveX, sliderMoveY, sliderMoveZ, sliderScale };
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] != null)
            {
                all[i].value = 0.5f;
            }
        }
    }

    private void ShowGuide(GameObject _guide, Transform _at)
    {
        if (_guide == null)
        {
            return;
        }
        _guide.SetActive(true);
        // As a child at the origin with no rotation, the guide follows the transform and shows its
        // local axes.
        _guide.transform.parent = _at;
        _guide.transform.localPosition = Vector3.zero;
        _guide.transform.localRotation = Quaternion.identity;
        _guide.transform.localScale = new Vector3(axisScale, axisScale, axisScale);
    }

    // The guides go back under the panel, so a removed joint does not take them with it.
    private void HideGuides()
    {
        GameObject[] guides = { AxisGuide, SubAxisGuide };
        for (int i = 0; i < guides.Length; i++)
        {
            if (guides[i] != null)
            {
                guides[i].SetActive(false);
                guides[i].transform.parent = transform;
            }
        }
    }

    // True on the frame the mouse button or the first touch is let go.
    private bool isTouchUP()
    {
        // A release of the left mouse button or the end of the first touch counts; Update checks
        // this every frame while there is a target.
        if (Input.GetMouseButtonUp(0))
        {
            return true;
        }
        return Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended;
    }
}
