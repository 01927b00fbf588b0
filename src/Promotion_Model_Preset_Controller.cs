/*
 * While the main manager's isPromotionDebug flag is on, applies preset _targetPresetIndex of
 * _targetPresetCategory to this object's model every _duration_Once_pose seconds. It also spins
 * the object about RotateDir at _rotateSpeed degrees per second.
 */
using UnityEngine;

public class Promotion_Model_Preset_Controller : MonoBehaviour 
{
	public int _targetPresetCategory;
	public int _targetPresetIndex;
	
	public float _dt = 0.0f;
	public bool _bLive = false;
	public float _duration_Once_pose = 3.0f;

	public bool _bAttachProp = true;

	public Vector3 RotateDir = new Vector3(0, 1, 0);
	public float _rotateSpeed = 100.0f;

	void Start () 
	{
	}
	
	void Update () 
	{
		if (poserMainManager.instance.isPromotionDebug)
		{
			_dt += Time.deltaTime;
			if (_dt > _duration_Once_pose)
			{
				poserModelController curModel = GetComponent<poserModelController>();
				poserMainManager.instance.SetModelPreset_Debug(curModel, _targetPresetCategory, _targetPresetIndex, _bAttachProp);
				_dt = 0.0f;
				// After the category's last preset it starts again from the first.
				_targetPresetIndex ++;
				// The count comes from the category's myChildrenPose list, so with three poses the
				// order runs 0, 1, 2, 0.
				if (_targetPresetIndex >= poserMainManager.instance.BodyPresetCategory[_targetPresetCategory].GetComponent<poserBodyPresetGorupController>().myChildrenPose.Count)
					_targetPresetIndex = 0;
			}

			transform.Rotate(RotateDir, Time.deltaTime * _rotateSpeed);
		}
	}

}
