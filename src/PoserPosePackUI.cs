/*
 * A category tab button inside a pose or animation preset popup. Setting stores the owning popup,
 * the index and the type, and picks the icon. A click is forwarded by index to that popup's
 * component, so the parent must carry the component that matches the type.
 */
using UnityEngine;

public class PoserPosePackUI : MonoBehaviour
{
    public UIButton button;
    public UISprite buttonSprite;
    public GameObject selectedSprite;
    public PoserFixedString stringSet;
    private GameObject _parentObject;
    public int _index { get; set; }
    public int _type { get; set; }

    // Use this for initialization
    void Start ()
    {
    
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void RemoveSelf()
    {
        // Detaching first removes the tab from its parent's children right away, because
        // DestroyObject only removes the object after the current frame.
        transform.parent = null;
        DestroyObject(gameObject);
    }

    public void Setting(GameObject parent, int index, int type, int _title)
    {
        stringSet.SetText(_title);
        _parentObject = parent;
        _index = index;
        _type = type;

        // Type 1 icons follow a fixed map that is not in index order: index 1 uses Tab02 and index
        // 2 uses Tab01. An index outside 1 to 9 keeps the sprite already set.
        if (type == 1)
        {
            if (_index == 1)
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab02";
            else if (_index == 2)
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab01";
            else if (_index == 3)
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab03";
            else if (_index == 4)
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab04";
            else if (_index == 5)
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab06";
            else if (_index == 6)
                buttonSprite.spriteName = "Img_PoserUI_Icon_CharacterPoseTab05";
            else if (_index == 7)
                buttonSprite.spriteName = "Img_PoserUI_Icon_PosePack05_DLC_MedievalWeapons";
            else if (_index == 8)
                buttonSprite.spriteName = "Img_PoserUI_Icon_PosePack01_ModernWeapons01";
            else if (_index == 9)
                buttonSprite.spriteName = "Img_PoserUI_Icon_PosePack01_BicycleRiding01";
        }
        else if (type == 2)
        {
            if(_index == 0)
                buttonSprite.spriteName = "Img_PoserUI_Icon_AnimationPack01_FemaleBasic";
            else if(_index == 1)
                buttonSprite.spriteName = "Img_PoserUI_Icon_AnimationPack01_B_Boying01";
            else if (_index == 2)
                buttonSprite.spriteName = "Img_PoserUI_Icon_AnimationPack01_Boxing01";
            else if (_index == 3)
                buttonSprite.spriteName = "Img_PoserUI_Icon_AnimationPack01_Horse01";
            else if (_index == 4)
                buttonSprite.spriteName = "Img_PoserUI_Icon_AnimationPack01_Dragon01";
        }
        else if (type == 3)
        {
            // Types 3 and 4 ignore the index and show one fixed icon each.
            buttonSprite.spriteName = "Img_PoserUI_Icon_AnimationPack01_Horse01";
        }
        else if(type == 4)
        {
            buttonSprite.spriteName = "Img_PoserUI_Icon_AnimationPack01_Dragon01";
        }

        // Copies the chosen sprite into the button's normal state, so the button keeps showing it
        // when it is not pressed or hovered.
        button.normalSprite = buttonSprite.spriteName;
    }

    public void SetSelected(bool _isSelected)
    {
        selectedSprite.SetActive(_isSelected);
    }

    public void OnClickThis()
    {
        // Types 1 and 3 share the model preset popup; a type 4 tab has no click action.
        if (_type == 1 || _type == 3)
        {
            _parentObject.GetComponent<poserModelPresetLoadPopupManager>().OnClickCategory(_index);
        }
        else if (_type == 2)
        {
            _parentObject.GetComponent<PoserAnimationPresetPopup>().onClickTap(_index);
        }
    }

    /// <summary>
    /// Only the label text is re-applied; the icon, index and type stay as Setting left them.
    /// </summary>
    public void RefreshThis(int _title)
    {
        stringSet.SetText(_title);
    }
}
