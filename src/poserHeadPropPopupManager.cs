/*
 * Lets the user pick hair, glasses or a hair accessory for one model. OpenPopup keeps the model,
 * hides the menu under the popup and builds the tab shown last. OnClickTap rebuilds one slot
 * button per item plus slot 0 and marks what the model wears, read through GetEquipped. SelectItem
 * applies a pick through poserMainManager, and onClickClose restores the menu and tells the
 * manager that the popup closed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popup for what the selected model wears on the head: tab 0 hair, 1 glasses, 2 hair
/// accessory. Slot 0 of each tab takes the item off. A pick changes the model at once; closing
/// records one undo entry for each item that changed.
/// </summary>
public class poserHeadPropPopupManager : MonoBehaviour
{
    /// <summary>
    /// Any tab other than these two, tab 0 included, is treated as hair by GetEquipped and
    /// SelectItem.
    /// </summary>
    public const int TAB_GLASSES = 1;
    public const int TAB_HAIRACCE = 2;

    public UIGrid GridController;
    public UIScrollView scrollMain;
    public UILabel labelTitle;

    // By tab: the tab's name, its icon name and how many items it has besides "none".
    public string[] tabNames = new string[0];
    public string[] tabIconNames = new string[0];
    public int[] tabItemCount = new int[0];

    public poserModelController curModel;
    public int curSelectedTap = 0;
    public int curSelectedIndex = -1;

    public List<PoserUIHandElementConroller> myPropList = new List<PoserUIHandElementConroller>();

    /// <summary>
    /// Set after the slots are rebuilt, so LateUpdate lays out the grid again and resets the scroll
    /// view later in the same frame.
    /// </summary>
    private bool reserveRefresh = false;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            onClickClose();
        }
    }

    void LateUpdate()
    {
        if (reserveRefresh)
        {
            GridController.Reposition();
            scrollMain.ResetPosition();
            reserveRefresh = false;
        }
    }

    public void OpenPopup(poserModelController _model)
    {
        curModel = _model;
        poserMainManager.instance.ShowUnderMainMenu(false);
        gameObject.SetActive(true);
        // curSelectedTap is not reset between openings, so the popup reopens on the tab last used.
        OnClickTap(curSelectedTap);
    }

    // The item the model wears now on that tab.
    int GetEquipped(int _tapIndex)
    {
        if (_tapIndex == TAB_GLASSES)
            return curModel.EquipAcceType;
        if (_tapIndex == TAB_HAIRACCE)
            return curModel.EquipHairAcceType;
        return curModel.EquipHairType;
    }

    public void OnClickTap(int _tapIndex)
    {
        // tabNames and tabIconNames are indexed with the same tab index, so each needs at least as
        // many entries as tabItemCount.
        if (_tapIndex < 0 || _tapIndex >= tabItemCount.Length)
        {
            return;
        }
        curSelectedTap = _tapIndex;
        labelTitle.text = tabNames[_tapIndex];

        for (int i = 0; i < myPropList.Count; ++i)
        {
            myPropList[i].gameObject.SetActive(false);
            Destroy(myPropList[i].gameObject);
        }
        myPropList.Clear();

        GameObject template = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;
        // The loop runs to the count inclusive. With tabItemCount 5 it makes slots 0 to 5, six
        // buttons, with slot 0 meaning none.
        for (int i = 0; i <= tabItemCount[_tapIndex]; ++i)
        {
            GameObject go = NGUITools.AddChild(GridController.gameObject, template);
            PoserUIHandElementConroller slot = go.GetComponent<PoserUIHandElementConroller>();
            slot.InitPropElement(gameObject, _tapIndex, i, false, tabIconNames[_tapIndex], false, poserMainManager.myAtlasType.eHairIconPack);
            myPropList.Add(slot);
        }
        GridController.Reposition();
        reserveRefresh = true;

        // Marks the slot without applying it, so opening the popup or switching tabs leaves the
        // model unchanged.
        SelectItemOnly(GetEquipped(_tapIndex));
    }

    public void SelectItemOnly(int _index)
    {
        curSelectedIndex = _index;
        for (int i = 0; i < myPropList.Count; ++i)
        {
            myPropList[i].SetSelect(myPropList[i].myIndex == _index);
        }
    }

    public void SelectItem(int _index)
    {
        // Uses the same inclusive range: with a count of 5, indices 0 to 5 pass and 6 is ignored.
        if (_index < 0 || _index > tabItemCount[curSelectedTap])
        {
            return;
        }
        SelectItemOnly(_index);
        if (curSelectedTap == TAB_GLASSES)
        {
            poserMainManager.instance.SetGlassesProp(_index);
        }
        else if (curSelectedTap == TAB_HAIRACCE)
        {
            poserMainManager.instance.SetHairAcceProp(_index);
        }
        else
        {
            poserMainManager.instance.SetHairProp(_index);
        }
    }

    public void onClickClose()
    {
        poserMainManager.instance.ShowUnderMainMenu(true);
        gameObject.SetActive(false);
        poserMainManager.instance.OnCloseHeadPropPopup();
    }
}
