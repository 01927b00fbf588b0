/*
 * Shows one context sub-menu at a time for a selected scene object, chosen by a type code, and
 * hides the undo buttons while a menu is open. onOpenSubMenu first closes every menu, which shows
 * the undo group again, and then hides the undo group after opening the new menu.
 * onClickCloseSubMenu closes all five menus and shows the undo group. isOpenPopup reports whether
 * any of the five menus is active.
 */
using UnityEngine;

public class PoserObjectSelecterSubPopupManager : MonoBehaviour
{
    public GameObject menuForModel;
    public GameObject menuForProp;
    public GameObject menuForAnimal;
    public GameObject menuForVehicle;
    public GameObject menuForCompleteModel;

    int curSelectedType;
    int curSelectedUniqueID = -1;

    void Start()
    {
        
    }

    /// <summary>
    /// Type 0 opens the complete-model menu when isUniqueModel returns true for _uniqueID, and the
    /// model menu otherwise. Type 1 opens the prop menu, types 2 and 3 share the animal menu, and
    /// type 4 opens the vehicle menu. Any other type leaves all menus closed but still hides the
    /// undo group.
    /// </summary>
    public void onOpenSubMenu(int _type, int _uniqueID = -1)
    {
        onClickCloseSubMenu();

        if (_type == 0)
        {
            if(poserMainManager.instance.isUniqueModel(_uniqueID, true))
            {
                menuForCompleteModel.SetActive(true);
            }
            else
            {
                menuForModel.SetActive(true);
            }
        }
        else if (_type == 1)
        {
            menuForProp.SetActive(true);
        }
        else if (_type == 2)
        {
            menuForAnimal.SetActive(true);
        }
        else if (_type == 3)
        {
            menuForAnimal.SetActive(true);
        }
        else if (_type == 4)
        {
            menuForVehicle.SetActive(true);
        }

        poserMainManager.instance.VisibleUndoGroup(false);
    }

    public bool isOpenPopup()
    {
        if (menuForCompleteModel.activeSelf == true)
        {
            return true;
        }

        if (menuForModel.activeSelf == true)
        {
            return true;
        }

        if (menuForProp.activeSelf == true)
        {
            return true;
        }

        if (menuForAnimal.activeSelf == true)
        {
            return true;
        }
        if (menuForVehicle.activeSelf == true)
        {
            return true;
        }

        return false;
    }

    public void onClickCloseSubMenu()
    {
        if (menuForCompleteModel.activeSelf == true)
        {
            menuForCompleteModel.SetActive(false);
        }

        if (menuForModel.activeSelf == true)
        {
            menuForModel.SetActive(false);
        }

        if (menuForProp.activeSelf == true)
        {
            menuForProp.SetActive(false);
        }

        if (menuForAnimal.activeSelf == true)
        {
            menuForAnimal.SetActive(false);
        }
        if (menuForVehicle.activeSelf == true)
        {
            menuForVehicle.SetActive(false);
        }

        poserMainManager.instance.VisibleUndoGroup(true);
    }

}
