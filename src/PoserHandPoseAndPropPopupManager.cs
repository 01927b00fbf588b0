using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The popup for the selected hand. Tab 0 lists the hand-pose presets, each further tab a hand-prop
/// category (slot 0 empties the hand). Poses follow the lock rules of the hand-pose list (4 free,
/// then locked until an ad grants free time, pro only from 10). A pose pick changes the hand at
/// once; closing records the undo entry. The finger editor opens from here and shows this popup
/// again when it closes.
/// </summary>
public class PoserHandPoseAndPropPopupManager : MonoBehaviour
{
    public UIGrid GridController;
    public UIScrollView scrollMain;
    public UILabel labelTitle;
    public UILabel labelPurchase;
    public UILabel labelWatchAds;

    // Tab 0's name, then one entry a prop tab: its name, the category SetEquipProp takes
    // (0 basic, 1 fantasy pack, 2 modern), its icon name and how many props it has.
    public string[] tabNames = new string[0];
    public int[] propCategory = new int[0];
    public string[] propIconNames = new string[0];
    public int[] propCount = new int[0];

    public poserModelController curModel;
    // 0 is left and 1 is right.
    public int curHandSide;
    public int curSelectedTap = 0;
    public int curSelectedIndex = -1;

    public List<PoserUIHandElementConroller> myPoseList = new List<PoserUIHandElementConroller>();

    private bool reserveRefresh = false;

    private float remainTime
    {
        get
        {
            return poserMainManager.instance.FreeModeRemainTime_ShoeProp();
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
                labelWatchAds.text = string.Format("{0:00}:{1:00}", (int)remainTime / 60, ((int)remainTime) % 60);
            }
            else
            {
                labelWatchAds.text = poserMainManager.instance.GetXmlString(146);
            }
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

    bool IsLock(int _index)
    {
        if (curSelectedTap != 0 || poserMainManager.instance.IsPurchaseUser())
        {
            return false;
        }
        if (_index >= 10)
        {
            return true;
        }
        return _index > 3 && remainTime <= 0;
    }

    bool IsProOnly(int _index)
    {
        return curSelectedTap == 0 && !poserMainManager.instance.IsPurchaseUser() && _index >= 10;
    }

    int GetCurHandPose()
    {
        return curHandSide == 0 ? curModel.curLeftHandPose : curModel.curRightHandPose;
    }

    public void OpenPopup(poserModelController _model, int _handSide)
    {
        curModel = _model;
        curHandSide = _handSide;
        setVisible();

        bool isPurchase = poserMainManager.instance.IsPurchaseUser();
        labelPurchase.gameObject.SetActive(!isPurchase);
        labelWatchAds.gameObject.SetActive(!isPurchase);

        OnClickTap(curSelectedTap);
    }

    /// <summary>
    /// Shows the popup again, e.g. after the finger editor closes.
    /// </summary>
    public void setVisible()
    {
        gameObject.SetActive(true);
    }

    public void OnClickTap(int _tapIndex)
    {
        if (_tapIndex < 0 || _tapIndex > propCategory.Length)
        {
            return;
        }
        curSelectedTap = _tapIndex;
        labelTitle.text = tabNames[_tapIndex];
        RefreshList();
    }

    /// <summary>
    /// Builds the slots of the current tab again.
    /// </summary>
    public void RefreshList()
    {
        // There is nothing to list before the popup was opened for a hand (e.g. after a purchase elsewhere).
        if (curModel == null)
        {
            return;
        }
        for (int i = 0; i < myPoseList.Count; ++i)
        {
            myPoseList[i].gameObject.SetActive(false);
            Destroy(myPoseList[i].gameObject);
        }
        myPoseList.Clear();

        GameObject template = Resources.Load("PrefabUI_HandPoseSlot") as GameObject;
        int nCount = curSelectedTap == 0 ? poserMainManager.instance.GetCountHandPreset() : propCount[curSelectedTap - 1] + 1;
        for (int i = 0; i < nCount; ++i)
        {
            GameObject go = NGUITools.AddChild(GridController.gameObject, template);
            PoserUIHandElementConroller slot = go.GetComponent<PoserUIHandElementConroller>();
            if (curSelectedTap == 0)
            {
                slot.Init(gameObject, i, IsLock(i), 4, IsProOnly(i));
            }
            else
            {
                slot.InitPropElement(gameObject, curSelectedTap, i, false, propIconNames[curSelectedTap - 1], false);
                slot.myType = 4;
            }
            myPoseList.Add(slot);
        }

        // The hand's pose, or its prop when it is of this tab's category (slot 0 when empty).
        int selected = GetCurHandPose();
        if (curSelectedTap != 0)
        {
            PoserModelHandController hand = curHandSide == 0 ? curModel.myLeftHandController : curModel.myRightHandController;
            selected = hand.curPropIndex <= 0 ? 0 : (hand.curCategory == propCategory[curSelectedTap - 1] ? hand.curPropIndex : -1);
        }
        GridController.Reposition();
        reserveRefresh = true;
        SelectItemOnly(selected);
    }

    public void SelectItemOnly(int _index)
    {
        curSelectedIndex = _index;
        for (int i = 0; i < myPoseList.Count; ++i)
        {
            myPoseList[i].SetSelect(myPoseList[i].myIndex == _index);
        }
    }

    public void SelectItem(int _index)
    {
        if (_index < 0 || _index >= myPoseList.Count)
        {
            return;
        }
        if (curSelectedTap == 0)
        {
            // The marks are made again first, as free time may have run out since they were drawn.
            bool isLock = IsLock(_index);
            bool isProOnly = IsProOnly(_index);
            myPoseList[_index].Refresh(isLock, isProOnly);
            if (isLock)
            {
                if (!isProOnly)
                    OnClickWatchAds();
                return;
            }
            SelectItemOnly(_index);
            poserMainManager.instance.SetHandPose(_index);
            return;
        }

        // The fantasy props come in their pack, so a missing pack is offered for download first.
        int category = propCategory[curSelectedTap - 1];
        if (category == 1 && _index > 0 && !poserMainManager.instance.CheckDLCState(DLCAssetIndex.eFantasyPack, false))
        {
            poserMainManager.instance.SetReserveAction(DLCAssetIndex.eFantasyPack, ReserveAfterDownloadState.eNone);
            poserMainManager.instance.popupManager.InitDLCDownloadPopup(DLCAssetIndex.eFantasyPack);
            return;
        }
        SelectItemOnly(_index);
        if (category == 0)
            poserMainManager.instance.SetHandProp(category, _index);
        else
            poserMainManager.instance.SetHandPropExtend(category, _index);
    }

    public void OnClickWatchAds()
    {
        if (remainTime <= 0)
            poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_ShoeProps);
        else if (curSelectedTap == 0)
            RefreshList();
    }

    /// <summary>
    /// Hides this popup while the finger editor works on the hand's current pose.
    /// </summary>
    public void onClickEditFinger()
    {
        gameObject.SetActive(false);
        poserMainManager.instance.FingerEditManager.SetTargetFingerInfo(GetCurHandPose(), curHandSide, curModel.uniqueID);
    }

    public void onClickClose()
    {
        poserMainManager.instance.CloseHandPresetPopup();
        gameObject.SetActive(false);
    }
}
