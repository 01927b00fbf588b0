using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The model selector popup: a tab per category (figures, and the animals and vehicles the packs
/// add) and a button per item of the chosen category. Mode 0 (main menu) adds the picked item,
/// mode 2 (model menu) turns the selected figure into the picked one.
/// </summary>
public class poserLoadModelPopupController : MonoBehaviour
{
    // The categories; a category lists its items only while GetItemCount gives it some.
    public const int CATEGORY_FIGURE = 0;
    public const int CATEGORY_HORSE = 1;
    public const int CATEGORY_DRAGON = 2;
    public const int CATEGORY_VEHICLE = 3;
    public const int CATEGORY_COUNT = 4;

    // 0 from the main menu, 2 to change the selected model.
    public int openMode;
    public int curCategory;

    public UIGrid gridCategory;
    public UIGrid gridItems;
    // The templates of a tab and of an item button (PoserTapElementController).
    public GameObject prefabCategory;
    public GameObject prefabItem;

    // The bicycle pack's vehicles, bikeID 1..vehicleCount.
    public int vehicleCount = 2;

    public List<PoserTapElementController> myCategoryList = new List<PoserTapElementController>();
    public List<PoserTapElementController> myItemList = new List<PoserTapElementController>();

    void Update()
    {
        // The pack download popup over this one takes Escape itself.
        if (Input.GetKeyUp(KeyCode.Escape) && !poserMainManager.instance.popupManager.gameObject.activeSelf)
        {
            closePopup();
        }
    }

    public void openPopup(int _mode, int _category)
    {
        openMode = _mode;
        // Changing a figure offers figures only.
        curCategory = _mode == 2 ? CATEGORY_FIGURE : _category;
        gameObject.SetActive(true);
        InitCategory();
        RefreshThisCategory();
    }

    // Makes the tabs of the categories that have items.
    void InitCategory()
    {
        ClearList(myCategoryList);
        for (int i = 0; i < CATEGORY_COUNT; i++)
        {
            if (GetItemCount(i) == 0 || (openMode == 2 && i != CATEGORY_FIGURE))
            {
                continue;
            }
            PoserTapElementController tab = AddElement(gridCategory, prefabCategory, i);
            tab.Init(gameObject, string.Empty, i, i == curCategory, PoserTapElementController.TYPE_MODEL_CATEGORY);
            myCategoryList.Add(tab);
        }
        gridCategory.Reposition();
    }

    public void OnClickCategory(int _category)
    {
        curCategory = _category;
        for (int i = 0; i < myCategoryList.Count; i++)
        {
            myCategoryList[i].SetSelect(myCategoryList[i].myIndex == _category);
        }
        RefreshThisCategory();
    }

    /// <summary>
    /// Lists the items of the current category again (also after free time was granted).
    /// </summary>
    public void RefreshThisCategory()
    {
        ClearList(myItemList);
        int count = GetItemCount(curCategory);
        for (int i = 0; i < count; i++)
        {
            PoserTapElementController item = AddElement(gridItems, prefabItem, i);
            item.Init(gameObject, GetItemName(curCategory, i), i, false, PoserTapElementController.TYPE_MODEL_ITEM);
            myItemList.Add(item);
        }
        gridItems.Reposition();
    }

    public int GetItemCount(int _category)
    {
        switch (_category)
        {
            case CATEGORY_FIGURE:
                return poserMainManager.instance.prefabModelsName.Length;
            case CATEGORY_HORSE:
            case CATEGORY_DRAGON:
                return 1;
            case CATEGORY_VEHICLE:
                return vehicleCount;
            default:
                return 0;
        }
    }

    public string GetItemName(int _category, int _index)
    {
        switch (_category)
        {
            case CATEGORY_FIGURE:
                return poserMainManager.instance.GetXmlString(poserMainManager.instance.GetModelNameIndex(_index));
            case CATEGORY_HORSE:
                return poserMainManager.instance.GetXmlString(poserMainManager.instance.GetHorseNameIndex(1));
            case CATEGORY_DRAGON:
                return poserMainManager.instance.GetXmlString(poserMainManager.instance.GetDragonNameIndex(1));
            case CATEGORY_VEHICLE:
                // The names of bikeID 1-4 are strings 351-354, and of 5-7 strings 399-401.
                return poserMainManager.instance.GetXmlString(_index < 4 ? 351 + _index : 395 + _index);
            default:
                return string.Empty;
        }
    }

    public void OnClickItem(int _index)
    {
        poserMainManager mm = poserMainManager.instance;
        switch (curCategory)
        {
            case CATEGORY_FIGURE:
                // A pack figure waits for its pack.
                DLCAssetIndex pack;
                if (!mm.isDLCModelReady(_index, out pack))
                {
                    mm.SetReserveAction(pack, ReserveAfterDownloadState.eNone);
                    mm.popupManager.InitDLCDownloadPopup(pack);
                    return;
                }
                if (openMode == 2)
                {
                    closePopup();
                    mm.ChangeNewModel(_index);
                    return;
                }
                if (mm.isLimitLoadModel())
                {
                    mm.toastMessageController.SetText(string.Empty, mm.GetXmlString(116), 2.0f);
                    return;
                }
                // The start-pose popup comes back here when it is closed.
                gameObject.SetActive(false);
                mm.OpenSelectStartingPosePopup(_index);
                break;
            case CATEGORY_HORSE:
                LoadFromPack(DLCAssetIndex.eHorsePack, 1);
                break;
            case CATEGORY_DRAGON:
                LoadFromPack(DLCAssetIndex.eDragonPack, 1);
                break;
            case CATEGORY_VEHICLE:
                LoadFromPack(DLCAssetIndex.eVehiclePack1, _index + 1);
                break;
        }
    }

    // Adds the horse, dragon or vehicle; a missing pack is downloaded first, then the manager adds it.
    void LoadFromPack(DLCAssetIndex _pack, int _id)
    {
        poserMainManager mm = poserMainManager.instance;
        closePopup();
        if (!mm.CheckDLCState(_pack, true))
        {
            mm.SetReserveAction(_pack, ReserveAfterDownloadState.eLoadObject, _id);
            mm.popupManager.InitDLCDownloadPopup(_pack);
            return;
        }
        if (_pack == DLCAssetIndex.eHorsePack)
        {
            mm.LoadNewHorse(_id, true);
        }
        else if (_pack == DLCAssetIndex.eDragonPack)
        {
            mm.LoadNewDragon(_id);
        }
        else
        {
            mm.LoadNewVehicle(_id);
        }
    }

    public void closePopup()
    {
        // The manager hides the popup background once no popup is open.
        gameObject.SetActive(false);
    }

    PoserTapElementController AddElement(UIGrid _grid, GameObject _prefab, int _index)
    {
        GameObject go = NGUITools.AddChild(_grid.gameObject, _prefab);
        go.name = _prefab.name + _index;
        go.SetActive(true);
        return go.GetComponent<PoserTapElementController>();
    }

    void ClearList(List<PoserTapElementController> _list)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i] != null)
            {
                // They are gone from the grid at once, so Reposition lays out only the new ones.
                _list[i].transform.parent = null;
                Destroy(_list[i].gameObject);
            }
        }
        _list.Clear();
    }
}
