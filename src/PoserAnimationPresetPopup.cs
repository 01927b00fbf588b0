/*
 * A popup that shows animation preset categories from poserMainManager.instance.animPresetCategory
 * as tabs and lists the animations of the chosen category as slots. OpenPopup calls Init, which
 * destroys any old tabs and slots and builds tabs for the category range that belongs to the model
 * type; Init then calls SelectTap, which rebuilds the slots for one category. Picking a slot goes
 * through SelectItem, which applies the animation through the manager or, for a locked slot,
 * starts the free-use or video-ad path. For users who have not purchased, FixedUpdate keeps a
 * countdown of the remaining free time on the watch-ads label. SelectTap sets a flag that makes
 * LateUpdate reposition the slot grid once more.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoserAnimationPresetPopup : MonoBehaviour {

    ////////

    public UILabel titleLabel;
    public UILabel closeLabel;

    public UILabel purchaseLabel;

    public UILabel descLabel;
    public UILabel acceptLabel;
    public UILabel watchAdsLabel;
    public UIGrid gridController;           // list
    public UIScrollView mainScroll;

    public UIGrid gridTab;
    public UIScrollView tabScroll;

    bool changeThisPopup = false;

    /// <summary>
    /// Read live from the manager on each access; while it is above zero, IsLock reports every slot
    /// as unlocked.
    /// </summary>
    float remainTime
    {
        get
        {
            return poserMainManager.instance.FreeModeRemainTime_MainPresetAndProps();
        }
    }

    /// <summary>
    /// Set by SelectTap and cleared by LateUpdate after one extra reposition of the slot grid.
    /// </summary>
    bool reserveRefresh = false;

    // Use this for initialization
    void Start()
    {       
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnClickClose();
        }
    }

    void FixedUpdate()
    {
        // Purchasing users never see the countdown, so the label is only updated for others.
        if (!poserMainManager.instance.IsPurchaseUser())
        {
            float t = remainTime;

            if (t > 0)
            {
                // The float is truncated before dividing, so t = 125.7 gives min 2 and sec 5,
                // shown as "02:05".
                int min = (int)t / 60;
                int sec = (int)t % 60;

                watchAdsLabel.text = string.Format("{0:00}:{1:00}", min, sec);
            }
            else
            {
                // Once the free time has run out, the label shows a text fetched from the manager
                // by index instead of a time.
                watchAdsLabel.text = poserMainManager.instance.GetXmlString(146);
            }
        }
    }

    void LateUpdate()
    {
        // A second reposition after the slots were rebuilt in SelectTap.
        if (reserveRefresh)
        {
            gridController.Reposition();
            mainScroll.ResetPosition();

            reserveRefresh = false;
        }
    }

    int modelType = 0;
    /// <summary>
    /// The parameter is handed to Init, which stores it in the modelType field used by the other
    /// methods.
    /// </summary>
    public void OpenPopup(int modelType)
    {
        poserMainManager.instance.ShowUnderMainMenu(false);

        gameObject.SetActive(true);
        changeThisPopup = false;

        // The tab passed here does not matter, because Init replaces it with the first category of
        // the model's range.
        Init(0, modelType);
        curSelectedIndex = -1;

        RefreshText();
    }

    /// <summary>
    /// Does not deactivate the popup itself; control passes to the manager with the current model
    /// type.
    /// </summary>
    public void OnClickClose()
    {
        poserMainManager.instance.StartAnimationControl(modelType);
    }

    public void OnClickAccept()
    {
        // -1 means no slot is selected, so nothing is applied.
        if(curSelectedIndex < 0)
        {
            return;
        }

        poserMainManager.instance.SetAnim(curSelectedTap, curSelectedIndex);
    }

    public void OnClickWatchAds()
    {
        // 광고는 폐기, 무료 사용 기능으로 대체...
        if (remainTime > 0)
        {
            // While free time remains, the current tab is rebuilt so its slots are created again
            // with IsLock returning false, and no video is started.
            RefreshThisCategory();

            return;
        }

        poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_MainPresetAndProps);
    }
    
    public void RefreshText()
    {
        // Mirrors the start index chosen in Init: model types 0 and 1 start at category 0, type 2
        // at 3 and type 3 at 4; for type 2, tab 0 shows the name of category 3.
        int categoryOffset = 0;
        if(modelType == 1)
        {
        }
        else if(modelType == 2)
        {
            categoryOffset = 3;
        }
        else if(modelType == 3)
        {
            categoryOffset = 4;
        }

        int tapCount = myTapList.Count;
        for (int i = 0; i < tapCount; i++)
        {
            myTapList[i].RefreshThis(poserMainManager.instance.animPresetCategory[i + categoryOffset].GetComponent<PoserAnimationGroupController>().categoryStringIndex);
        }
    }

    public void RefreshList()
    {
        Init(curSelectedTap, modelType);
    }

    public void RefreshThisCategory()
    {
        SelectTap(curSelectedTap);
    }

    List<PoserUIHandElementConroller> myAnimationList = new List<PoserUIHandElementConroller>();

    List<PoserPosePackUI> myTapList = new List<PoserPosePackUI>();

    /// <summary>
    /// Rebuilds the whole popup for a model type; SelectTap and SelectItem are called from here, so
    /// it must run before slots can be picked.
    /// </summary>
    public void Init(int _selectedTap, int _modelType)
    {
        int tapCount = myTapList.Count;
        for (int i = 0; i < tapCount; i++)
        {
           // Tabs are removed immediately, so they are gone before the new tabs are added and
           // gridTab is repositioned.
           DestroyImmediate(myTapList[i].gameObject);
        }
        myTapList.Clear();

        int animCount = myAnimationList.Count;
        for (int i = 0; i < animCount; i++)
        {
            DestroyObject(myAnimationList[i].gameObject);
        }
        myAnimationList.Clear();

        modelType = _modelType;

        // set child.
        int size = poserMainManager.instance.animPresetCategory.Length;
        int startIndex = 0;        
        switch (modelType)
        {
            case 0:
            case 1:
                size = 3;
                startIndex = 0;
                break;
            case 2:
                size = 4;
                startIndex = 3;
                break;
            case 3:
                size = 5;
                startIndex = 4;
                break;
            default:
                break;
        }

        // The argument is overwritten here, so the first tab of the range is always the one
        // selected.
        _selectedTap = startIndex;

        GameObject presetObj = Resources.Load("PrefabUI_PosePack") as GameObject;
        for (int i = startIndex; i < size; ++i)
        {
            GameObject child = NGUITools.AddChild(gridTab.gameObject, presetObj);

            int stringIndex = poserMainManager.instance.animPresetCategory[i].GetComponent<PoserAnimationGroupController>().categoryStringIndex;
            child.GetComponent<PoserPosePackUI>().Setting(gameObject, i, 2, stringIndex);
            myTapList.Add(child.GetComponent<PoserPosePackUI>());
        }

        this.gridTab.Reposition();
        this.tabScroll.ResetPosition();

        SelectTap(_selectedTap);

        mainScroll.ResetPosition();

        // Purchasing users and model types 2 and 3 see none of these labels; everyone else sees
        // only the watch-ads label.
        if (poserMainManager.instance.IsPurchaseUser() || modelType == 2 || modelType == 3)
        {
            purchaseLabel.gameObject.SetActive(false);
            descLabel.gameObject.SetActive(false);
            watchAdsLabel.gameObject.SetActive(false);
            acceptLabel.gameObject.SetActive(false);
        }
        else
        {
            purchaseLabel.gameObject.SetActive(false);            
            descLabel.gameObject.SetActive(false);
            watchAdsLabel.gameObject.SetActive(true);
            acceptLabel.gameObject.SetActive(false);
        }

        curSelectedIndex = -1;
        SelectItem(-1);
    }

    /// <summary>
    /// Returns false for purchasing users, while free time remains, for tab 0 and for any tab other
    /// than 1; only tab 1 locks slots, from index 8 on, so index 7 is open and index 8 is locked.
    /// </summary>
    bool IsLock(int _tab, int _index)
    {
        if (poserMainManager.instance.IsPurchaseUser())
        {
            return false;
        }

        if(remainTime > 0)
        {
            return false;
        }

        // first
        if(_tab == 0)
        {
            return false;
        }
        if(_tab == 1)
        {
            // vip
            if(_index >= 8)
            {
                return true;
            }
        }
        else
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Returns false on both paths, so no slot is marked pro-only.
    /// </summary>
    bool IsProOnly(int _tab, int _index)
    {
        if (poserMainManager.instance.IsPurchaseUser())
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Destroys the current slots and creates one slot per pose in the chosen category, each with
    /// its lock state, the category icon and the pose's animation name.
    /// </summary>
    public void SelectTap(int _tapIndex)
    {
        curSelectedTap = _tapIndex;

        GameObject slotPrefab = Resources.Load("PrefabUI_AnimationSlot") as GameObject;

        int animCount = myAnimationList.Count;
        for (int i = 0; i < animCount; i++)
        {
            DestroyObject(myAnimationList[i].gameObject);
        }
        myAnimationList.Clear();

        int childCount = poserMainManager.instance.animPresetCategory[_tapIndex].GetComponent<PoserAnimationGroupController>().myChildrenPose.Count;        
        string iconName = poserMainManager.instance.animPresetCategory[_tapIndex].GetComponent<PoserAnimationGroupController>().iconName;

        for (int i = 0; i < childCount; ++i)
        {
            GameObject child = NGUITools.AddChild(gridController.gameObject, slotPrefab);

            bool isLock = IsLock(_tapIndex, i);
            bool isProOnly = IsProOnly(_tapIndex, i);

            child.GetComponent<PoserUIHandElementConroller>().InitAnim(gameObject, _tapIndex, i,
               isLock, iconName, 
                poserMainManager.instance.animPresetCategory[_tapIndex].GetComponent<PoserAnimationGroupController>().myChildrenPose[i].animName, isProOnly);
            myAnimationList.Add(child.GetComponent<PoserUIHandElementConroller>());
        }

        int tapCount = myTapList.Count;
        for (int i = 0; i < tapCount; i++)
        {
            // Tabs are matched by the category index given to them in Init, not by their position
            // in the list.
            if(myTapList[i]._index == _tapIndex)
            {
                myTapList[i].SetSelected(true);
            }
            else
            {
                myTapList[i].SetSelected(false);
            }
        }

        this.gridController.Reposition();
        mainScroll.ResetPosition();

        // Switching tabs always clears the slot selection, which also hides the accept label.
        curSelectedIndex = -1;
        SelectItem(-1);

        reserveRefresh = true;
    }
    
    int curSelectedTap = -1;
    int curSelectedIndex = -1;
    /// <summary>
    /// -1 clears the selection and hides the accept label; any other value highlights the slot
    /// whose myIndex matches and then acts on it.
    /// </summary>
    public void SelectItem(int _index)
    {
        curSelectedIndex = _index;

        int itemCount = myAnimationList.Count;
        for(int i=0; i<itemCount; i++)
        {
            if(myAnimationList[i].myIndex == _index)
            {
                myAnimationList[i].SetSelect(true);
            }
            else
            {
                myAnimationList[i].SetSelect(false);
            }
        }

        if (_index > -1)
        {
            if (!poserMainManager.instance.IsPurchaseUser())
            {
                // The value is used as a list position, which works because SelectTap creates slot
                // i with index i.
                if (myAnimationList[_index].isProOnly)
                {
                }
                else
                {
                    // A locked slot goes to the watch-ads path instead of being applied; a
                    // pro-only slot does nothing.
                    if (myAnimationList[_index].isLock)
                    {
                        OnClickWatchAds();
                    }
                    else
                    {
                        // Just Active!!
                        poserMainManager.instance.SetAnim(curSelectedTap, curSelectedIndex);
                    }
                }
            }
            else
            {
                // Purchasing users get the animation applied directly, with no lock check.
                poserMainManager.instance.SetAnim(curSelectedTap, curSelectedIndex);
            }
        }
        else
        {
            acceptLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same as SelectTap; kept as the tab click entry point.
    /// </summary>
    public void onClickTap(int _tapIndex)
    {
        SelectTap(_tapIndex);
    }
}
