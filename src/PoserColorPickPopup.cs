/*
 * Shows a color-choice popup for the currently selected model, prop, horse, dragon or vehicle, and
 * applies the chosen material index through poserMainManager. OpenPopup sets the popup type,
 * records the current material indices and sets up the tab row where there is one. It then calls
 * OnClickTap, which rebuilds the grid of color buttons for that type and tab. Each button sends
 * clicks back to ColorPick, which highlights the button and routes the index to the change method
 * for the active type and tab. The popup type and selected tab are kept between these calls, so
 * OpenPopup must run before any tab or button click.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoserColorPickPopup : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Parent of the generated color buttons; it is re-laid out after each rebuild.
    /// </summary>
    public UIGrid pickerGrid;

    public PoserUIClipController clipController;

    /// <summary>
    /// Button colors for skin-type tabs 5 and 6; OnClickTap indexes it from 0 to 14, so it needs at
    /// least 15 entries.
    /// </summary>
    public Color[] eyeColors;

    /// <summary>
    /// Button colors for skin-type tab 8, read at indices 0 and 1.
    /// </summary>
    public Color[] shoeColors;

    /// <summary>
    /// Button colors for skin-type tab 9, read up to index 7 or index 3 depending on the model's
    /// costume material version.
    /// </summary>
    public Color[] costumeColors;

    /// <summary>
    /// Tab controllers, matched to a tab index through their myIndex rather than their position in
    /// the list.
    /// </summary>
    public List<PoserTapElementController> tapList = new List<PoserTapElementController>();

    /// <summary>
    /// Buttons currently in the grid; OnClickTap destroys them all and fills the list again on each
    /// rebuild.
    /// </summary>
    private List<PoserColorPick> colorPicks = new List<PoserColorPick>();

    /// <summary>
    /// -1 means no tab is active. It lets OnClickTap skip a rebuild when the same tab is clicked
    /// again.
    /// </summary>
    private int selectedTapIndex = -1;

    private int selectedID_Skin = -1;

    private int selectedID_Hair = -1;

    private int selectedID_LeftHand = -1;

    private int selectedID_RightHand = -1;

    private int selectedID_LeftEye = -1;

    private int selectedID_RightEye = -1;

    private int selectedID_Prop = -1;

    /// <summary>
    /// Holds a ColorPopupType value as an int; OnClickTap reads it to choose the button count and
    /// color source.
    /// </summary>
    private int popupType = -1;

    private int selectedID_Animal = -1;

    private int selectedID_Vehicle = -1;

    private void Start()
    {
    }

    private void Update()
    {
        // The check runs only while the popup object is active, because Unity stops calling Update
        // once ClosePopup deactivates it.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ClosePopup();
        }
    }

    public void OpenPopup(int _type, int _prevSelectedColor, int _selectedTapIndex)
    {
        if (_type == (int)ColorPopupType.Color_Skin)
        {
            int[] tapNameIds = new int[] { 235, 236, 237, 238, 145, 259, 260, 269, 301, 329 };
            // The tabs are set up only when the popup opens on tab 0. They get ten captions from
            // GetXmlString, and the tenth tab (index 9) stays visible only for costume models.
            if (_selectedTapIndex == 0)
            {
                int tapCount = tapNameIds.Length;
                for (int i = 0; i < tapCount; i++)
                {
                    tapList[i].gameObject.SetActive(true);
                    tapList[i].Init(gameObject, poserMainManager.instance.GetXmlString(tapNameIds[i]), i, false, PoserTapElementController.TYPE_COLOR_PICK);
                }
                if (poserMainManager.instance.curSelectedModel.isCostumeModel)
                {
                    tapList[tapCount - 1].gameObject.SetActive(true);
                }
                else
                {
                    tapList[tapCount - 1].gameObject.SetActive(false);
                }
            }
            // The current skin, hair and hand-prop material indices are read from the selected
            // model when the popup opens.
            selectedID_Skin = poserMainManager.instance.curSelectedModel.materialIndex;
            selectedID_Hair = poserMainManager.instance.curSelectedModel.materialIndex_Hair;
            selectedID_LeftHand = poserMainManager.instance.curSelectedModel.myLeftHandController.GetPropMaterialIndex();
            selectedID_RightHand = poserMainManager.instance.curSelectedModel.myRightHandController.GetPropMaterialIndex();
        }
        else if (_type == (int)ColorPopupType.Color_GlobalProp)
        {
            selectedID_Prop = poserMainManager.instance.curSelectedProp.materialIndex;
        }
        else if (_type == (int)ColorPopupType.Color_Horse)
        {
            selectedID_Animal = poserMainManager.instance.curSelectedHorse.GetMaterialIndex();
        }
        else if (_type == (int)ColorPopupType.Color_Dragon)
        {
            selectedID_Animal = poserMainManager.instance.curSelectedDragon.GetMaterialIndex();
        }
        else if (_type == (int)ColorPopupType.Color_Vehicle)
        {
            selectedID_Vehicle = poserMainManager.instance.curSelectedVehicle.GetMaterialIndex();
        }
        else if (_type == (int)ColorPopupType.Color_CompleteModelBody)
        {
            // Same two captions as figure tabs 2 and 3, but here they sit at tab indices 0 and 1,
            // which ColorPick maps to left and right hand. Any further figure tabs are hidden.
            int[] tapNameIds = new int[] { 237, 238 };
            // Unlike the skin branch, this one hides every tab past the two it uses.
            if (_selectedTapIndex == 0)
            {
                int tapCount = tapNameIds.Length;
                for (int i = 0; i < tapCount; i++)
                {
                    tapList[i].gameObject.SetActive(true);
                    tapList[i].Init(gameObject, poserMainManager.instance.GetXmlString(tapNameIds[i]), i, false, PoserTapElementController.TYPE_COLOR_PICK);
                }
                for (int i = tapCount; i < tapList.Count; i++)
                {
                    tapList[i].gameObject.SetActive(false);
                }
            }
            selectedID_LeftHand = poserMainManager.instance.curSelectedModel.myLeftHandController.GetPropMaterialIndex();
            selectedID_RightHand = poserMainManager.instance.curSelectedModel.myRightHandController.GetPropMaterialIndex();
        }
        // popupType must be set before OnClickTap, which reads it. Resetting selectedTapIndex to
        // -1 stops OnClickTap from returning early when the popup reopens on the tab it last
        // showed, so the buttons are always rebuilt for the new type.
        popupType = _type;
        selectedTapIndex = -1;
        OnClickTap(_selectedTapIndex);
        pickerGrid.Reposition();
    }

    public void ClosePopup()
    {
        // Only hides the popup; the buttons and stored indices stay until the next OpenPopup.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the selection marker only on the button whose id matches. Ids run from 0 to count
    /// minus 1, so an id outside that range leaves every marker hidden.
    /// </summary>
    private void MarkSelected(int _id)
    {
        for (int i = 0; i < colorPicks.Count; i++)
        {
            if (colorPicks[i].id == _id)
            {
                colorPicks[i].seletedObj.SetActive(true);
            }
            else
            {
                colorPicks[i].seletedObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Called through each button's onClickDelegate; type is the popupType passed to the button's
    /// Init.
    /// </summary>
    public void ColorPick(int type, int _id)
    {
        if (type == (int)ColorPopupType.Color_Skin)
        {
            MarkSelected(_id);
            // The active tab picks the target. For example, tab 5 calls ChangeEyeMaterial(0, id)
            // and tab 6 calls ChangeEyeMaterial(1, id). Tab 9, and any other index not listed,
            // falls to the costume material.
            if (selectedTapIndex == 0)
            {
                selectedID_Skin = _id;
                poserMainManager.instance.OnClickModelMenu_ChangeColor(_id);
            }
            else if (selectedTapIndex == 1)
            {
                selectedID_Hair = _id;
                poserMainManager.instance.ChangeHairMaterial(_id);
            }
            else if (selectedTapIndex == 2)
            {
                selectedID_LeftHand = _id;
                poserMainManager.instance.ChangeHandPropMaterial(0, _id);
            }
            else if (selectedTapIndex == 3)
            {
                selectedID_RightHand = _id;
                poserMainManager.instance.ChangeHandPropMaterial(1, _id);
            }
            else if (selectedTapIndex == 4)
            {
                poserMainManager.instance.ChangeGlassesMaterial(_id);
            }
            else if (selectedTapIndex == 5)
            {
                poserMainManager.instance.ChangeEyeMaterial(0, _id);
            }
            else if (selectedTapIndex == 6)
            {
                poserMainManager.instance.ChangeEyeMaterial(1, _id);
            }
            else if (selectedTapIndex == 7)
            {
                poserMainManager.instance.ChangeHairAcceMaterial(_id);
            }
            else if (selectedTapIndex == 8)
            {
                poserMainManager.instance.ChangeShoeMaterial(_id);
            }
            else
            {
                poserMainManager.instance.ChangeCostumeMaterial(_id);
            }
        }
        else if (type == (int)ColorPopupType.Color_GlobalProp)
        {
            MarkSelected(_id);
            poserMainManager.instance.ChangeGlobalPropMaterial(_id);
        }
        else if (type == (int)ColorPopupType.Color_Horse)
        {
            MarkSelected(_id);
            poserMainManager.instance.ChangeHorseMaterial(_id);
        }
        else if (type == (int)ColorPopupType.Color_Dragon)
        {
            MarkSelected(_id);
            poserMainManager.instance.ChangeDragonMaterial(_id);
        }
        else if (type == (int)ColorPopupType.Color_Vehicle)
        {
            MarkSelected(_id);
            poserMainManager.instance.ChangeVehicleMaterial(_id);
        }
        else if (type == (int)ColorPopupType.Color_CompleteModelBody)
        {
            MarkSelected(_id);
            // In this popup the two tabs map to hand slot 0 (tab 0) and hand slot 1 (tab 1), so
            // the index is passed to ChangeHandPropMaterial with the matching slot.
            if (selectedTapIndex == 0)
            {
                selectedID_LeftHand = _id;
                poserMainManager.instance.ChangeHandPropMaterial(0, _id);
            }
            else if (selectedTapIndex == 1)
            {
                selectedID_RightHand = _id;
                poserMainManager.instance.ChangeHandPropMaterial(1, _id);
            }
        }
    }

    public void AcceptCurrentColor()
    {
    }

    public void OnClickTap(int _index)
    {
        // The highlight is refreshed on every click, even when the early return below skips the
        // rebuild.
        for (int i = 0; i < tapList.Count; i++)
        {
            if (tapList[i].myIndex == _index)
            {
                tapList[i].SetSelect(true);
            }
            else
            {
                tapList[i].SetSelect(false);
            }
        }
        if (selectedTapIndex == _index)
        {
            return;
        }
        selectedTapIndex = _index;

        // 16 is the default count, used for props, for skin tabs 1 to 4 and for complete-model
        // bodies. For example, skin tab 9 on a model with costumeMaterialVersion 3 gets 4 buttons
        // and otherwise 8; a horse always gets 3.
        int colorCount = 16;
        if (popupType == (int)ColorPopupType.Color_Skin)
        {
            if (_index == 0)
            {
                colorCount = 12;
            }
            else if (_index == 5 || _index == 6 || _index == 7)
            {
                colorCount = 15;
            }
            else if (_index == 8)
            {
                colorCount = 2;
            }
            else if (_index == 9)
            {
                if (poserMainManager.instance.curSelectedModel.costumeMaterialVersion == 3)
                {
                    colorCount = 4;
                }
                else
                {
                    colorCount = 8;
                }
            }
        }
        else if (popupType == (int)ColorPopupType.Color_Horse)
        {
            colorCount = 3;
        }
        else if (popupType == (int)ColorPopupType.Color_Dragon)
        {
            colorCount = 4;
        }
        else if (popupType == (int)ColorPopupType.Color_Vehicle)
        {
            colorCount = 8;
        }
        else if (popupType == (int)ColorPopupType.Color_CompleteModelBody)
        {
            colorCount = 16;
        }

        for (int i = 0; i < colorPicks.Count; i++)
        {
            // Object.Destroy takes effect only at the end of the frame. Detaching each button
            // first keeps the Reposition call below from laying out buttons that are about to be
            // removed.
            colorPicks[i].transform.parent = null;
            Object.Destroy(colorPicks[i].gameObject);
        }
        colorPicks.Clear();

        // The prefab is loaded by resource name on every rebuild. It must carry a PoserColorPick
        // component, which GetComponent reads below.
        GameObject buttonPrefab = Resources.Load("PrefabUI_ColorPickButton") as GameObject;
        for (int i = 0; i < colorCount; i++)
        {
            // NGUITools.AddChild creates the button as a child of the grid, so Reposition places
            // it.
            GameObject button = NGUITools.AddChild(pickerGrid.gameObject, buttonPrefab);
            PoserColorPick pick = button.GetComponent<PoserColorPick>();
            // The loop index is both the button's id and the material index sent back through
            // ColorPick.
            pick.Init(popupType, i);
            if (popupType == (int)ColorPopupType.Color_Horse)
            {
                pick.ChangeColor(poserMainManager.instance.tableHorseColor[i]);
            }
            else if (popupType == (int)ColorPopupType.Color_Dragon)
            {
                pick.ChangeColor(poserMainManager.instance.tableDragonColor[i]);
            }
            else if (popupType == (int)ColorPopupType.Color_Vehicle)
            {
                pick.ChangeColor(poserMainManager.instance.tableVehicleColor[i]);
            }
            else if (popupType == (int)ColorPopupType.Color_CompleteModelBody)
            {
                pick.ChangeColor(poserMainManager.instance.GetPropMaterial(i).color);
            }
            else if (popupType == (int)ColorPopupType.Color_Skin && _index == 0)
            {
                // Skin tab 0 takes its colors from model materials, while tab 7 falls to the final
                // else and uses prop material colors.
                pick.ChangeColor(poserMainManager.instance.GetModelMaterial(i).color);
            }
            else if (popupType == (int)ColorPopupType.Color_Skin && (_index == 5 || _index == 6))
            {
                pick.ChangeColor(eyeColors[i]);
            }
            else if (popupType == (int)ColorPopupType.Color_Skin && _index == 8)
            {
                pick.ChangeColor(shoeColors[i]);
            }
            else if (popupType == (int)ColorPopupType.Color_Skin && _index == 9)
            {
                pick.ChangeColor(costumeColors[i]);
            }
            else
            {
                pick.ChangeColor(poserMainManager.instance.GetPropMaterial(i).color);
            }
            // Each new button reports clicks to ColorPick; the button is destroyed on the next
            // rebuild.
            pick.onClickDelegate += ColorPick;
            colorPicks.Add(pick);
        }
        pickerGrid.Reposition();
    }
}
