using UnityEngine;

/// <summary>
/// The slider panel that turns and moves what is selected: a joint of a model, horse, dragon or
/// vehicle, a whole object, a prop, the light or the camera. It keeps the target and the values
/// the next undo entry starts from.
/// </summary>
public class PoserJointSliderController : MonoBehaviour
{
    // kinds of target
    public const int TARGET_NONE = 0;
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

    public bool isGlobalPropMode = false;

    public int curTargetType = TARGET_NONE;
    public int curUniqueID = -1;
    public GameObject curTarget;
    public GameObject curJoint;
    public GameObject curSubJoint;
    public GameObject curMirrorJoint;
    public GameObject curMirrorSubJoint;
    public float curSubForceValue;
    public Vector3 curSubForceUp = Vector3.up;
    public Vector3 curDefaultValue;
    public Vector3 curDefaultValue2;

    // where the next undo entry starts from
    public Vector3 prevPos;
    public Quaternion prevMainValue = Quaternion.identity;
    public Quaternion prevSubValue = Quaternion.identity;

    public void SetHideAll()
    {
        curTargetType = TARGET_NONE;
        curUniqueID = -1;
        curTarget = null;
        curJoint = null;
        curSubJoint = null;
        curMirrorJoint = null;
        curMirrorSubJoint = null;
        isGlobalPropMode = false;
        if (AxisGuide != null)
        {
            AxisGuide.SetActive(false);
        }
        if (SubAxisGuide != null)
        {
            SubAxisGuide.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    public bool isJointMode()
    {
        return curTargetType == TARGET_MODEL_JOINT || curTargetType == TARGET_HORSE_JOINT
            || curTargetType == TARGET_DRAGON_JOINT || curTargetType == TARGET_VEHICLE_JOINT;
    }

    public bool CheckSelectedJoint(int _uniqueID, GameObject _joint, GameObject _subJoint)
    {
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
        return curTargetType == _type && curUniqueID == _uniqueID && curJoint == _joint;
    }

    public void RefreshPrevPos(Vector3 _pos)
    {
        prevPos = _pos;
    }

    public void RefreshPrevValue(Quaternion _main, Quaternion _sub)
    {
        prevMainValue = _main;
        prevSubValue = _sub;
    }

    // after an undo or redo: the next entry starts from what the target is now
    public void RefreshOldValue_WorkHistory()
    {
        if (curJoint != null)
        {
            prevMainValue = curJoint.transform.localRotation;
            prevPos = curJoint.transform.localPosition;
        }
        else if (curTarget != null)
        {
            prevMainValue = curTarget.transform.localRotation;
            prevPos = curTarget.transform.position;
        }
        if (curSubJoint != null)
        {
            prevSubValue = curSubJoint.transform.localRotation;
        }
    }

    public void SetOldPosition()
    {
        if (curTarget != null)
        {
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
        isGlobalPropMode = true;
    }

    public void SetDataForHandProps(poserPropController _prop)
    {
        Show(TARGET_HAND_PROP, _prop.uniqueID, _prop.gameObject, null, string.Empty);
    }

    public void SetDataForLight(GameObject _light, GameObject _backLight, Vector3 _defaultRot, Vector3 _defaultValue)
    {
        Show(TARGET_LIGHT, -1, _light, null, string.Empty);
        curMirrorJoint = _backLight;
        curDefaultValue = _defaultRot;
        curDefaultValue2 = _defaultValue;
    }

    public void SetDataForCamera(string _name, GameObject _camera, Vector3 _defaultRot)
    {
        Show(TARGET_CAMERA, -1, _camera, null, _name);
        curDefaultValue = _defaultRot;
    }

    public void SetDataVehicleJoint(int _uniqueID, string _name, GameObject _joint, GameObject _model)
    {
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
        Show(TARGET_MODEL_JOINT, _uniqueID, null, _joint, _name);
        curSubJoint = _subJoint;
        curMirrorJoint = _mirrorJoint;
        curMirrorSubJoint = _mirrorSubJoint;
        curSubForceValue = _subForceValue;
        curSubForceUp = _subForceUp;
        RefreshOldValue_WorkHistory();
    }

    private void Show(int _type, int _uniqueID, GameObject _target, GameObject _joint, string _name)
    {
        curTargetType = _type;
        curUniqueID = _uniqueID;
        curTarget = _target;
        curJoint = _joint;
        curSubJoint = null;
        curMirrorJoint = null;
        curMirrorSubJoint = null;
        isGlobalPropMode = false;
        if (labelTitle != null)
        {
            labelTitle.text = _name;
        }
        gameObject.SetActive(true);
        RefreshOldValue_WorkHistory();
    }
}
