/*
 * Drives one option slider that maps a value between minValue and maxValue onto the 0 to 1 range
 * of an NGUI UISlider. Init and SetCurrentData place the handle from a value. OnValueChange turns
 * the handle position back into a value, updates the label and sends the value with myID either to
 * the parent popup or, when parentType is not 0, to poserMainManager.
 */
using UnityEngine;

public class PoserOptionSliderController : MonoBehaviour
{
    public UILabel labelName;
    public UILabel labelValue;
    public UISlider slider;
    public GameObject myParent;
    public int myID;

    public float minValue = 3;
    public float maxValue = 10;
    public float curValue = 4;

    public int parentType;//0 = main. 1 = savepopup

    public int sliderType;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init(GameObject _parent, int _id, string _name, float _min, float _max, float _cur, int _parentType = 0)
    {
        parentType = _parentType;
        myParent = _parent;
        myID = _id;

        labelName.text = _name;
        // sliderType 2 shows a zero-padded whole number, so 5 becomes "005". Other types show one
        // decimal place.
        if (sliderType == 2)
        {
            labelValue.text = string.Format("{0:000}", _cur);
        }
        else
        {
            labelValue.text = string.Format("{0:F1}", _cur);
        }

        // The value is normalised against the range, so _max must differ from _min. Example: min
        // 3, max 10 and cur 4 give 1/7, about 0.143.
        float valRange = _max - _min;
        float valCur = _cur - _min;
        float curPos = valCur / valRange;

        minValue = _min;
        maxValue = _max;
        curValue = _cur;

        this.slider.value = curPos;
    }

    /// <summary>
    /// Moves the handle but leaves the value label unchanged.
    /// </summary>
    public void SetCurrentData(float _current)
    {
        float valRange = maxValue - minValue;
        float valCur = _current - minValue;
        float curPos = valCur / valRange;

        curValue = _current;
        slider.value = curPos;
    }

    public void OnValueChange()
    {
        if (sliderType == 2)
        {
            // Mathf.Round rounds halves to even. With a range of 3 to 10 and the slider at 0.5,
            // the value is 6.5, which is shown as 6. Other slider types show "6.50".
            curValue = Mathf.Round(Mathf.Lerp(minValue, maxValue, this.slider.value));
            labelValue.text = string.Format("{0}", curValue);
        }
        else
        {
            curValue = Mathf.Lerp(minValue, maxValue, this.slider.value);
            labelValue.text = string.Format("{0:F2}", curValue);
        }

        // Without a parent, only the label changes and no value is sent.
        if (myParent == null)
        {
            return;
        }

        if (parentType == 0)
        {
            myParent.GetComponent<poserMainPopupController>().SetChangeOption_Slider(myID, curValue);
        }
        else
        {
            poserMainManager.instance.SetChangeSlider(myID, curValue);
        }

    }
}
