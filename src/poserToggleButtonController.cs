/*
 * Drives a button's "on" sprite in one of two modes: a plain on/off toggle, or a three-step toggle
 * that also writes the current step, 0 to 2, into a label.
 */
using UnityEngine;

public class poserToggleButtonController : MonoBehaviour
{
	public UISprite spriteToggleOn;

	public GameObject myParent;

	public bool is3StepToggle;

	public int curStep;

	public UILabel labelStep;

	public bool isOn = true;

	public void SetToggle_StepForced(int _step)
	{
		is3StepToggle = true;
		if (labelStep != null)
		{
			labelStep.enabled = true;
		}
		curStep = _step;
		// A step outside 0–2 is still stored in curStep, but the sprite and label are left as they
		// were.
		switch (_step)
		{
			case 0:
				spriteToggleOn.enabled = false;
				if (labelStep != null)
				{
					labelStep.text = "0";
				}
				break;
			case 1:
				spriteToggleOn.enabled = true;
				if (labelStep != null)
				{
					labelStep.text = "1";
				}
				break;
			case 2:
				spriteToggleOn.enabled = true;
				if (labelStep != null)
				{
					labelStep.text = "2";
				}
				break;
		}
	}

	public void SetToggle_Step()
	{
		is3StepToggle = true;
		// Steps count down and wrap around, so repeated clicks go 2, 1, 0, 2.
		curStep--;
		if (curStep < 0)
		{
			curStep = 2;
		}
		SetToggle_StepForced(curStep);
	}

	public void SetToggle_Force(bool _isOn)
	{
		// This hides the step label, but is3StepToggle stays true once any step method has run.
		if (labelStep != null)
		{
			labelStep.enabled = false;
		}
		isOn = _isOn;
		if (!isOn)
		{
			spriteToggleOn.enabled = false;
		}
		else
		{
			spriteToggleOn.enabled = true;
		}
	}

	public void SetToggle()
	{
		if (labelStep != null)
		{
			labelStep.enabled = false;
		}
		isOn = !isOn;
		if (!isOn)
		{
			spriteToggleOn.enabled = false;
		}
		else
		{
			spriteToggleOn.enabled = true;
		}
	}

	public void OnClickThis()
	{
	}
}
