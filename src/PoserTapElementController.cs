/*
 * A tab's click reaches its popup in three steps: Init or InitWithoutString stores the popup
 * object, this tab's index and its kind; the popup later sets the highlight through SetSelect; and
 * OnClickThis chooses the handler from the kind and passes the index to it. The label text is
 * optional: RefreshThis sets it only when a label is wired. Each tab keeps its own selection flag,
 * so the popup itself must clear the other tabs' highlight when one is picked.
 */
using UnityEngine;

/// <summary>
/// A tab button of a popup. A click calls the popup's tab handler with this tab's index; the kind
/// given to Init says which popup and handler it is.
/// </summary>
public class PoserTapElementController : MonoBehaviour
{
    // The kinds of tab, as the popups pass them to Init.
    public const int TYPE_MODEL_PRESET = 0;
    /// <summary>
    /// Each value below has a matching case in OnClickThis; a kind with no case makes a click do
    /// nothing.
    /// </summary>
    public const int TYPE_COLOR_PICK = 5;
    public const int TYPE_FINGER = 6;
    public const int TYPE_WING_GROUP = 8;
    public const int TYPE_WING_JOINT = 9;
    public const int TYPE_DRAGON_TOE = 10;
    public const int TYPE_MODEL_CATEGORY = 11;
    public const int TYPE_MODEL_ITEM = 12;

    public int myIndex;
    public int myType;
    public bool isSelected;

    public UILabel label;
    public GameObject selectedSprite;

    private GameObject myParent;

    /// <summary>
    /// Sets the label after the state, so a tab without a label still gets its index, kind and
    /// highlight.
    /// </summary>
    public void Init(GameObject _parent, string _text, int _index, bool _isSelected, int _type)
    {
        InitWithoutString(_parent, _index, _isSelected, _type);
        RefreshThis(_text);
    }

    /// <summary>
    /// Leaves the label's current text as it is, for tabs whose text comes from elsewhere.
    /// </summary>
    public void InitWithoutString(GameObject _parent, int _index, bool _isSelected, int _type)
    {
        myParent = _parent;
        myIndex = _index;
        myType = _type;
        SetSelect(_isSelected);
    }

    public void RefreshThis(string _text)
    {
        if (label != null)
        {
            label.text = _text;
        }
    }

    /// <summary>
    /// Changes only this tab; no other tab of the popup is deselected here.
    /// </summary>
    public void SetSelect(bool _isSelected)
    {
        isSelected = _isSelected;
        if (selectedSprite != null)
        {
            selectedSprite.SetActive(_isSelected);
        }
    }

    /// <summary>
    /// Until Init runs, myParent is null and a click is ignored.
    /// </summary>
    public void OnClickThis()
    {
        if (myParent == null)
        {
            return;
        }
        // The parent must carry the component that matches myType; otherwise GetComponent gives
        // null and the call throws.
        switch (myType)
        {
            case TYPE_MODEL_PRESET:
                myParent.GetComponent<poserModelPresetLoadPopupManager>().onClickTap(myIndex);
                break;
            case TYPE_COLOR_PICK:
                myParent.GetComponent<PoserColorPickPopup>().OnClickTap(myIndex);
                break;
            case TYPE_FINGER:
                myParent.GetComponent<PoserFingerEditManager>().OnClickTap(myIndex);
                break;
            case TYPE_WING_GROUP:
                myParent.GetComponent<PoserWingEditManager>().OnClickTapGroup(myIndex);
                break;
            case TYPE_WING_JOINT:
                myParent.GetComponent<PoserWingEditManager>().OnClickTapJoint(myIndex);
                break;
            case TYPE_DRAGON_TOE:
                myParent.GetComponent<DragonFootEditManager>().OnClickToeGroup(myIndex);
                break;
            case TYPE_MODEL_CATEGORY:
                myParent.GetComponent<poserLoadModelPopupController>().OnClickCategory(myIndex);
                break;
            case TYPE_MODEL_ITEM:
                myParent.GetComponent<poserLoadModelPopupController>().OnClickItem(myIndex);
                break;
        }
    }
}
