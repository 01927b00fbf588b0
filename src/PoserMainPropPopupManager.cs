using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popup listing the props that can be placed in the scene, one tab a prop category. A pick
/// puts the prop on the ground, selects it and closes the popup. For non-paying users the props
/// numbered above freePropCount are locked until an ad grants free time.
/// </summary>
public class PoserMainPropPopupManager : MonoBehaviour
{
    public UIGrid GridController;
    public UIScrollView scrollMain;
    public UILabel labelTitle;
    public UILabel labelPurchase;
    public UILabel labelWatchAds;

    // One entry a tab: the category LoadNewProp takes (0 figure, 1 normal, 2 education, 3 hand,
    // 4 fantasy pack, 5 modern), the tab's name, its icon name and how many props it has.
    public int[] categoryIndex = new int[0];
    public string[] categoryNames = new string[0];
    public string[] categoryIconNames = new string[0];
    public int[] categoryPropCount = new int[0];
    public int freePropCount = 2;

    public int curSelectedTap = 0;
    public int curSelectedIndex = -1;

    public List<PoserUIHandElementConroller> myPropList = new List<PoserUIHandElementConroller>();

    private bool reserveRefresh = false;

    private float remainTime
    {
        get
        {
            return poserMainManager.instance.FreeModeRemainTime_MainPresetAndProps();
        }
    }

    void Update()
    {
        // The pack download popup over this one takes Escape itself.
        if (Input.GetKeyUp(KeyCode.Escape) && !poserMainManager.instance.popupManager.gameObject.activeSelf)
        {
            onClickClose();
        }
    }

    void FixedUpdate()
    {
        if (!poserMainManager.instance.IsPurchaseUser())
        {
            if (remainTime > 0)
            {
                int nMin = (int)remainTime / 60;
                int nSecond = ((int)remainTime) % 60;
                labelWatchAds.text = string.Format("{0:00}:{1:00}", nMin, nSecond);
            }
            else
            {
                labelWatchAds.text = poserMainManager.instance.GetXmlString(146);
            }
        }
    }

    // The grid is laid out again once the slots destroyed this frame are gone.
    void LateUpdate()
    {
        if (reserveRefresh)
        {
            GridController.Reposition();
            scrollMain.ResetPosition();
            reserveRefresh = false;
        }
    }

    bool IsLock(int _propIndex)
    {
        if (poserMainManager.instance.IsPurchaseUser() || remainTime > 0)
        {
            return false;
        }
        return _propIndex > freePropCount;
    }

    public void OpenPopup()
    {
        poserMainManager.instance.ShowUnderMainMenu(false);
        gameObject.SetActive(true);
        curSelectedIndex = -1;

        bool isPurchase = poserMainManager.instance.IsPurchaseUser();
        labelPurchase.gameObject.SetActive(!isPurchase);
        labelWatchAds.gameObject.SetActive(!isPurchase);

        OnClickTap(curSelectedTap);
    }

    public void OnClickTap(int _tapIndex)
    {
        if (_tapIndex < 0 || _tapIndex >= categoryIndex.Length)
        {
            return;
        }
        curSelectedTap = _tapIndex;
        labelTitle.text = categoryNames[_tapIndex];

        for (int i = 0; i < myPropList.Count; ++i)
        {
            myPropList[i].gameObject.SetActive(false);
            Destroy(myPropList[i].gameObject);
        }
        myPropList.Clear();

        // Props are numbered from 1, as LoadNewProp takes them.
        GameObject template = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;
        for (int i = 1; i <= categoryPropCount[_tapIndex]; ++i)
        {
            GameObject go = NGUITools.AddChild(GridController.gameObject, template);
            PoserUIHandElementConroller slot = go.GetComponent<PoserUIHandElementConroller>();
            slot.InitMainProps(gameObject, _tapIndex, i, IsLock(i), categoryIconNames[_tapIndex], false);
            myPropList.Add(slot);
        }
        GridController.Reposition();
        reserveRefresh = true;
    }

    /// <summary>
    /// Redraws the lock marks, e.g. after free time was granted or ran out.
    /// </summary>
    public void RefreshThisCategory()
    {
        for (int i = 0; i < myPropList.Count; ++i)
        {
            myPropList[i].Refresh(IsLock(myPropList[i].myIndex), false);
        }
    }

    public void OnClickVideoAds()
    {
        if (remainTime <= 0)
            poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_MainPresetAndProps);
        else
            RefreshThisCategory();
    }

    public void SelectItem(int _index)
    {
        // The marks may be stale when the free time ran out while the popup was open.
        RefreshThisCategory();
        curSelectedIndex = _index;
        for (int i = 0; i < myPropList.Count; ++i)
        {
            myPropList[i].SetSelect(myPropList[i].myIndex == _index);
            if (myPropList[i].myIndex == _index && myPropList[i].isLock)
            {
                OnClickVideoAds();
                return;
            }
        }

        // The fantasy props come in their pack, so a missing pack is offered for download first.
        int category = categoryIndex[curSelectedTap];
        if (category == 4 && !poserMainManager.instance.CheckDLCState(DLCAssetIndex.eFantasyPack, false))
        {
            poserMainManager.instance.SetReserveAction(DLCAssetIndex.eFantasyPack, ReserveAfterDownloadState.eNone);
            poserMainManager.instance.popupManager.InitDLCDownloadPopup(DLCAssetIndex.eFantasyPack);
            return;
        }

        GameObject prop = poserMainManager.instance.LoadNewProp(category, _index);
        // It is null when the prop limit is reached (the manager shows why) or the pack is missing.
        if (prop == null)
        {
            return;
        }
        poserMainManager.instance.SetSelectProp(prop.GetComponent<poserPropController>().uniqueID, false);
        onClickClose();
    }

    public void onClickClose()
    {
        poserMainManager.instance.ShowUnderMainMenu(true);
        gameObject.SetActive(false);
    }
}
