/*
 * Edits the joints of one finger on a poser model's hand through five sliders that rest at 0.5.
 * SetTargetFingerInfo opens the panel for a model and hand side, saves that hand's 15 current
 * joint rotations into prevFingerData, selects the thumb tab and centres the sliders. Each frame,
 * Update turns every off-centre slider into a rotation per second on one joint of the selected
 * finger, and parents a scaled axis guide to that joint. Releasing the mouse or touch snaps all
 * sliders back to 0.5, so joints turn only while a slider is held away from centre. myFingerList
 * holds 15 joints per hand, three per finger, and side 1 is offset by 15.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoserFingerEditManager : MonoBehaviour
{

	/// <summary>
	/// Index into myFingerList of the selected finger's first joint; -1 until a finger is chosen.
	/// </summary>
	public int currentFingerID = -1;
	public int currentUniqueID = -1;

	public UISlider sliderZ;
	public UISlider sliderY;
	public UISlider sliderX_1;
	public UISlider sliderX_2;
	public UISlider sliderX_3;

	public float sliderPower = 100.0f;

	public int currentHandPreset = 0;
	public int currentModelID = 0;
	public int currentHandSide = 0;


	public UILabel labelRot_Z;
	public UILabel labelRot_Y;
	public UILabel labelRot_X1;
	public UILabel labelRot_X2;
	public UILabel labelRot_X3;


	public UISprite spriteOrgHandIcon;

	public poserModelController curSelectedModel;

	public List<GameObject> targetFingerJoints = new List<GameObject>();
	public PoserTapElementController[] tab_fingers;

	/// <summary>
	/// Chooses the thumb's own rotation axes and guide angles in the update methods.
	/// </summary>
	bool isThumb = false;


	/// <summary>
	/// Joint rotations of the edited hand as they were when the panel opened.
	/// </summary>
	PoserEditedFingerData prevFingerData;

	public GameObject axisGuide;
	/// <summary>
	/// Uniform local scale given to the axis guide each time it is attached to a joint.
	/// </summary>
	public float _axisScale = 0.25f;

	
	// Use this for initialization
	void Start ()
	{
		// Tab 0 (the thumb) starts selected; every tab gets the same value 6.
		for (int i = 0; i < tab_fingers.Length; ++i)
		{
			if (i == 0)
			{
				tab_fingers[i].InitWithoutString(gameObject, i, true, 6);	
			}
			else
			{
				tab_fingers[i].InitWithoutString(gameObject, i, false, 6);
			}
		}


	}

	public void SetTargetFingerInfo(int _HandPresetIndex, int _handSide, int _uniqueModel_ID)
	{
		gameObject.SetActive(true);
		// Once curSelectedModel is set, Update stops returning early and starts applying the
		// sliders.
		curSelectedModel =  poserMainManager.instance.GetModelController(_uniqueModel_ID);
		currentUniqueID = _uniqueModel_ID;
		poserFingerPresetController pose = poserMainManager.instance.GetHandPosePreset(curSelectedModel.modelID, _handSide);
		currentHandSide = _handSide;

		// Shares the model's own list rather than copying it.
		targetFingerJoints = curSelectedModel.myFingerList;

		// Set Previous Finger Data
		prevFingerData = new PoserEditedFingerData(curSelectedModel.modelID, curSelectedModel.uniqueID, _handSide,  _HandPresetIndex);
		// Copies the 15 joints of one hand: side 0 reads indices 0 to 14, side 1 reads 15 to 29,
		// so side 1 needs at least 30 entries.
		for (int i = 0; i < 15; ++i)
		{
			prevFingerData.EditedFingerRot.Add(curSelectedModel.myFingerList[i +(_handSide*15)].transform.localEulerAngles);
		}
		// Must run after currentHandSide is set at 179, because GetFingerIndex adds the side
		// offset.
		OnClickTap(0);

		// The preset is padded to two digits, so preset 3 gives the suffix "_03".
		spriteOrgHandIcon.spriteName = string.Format("Img_PoserUI_Icon_HandPose_{0:00}", _HandPresetIndex);
		currentHandPreset = _HandPresetIndex;

		poserMainManager.instance.SetFingerEditMode(true);


		// Centred sliders give no rotation, so the pose does not change when the panel opens.
		sliderY.value = sliderZ.value = sliderX_1.value = sliderX_2.value = sliderX_3.value = 0.5f;

		axisGuide.SetActive(false);

		

	}

	public void OnClickTap(int _selectedID)
	{
		for (int i = 0; i < tab_fingers.Length; ++i)
		{
			if (i == _selectedID)
			{
				tab_fingers[i].SetSelect(true);
			}
			else
			{
				tab_fingers[i].SetSelect(false);
			}
		}

		SetChangeFinger(_selectedID);

	}
	public void SetChangeFinger(int _fingerID)
	{
        if (_fingerID == 0)
        {
            isThumb = true;
        }
        else
        {
            isThumb = false;
        }


		// Turns the tab id into a joint index, for example tab 1 on side 1 gives 0 + 15 = 15.
		currentFingerID = GetFingerIndex(_fingerID, currentHandSide);


		// The finger name comes from string 271 + _fingerID, so tabs 0 to 4 use strings 271 to
		// 275.
		labelRot_Z.text = string.Format(poserMainManager.instance.GetXmlString(276), poserMainManager.instance.GetXmlString(271 + _fingerID));
		labelRot_Y.text = poserMainManager.instance.GetXmlString(314);
		labelRot_X1.text = string.Format(poserMainManager.instance.GetXmlString(277), poserMainManager.instance.GetXmlString(271 + _fingerID));
		labelRot_X2.text = string.Format(poserMainManager.instance.GetXmlString(278), poserMainManager.instance.GetXmlString(271 + _fingerID));
		labelRot_X3.text = string.Format(poserMainManager.instance.GetXmlString(279), poserMainManager.instance.GetXmlString(271 + _fingerID));

		


	}

	/// <summary>
	/// Each finger takes three consecutive joints from its base index (thumb 12, index 0, middle 3,
	/// ring 9, pinky 6) plus 15 per side; for example id 3 on side 1 gives 24. Unknown ids return 0
	/// whatever the side.
	/// </summary>
	public int GetFingerIndex(int _id, int _handSide)
	{
		switch (_id)
		{
			
			case 0: // Thumb
				return 12 + (_handSide * 15);
			case 1: // Index
				return 0 + (_handSide * 15);
			case 2: // Middle
				return 3 + (_handSide * 15);
			case 3: // Annu
				return 9 + (_handSide*15);
			case 4: // Pinky
				return 6 + (_handSide * 15);
			default:
				return 0;
		}
	}

    /// <summary>
    /// Reports true on the frame the left mouse button is released or the first touch ends; only
    /// touch index 0 is checked.
    /// </summary>
    public bool isTouchUP()
    {
        if (Input.GetMouseButtonUp(0))
        {
            return true;
        }
        else
        {
            if (Input.touchCount > 0)
            {
                if (Input.touches[0].phase == TouchPhase.Ended)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }

		return false;
    }


	// Update! :)
	void Update ()
	{
		if (curSelectedModel == null)
			return;
        
        // Recentres the sliders before they are read, so the release frame applies no rotation.
        if (isTouchUP())
        {
            sliderY.value = sliderZ.value = sliderX_1.value = sliderX_2.value = sliderX_3.value = 0.5f;

        }

        
		// Several sliders can act in one frame; the guide stays on the last joint processed, and
		// it is hidden only when no slider is off-centre.
		bool isSlide = false;

		if (sliderZ.value != 0.5f )
		{
			updateZ_Slider (sliderZ.value);
			isSlide = true;
		}

		if (sliderY.value != 0.5f)
		{
			updateY_Slider (sliderY.value);
			isSlide = true;
		}
		if (sliderX_1.value != 0.5f)
		{
			updateX1_Slider (sliderX_1.value);
			isSlide = true;
		}

		if (sliderX_2.value != 0.5f)
		{
			updateX2_Slider (sliderX_2.value);
			isSlide = true;
		}

		if (sliderX_3.value != 0.5f)
		{
			updateX3_Slider (sliderX_3.value);
			isSlide = true;
		}

		if (!isSlide)
		{
			if (axisGuide != null)
			{
				axisGuide.SetActive(false);
			}
		}






	}

	/// <summary>
	/// The slider's distance from centre is multiplied by 7 (0 to 3.5), raised to sliderAcce and
	/// multiplied by sliderPower to give degrees per second. For example, 0.3 gives 1.4, and with
	/// sliderAcce 2 and sliderPower 10 that is 19.6. Values below centre turn the joint positively
	/// and values above turn it negatively.
	/// </summary>
	public void updateY_Slider (float _value)
	{
		if (axisGuide != null)
		{
			axisGuide.SetActive (true);
			// Parenting the guide to the joint makes its zero local position and angles follow
			// that joint.
			axisGuide.transform.parent = curSelectedModel.myFingerList [currentFingerID].transform;
			axisGuide.transform.localPosition = Vector3.zero;
			axisGuide.transform.localScale = new Vector3(_axisScale,_axisScale,_axisScale);
			if (isThumb)
			{
				axisGuide.transform.localEulerAngles = new Vector3(0,0,0);	
			}
			else
			{
				axisGuide.transform.localEulerAngles = new Vector3(0,0,0);
			}
		}
        
		float _val = 0;

		if (_value < 0.5f)
		{
			_val = (0.5f - _value) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
		}
		else if (_value > 0.5f)
		{
			_val = (_value - 0.5f) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

			_val = -_val;
		}

        // Turns about the joint's local up axis for every finger, scaled by deltaTime so the speed
        // does not depend on frame rate.
        if (isThumb)
        {
		    curSelectedModel.myFingerList [currentFingerID].transform.Rotate(Vector3.up, _val * Time.deltaTime, Space.Self);
        }
        else
        {
		    curSelectedModel.myFingerList [currentFingerID].transform.Rotate(Vector3.up, _val * Time.deltaTime, Space.Self);
        }

	}

	/// <summary>
	/// Uses the same speed curve as updateY_Slider, but the thumb turns about local left and the
	/// other fingers about local back.
	/// </summary>
	public void updateZ_Slider (float _value)
	{
        
		if (axisGuide != null)
		{
			axisGuide.SetActive (true);
			axisGuide.transform.parent = curSelectedModel.myFingerList [currentFingerID].transform;
			axisGuide.transform.localPosition = Vector3.zero;
			axisGuide.transform.localScale = new Vector3(_axisScale,_axisScale,_axisScale);
			if (isThumb)
			{
				axisGuide.transform.localEulerAngles = new Vector3(0,0,90);
			}
			else
			{
				axisGuide.transform.localEulerAngles = new Vector3(90,0,0);	
			}
		}

		float _val = 0;

		if (_value < 0.5f)
		{
			_val = (0.5f - _value) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
		}
		else if (_value > 0.5f)
		{
			_val = (_value - 0.5f) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

			_val = -_val;
		}

        // The axes here are the reverse of the X sliders: left for the thumb and back for the
        // others.
        if (isThumb)
        {
		    curSelectedModel.myFingerList [currentFingerID].transform.Rotate(Vector3.left, _val * Time.deltaTime, Space.Self);
        }
        else
        {
		    curSelectedModel.myFingerList [currentFingerID].transform.Rotate(Vector3.back, _val * Time.deltaTime, Space.Self);
        }
		
        
	}

    
    
    /// <summary>
    /// Acts on the finger's first joint: back for the thumb and left for the other fingers.
    /// </summary>
    public void updateX1_Slider (float _value)
    {
        
        if (axisGuide != null)
		{
			axisGuide.SetActive (true);
			axisGuide.transform.parent = curSelectedModel.myFingerList [currentFingerID].transform;
			axisGuide.transform.localPosition = Vector3.zero;
			axisGuide.transform.localScale = new Vector3(_axisScale,_axisScale,_axisScale);
			if (isThumb)
			{
				axisGuide.transform.localEulerAngles = new Vector3(90,0,0);
			}
			else
			{
				axisGuide.transform.localEulerAngles = new Vector3(0,0,90);
			}
		}

		float _val = 0;

		if (_value < 0.5f)
		{
			_val = (0.5f - _value) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
		}
		else if (_value > 0.5f)
		{
			_val = (_value - 0.5f) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

			_val = -_val;
		}

        if (isThumb)
        {
		    curSelectedModel.myFingerList [currentFingerID].transform.Rotate(Vector3.back, _val * Time.deltaTime, Space.Self);
        }
        else
        {
		    curSelectedModel.myFingerList [currentFingerID].transform.Rotate(Vector3.left, _val * Time.deltaTime, Space.Self);
        }
		
    }

	/// <summary>
	/// Acts on the middle joint (base + 1), with the same axes as updateX1_Slider.
	/// </summary>
	public void updateX2_Slider (float _value)
	{
		
        if (axisGuide != null)
		{
			axisGuide.SetActive (true);
			axisGuide.transform.parent = curSelectedModel.myFingerList [currentFingerID + 1].transform;
			axisGuide.transform.localPosition = Vector3.zero;
			axisGuide.transform.localScale = new Vector3(_axisScale,_axisScale,_axisScale);
			if (isThumb)
			{
				axisGuide.transform.localEulerAngles = new Vector3(90,0,0);
			}
			else
			{
				axisGuide.transform.localEulerAngles = new Vector3(0,0,90);
			}
		}

		float _val = 0;

		if (_value < 0.5f)
		{
			_val = (0.5f - _value) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
		}
		else if (_value > 0.5f)
		{
			_val = (_value - 0.5f) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

			_val = -_val;
		}

        if (isThumb)
        {
		    curSelectedModel.myFingerList [currentFingerID + 1].transform.Rotate(Vector3.back, _val * Time.deltaTime, Space.Self);
        }
        else
        {
		    curSelectedModel.myFingerList [currentFingerID + 1].transform.Rotate(Vector3.left, _val * Time.deltaTime, Space.Self);
        }
		
	}

	/// <summary>
	/// Acts on the third joint (base + 2); for the thumb at 12 this is 14, still inside the hand's
	/// 15 entries.
	/// </summary>
	public void updateX3_Slider (float _value)
	{
        
		if (axisGuide != null)
		{
			axisGuide.SetActive (true);
			axisGuide.transform.parent = curSelectedModel.myFingerList [currentFingerID + 2].transform;
			axisGuide.transform.localPosition = Vector3.zero;
			axisGuide.transform.localScale = new Vector3(_axisScale,_axisScale,_axisScale);
			if (isThumb)
			{
				axisGuide.transform.localEulerAngles = new Vector3(90,0,0);
			}
			else
			{
				axisGuide.transform.localEulerAngles = new Vector3(0,0,90);
			}
		}

		float _val = 0;

		if (_value < 0.5f)
		{
			_val = (0.5f - _value) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;
		}
		else if (_value > 0.5f)
		{
			_val = (_value - 0.5f) * 7;

			_val = Mathf.Pow(_val, poserMainManager.instance.myOptionData.sliderAcce) * poserMainManager.instance.myOptionData.sliderPower;

			_val = -_val;
		}


        if (isThumb)
        {
		    curSelectedModel.myFingerList [currentFingerID + 2].transform.Rotate(Vector3.back, _val * Time.deltaTime, Space.Self);
        }
        else
        {
		    curSelectedModel.myFingerList [currentFingerID + 2].transform.Rotate(Vector3.left, _val * Time.deltaTime, Space.Self);
        }
		
	}


	/// <summary>
	/// Reapplies the preset that was active when the panel opened, then passes false to SetEditHand
	/// for that side.
	/// </summary>
	public void ResetFinger()
	{
		
		if (currentHandSide == 0)
		{
			curSelectedModel.SetHandPresetLeft(currentHandPreset);
			curSelectedModel.SetEditHand(0, false);
		}
		else
		{
			curSelectedModel.SetHandPresetRight(currentHandPreset);
			curSelectedModel.SetEditHand(1, false);
		}
	}


	

	/// <summary>
	/// Passes true to SetEditHand for the edited side, then leaves hand edit mode and hides the
	/// panel.
	/// </summary>
	public void ClosePopup()
	{
		curSelectedModel.SetEditHand(currentHandSide, true);
		poserMainManager.instance.CloseHandEditMode();
		gameObject.SetActive (false);

		axisGuide.SetActive(false);
        // Detaches the guide from the finger joint so it no longer follows that model.
        axisGuide.transform.parent = null;
	}

	public void ClickUndo()
	{

	}

	public void ClickRedo()
	{
		
	}

}
