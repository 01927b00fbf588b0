/*
 * Runs the popup where the user picks a pose preset for one of three model types, held in
 * ModelType: 0 human, 1 horse and 2 dragon. OpenPopup clears the old pack buttons, sets ModelType
 * and calls the matching Init method. That method builds the pack buttons, InitTap builds the tabs
 * of the chosen pack, and SelectTap builds one slot per pose in the chosen tab. Most steps
 * dispatch on ModelType, so it must be set before any Init or Select call. Choosing a slot applies
 * its preset through poserMainManager at once and marks the popup changed, and closing the popup
 * confirms it with AcceptModelPreset. For human models, non-purchasing users face lock and
 * pro-only flags: while the free-time countdown is above zero, locked slots open, and once it runs
 * out a locked slot starts a rewarded video ad.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class poserModelPresetLoadPopupManager : MonoBehaviour
{
    /// <summary>
    /// Seconds of free access left, read from poserMainManager on every access. Above zero it makes
    /// IsLock return false for human slots, and it makes OnClickWatchAds redraw the slots instead
    /// of starting an ad.
    /// </summary>
    private float remainTime
    {
        get { return poserMainManager.instance.FreeModeRemainTime_MainPresetAndProps(); }
    }
    
    public UIGrid mainGrid;
    public UIScrollView mainScrollView;
    public UIGrid tapGrid;
    public UIScrollView tabScrollView;
    public UIGrid categoryGrid;
    public UIScrollView categoryScrollView;
    public UILabel labelPurchase;
    public UILabel labelDesc;

    public UILabel labelTitle;
    public UILabel labelClosePopup;
    public UILabel labelAccept;
    public UILabel labelWatchAds;

    /// <summary>
    /// Set when a slot applies a preset, so onClickClose knows to call AcceptModelPreset. OpenPopup
    /// clears it.
    /// </summary>
    public bool bChangeThisPopup = false;
    /// <summary>
    /// Set at the end of each tab build so that LateUpdate repositions the slot grid and resets its
    /// scroll one more time.
    /// </summary>
    public bool reserveRefresh = false;
    /// <summary>
    /// Set by the Init methods so the next SelectTap rebuilds its slots even when the tab index
    /// equals a curSelectedTap left from an earlier opening. SelectTap clears it.
    /// </summary>
    private bool isRefresh = false;
    public GameObject objToggleIncludeProps;

    /// <summary>
    /// Current pack, tab and slot, with -1 meaning none. The tab value is a global index into
    /// BodyPresetCategory or AnimalPresetCategory, not a position in myTapList.
    /// </summary>
    int curSelectCategory = -1;
    int curSelectedTap = -1;
    int curSelectedIndex = -1;
    private List<PoserUIHandElementConroller> myPoseList = new List<PoserUIHandElementConroller>();
    private List<PoserTapElementController> myTapList = new List<PoserTapElementController>();
    /// <summary>
    /// Pack buttons. The Init methods only append to this list, so OpenPopup must destroy and clear
    /// it first.
    /// </summary>
    public List<PoserPosePackUI> myCategoryList = new List<PoserPosePackUI>();

    /// <summary>
    /// 0 human, 1 horse, 2 dragon. Selects which Init, InitTap, SelectTap and SelectItem variant
    /// runs.
    /// </summary>
    public int ModelType;
    private bool purchaseDLC = false;
    /// <summary>
    /// Prop toggle state, copied from the toggle button by onClickAttachedProp and read by
    /// SelectItem_Human. The SelectTap methods declare a local of the same name instead of using
    /// this field.
    /// </summary>
    private bool isAttachedProps = true;


    // Use this for initialization
    void Start()
    {
        
    }


    void Update()
    {
        // Escape closes the popup the same way the close button does, including the
        // AcceptModelPreset step.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            onClickClose();
        }
    }

    /// <summary>
    /// While free time remains, IsLock already returns false for every slot, so redrawing the flags
    /// is enough. Once the time reaches zero, a rewarded ad is started instead.
    /// </summary>
    public void OnClickWatchAds()
    {
        if (remainTime > 0)
        {
            RefreshThisCategory();
        }
        else
        {
            poserMainManager.instance.StartVideoAds(AdRewardType.rewardMovieAds_MainPresetAndProps);
        }
    }

    void FixedUpdate()
    {
        // The countdown is shown only to non-purchasing users. Example: 125.7 seconds is cast to
        // 125, giving 2 minutes and 5 seconds and the text "02:05". At zero or below, the label
        // shows string 146 from the XML table instead.
        if (!poserMainManager.instance.IsPurchaseUser())
        {
            float remainSeconds = remainTime;
            if (remainSeconds > 0)
            {
                int mins = (int)remainSeconds / 60;
                int secs = (int)remainSeconds % 60;
                labelWatchAds.text = string.Format("{0:00}:{1:00}", mins, secs);
            }
            else
            {
                labelWatchAds.text = poserMainManager.instance.GetXmlString(146);
            }
        }
    }

    void LateUpdate()
    {
        // This is the second layout pass requested by a tab build, run after the frame's updates.
        if(reserveRefresh == true)
        {
            mainGrid.Reposition();
            mainScrollView.ResetPosition();
            reserveRefresh = false;
        }
    }

    /// <summary>
    /// Decides whether a slot needs free time or an ad. Only human models (ModelType 0) can be
    /// locked, and never for purchasing users, while free time remains, or in tabs 24 and above.
    /// Below tab 24, tab 0 leaves indexes 0 to 7 open, tab 1 leaves 0 to 3 open, and every other
    /// tab is fully locked. Example: tab 0, index 8 is locked, while tab 1, index 3 is not.
    /// </summary>
    private bool IsLock(int _tab, int _index)
    {
        if (ModelType == 0)//human
        {
            if (poserMainManager.instance.IsPurchaseUser()) //pro user
            {
                return false;
            }

            if (remainTime > 0)
            {
                return false;
            }

            if (_tab >= 24)
            {
                return false;
            }

            //human main body
            if (_tab == 0)
            {
                if (_index > 7)
                {
                    return true;
                }
            }
            //human attaclip
            else if (_tab == 1)
            {
                if (_index > 3)
                {
                    return true;
                }
            }
            //everythings else
            else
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
    /// Marks slots that only purchasing users may apply. Horse (ModelType 1) returns false at once,
    /// and other types fall through to the tab rules. Purchasing users and tabs 24 and above are
    /// never pro-only. Tab 18 is pro-only from index 7, tabs 19, 22 and 23 are wholly pro-only, and
    /// any other tab is pro-only from index 14. Example: in tab 5, index 13 is open and index 14 is
    /// pro-only.
    /// </summary>
    private bool IsProOnly(int _tab, int _index)
    {
        if (ModelType == 1)//horse is free. all free
        {
            return false;
        }

        if (poserMainManager.instance.IsPurchaseUser())
        {
            return false;
        }

        if (_tab >= 24)
        {
            return false;
        }

        if (_tab == 18)
        { 
           
            if (_index >= 7)
            {
                return true;
            }
        }
        else
        {
            if (_tab == 19 ||
                _tab == 22 ||
                _tab == 23)
            {
                return true;
            }

            if (_index >= 14)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Recomputes both flags on the existing slots without rebuilding them. It assumes slot i is
    /// pose i of _tab, which is the order the tab builds create them in.
    /// </summary>
    private void RefreshSlot(int _tab)
    {
        for (int i = 0; i < myPoseList.Count; ++i)
        {
            bool isLock = IsLock(_tab, i);
            bool isPro = IsProOnly(_tab, i);
            myPoseList[i].Refresh(isLock, isPro);
        }
    }

    /// <summary>
    /// Shows the slots of one tab, reading the group at _tapIndex in AnimalPresetCategory. Picking
    /// the tab already shown, with isRefresh false, only refreshes the flags and keeps the slots
    /// and the selection. Otherwise it destroys the old slots, creates one slot per pose of the
    /// group, highlights the tab button, lays out the grid, clears the selection and requests a
    /// second layout pass in LateUpdate.
    /// </summary>
    public void SelectTapDragon(int _tapIndex)
    {
        if (isRefresh == false && curSelectedTap == _tapIndex)
        {
            RefreshSlot(_tapIndex);
            return;
        }
        isRefresh = false;
        curSelectedTap = _tapIndex;
        for (int i = 0; i < myPoseList.Count; ++i)
        {
            UnityEngine.Object.DestroyObject(myPoseList[i].gameObject);
        }
        // The list is emptied right away so no later loop touches slots that are being destroyed.
        myPoseList.Clear();

        //add the model icon
        GameObject go = Resources.Load("PrefabUI_ModelPoseSlot") as GameObject;

        int cnt = poserMainManager.instance.AnimalPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().myChildrenPose.Count;
        string iconName = poserMainManager.instance.AnimalPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().iconName;

        bool isAttachedProps = poserMainManager.instance.AnimalPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().isAttachedProps;
        // The prop toggle is shown only for groups with attached props. A group without them hides
        // the toggle and shows the purchase label to non-purchasing users. For purchasing users,
        // the label keeps whatever state it had before.
        if (objToggleIncludeProps != null)
        {
            if (isAttachedProps)
            {
                objToggleIncludeProps.SetActive(true);
                labelPurchase.gameObject.SetActive(false);
            }
            else
            {
                objToggleIncludeProps.SetActive(false);
                if (poserMainManager.instance.IsPurchaseUser() == false)
                {
                    labelPurchase.gameObject.SetActive(true);
                }
            }
        }


        // Slot i holds pose i of the group. Its flags come from IsLock and IsProOnly, and this
        // popup's GameObject is handed to the slot.
        for (int i = 0; i < cnt; ++i)
        {
            GameObject obj = NGUITools.AddChild(mainGrid.gameObject, go);

            bool isLock = IsLock(_tapIndex, i);
            bool isPro = IsProOnly(_tapIndex, i);
            obj.GetComponent<PoserUIHandElementConroller>().InitModelPose(gameObject, _tapIndex, i, isLock, iconName, isPro);
            myPoseList.Add(obj.GetComponent<PoserUIHandElementConroller>());
        }

        // The button whose myIndex matches the global group index is highlighted, and all others
        // are cleared.
        for (int i = 0; i < myTapList.Count; ++i)
        {
            if (myTapList[i].myIndex == _tapIndex)
            {
                myTapList[i].SetSelect(true);
            }
            else
            {
                myTapList[i].SetSelect(false);
            }
        }
        mainGrid.Reposition();
        mainScrollView.ResetPosition();
        curSelectedIndex = -1;
        // With -1, no slot normally matches, so every slot is deselected and no preset is applied.
        // For humans, this call still runs the fantasy-pack check in SelectItem_Human.
        SelectItem(-1);
        reserveRefresh = true;
    }

    /// <summary>
    /// Same steps as SelectTapDragon, also reading AnimalPresetCategory, because horse and dragon
    /// groups share that array and differ only by their category field.
    /// </summary>
    public void SelectTapHorse(int _tapIndex)
    {
        if (isRefresh == false && curSelectedTap == _tapIndex)
        {
            RefreshSlot(_tapIndex);
            return;
        }
        isRefresh = false;
        curSelectedTap = _tapIndex;
        for (int i = 0; i < myPoseList.Count; ++i)
        {
            UnityEngine.Object.DestroyObject(myPoseList[i].gameObject);
        }
        myPoseList.Clear();

        //add the model icon
        GameObject go = Resources.Load("PrefabUI_ModelPoseSlot") as GameObject;

        int cnt = poserMainManager.instance.AnimalPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().myChildrenPose.Count;
        string iconName = poserMainManager.instance.AnimalPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().iconName;

        bool isAttachedProps = poserMainManager.instance.AnimalPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().isAttachedProps;
        if (objToggleIncludeProps != null)
        {
            if (isAttachedProps)
            {
                objToggleIncludeProps.SetActive(true);
                labelPurchase.gameObject.SetActive(false);
            }
            else
            {
                objToggleIncludeProps.SetActive(false);
                if (poserMainManager.instance.IsPurchaseUser() == false)
                {
                    labelPurchase.gameObject.SetActive(true);
                }
            }
        }

        for (int i = 0; i < cnt; ++i)
        {
            GameObject obj = NGUITools.AddChild(mainGrid.gameObject, go);

            bool isLock = IsLock(_tapIndex, i);
            bool isPro = IsProOnly(_tapIndex, i);
            obj.GetComponent<PoserUIHandElementConroller>().InitModelPose(gameObject, _tapIndex, i, isLock, iconName, isPro);
            myPoseList.Add(obj.GetComponent<PoserUIHandElementConroller>());
        }

        for (int i = 0; i < myTapList.Count; ++i)
        {
            if (myTapList[i].myIndex == _tapIndex)
            {
                myTapList[i].SetSelect(true);
            }
            else
            {
                myTapList[i].SetSelect(false);
            }
        }
        mainGrid.Reposition();
        mainScrollView.ResetPosition();
        curSelectedIndex = -1;
        SelectItem(-1);
        reserveRefresh = true;
    }

    /// <summary>
    /// Same steps as SelectTapDragon, but reads the human groups from BodyPresetCategory.
    /// </summary>
    public void SelectTapHuman(int _tapIndex)
    {
        if (isRefresh == false && curSelectedTap == _tapIndex)
        {
            RefreshSlot(_tapIndex);
            return;
        }
        isRefresh = false;
        curSelectedTap = _tapIndex;
        for (int i = 0; i < myPoseList.Count; ++i)
        {
            UnityEngine.Object.DestroyObject(myPoseList[i].gameObject);
        }
        myPoseList.Clear();

        //add the model icon
        GameObject go = Resources.Load("PrefabUI_ModelPoseSlot") as GameObject;

        int cnt = poserMainManager.instance.BodyPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().myChildrenPose.Count;
        string iconName = poserMainManager.instance.BodyPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().iconName;

        bool isAttachedProps = poserMainManager.instance.BodyPresetCategory[_tapIndex].GetComponent<poserBodyPresetGorupController>().isAttachedProps;
        if (objToggleIncludeProps != null)
        {
            if (isAttachedProps)
            {
                objToggleIncludeProps.SetActive(true);
                labelPurchase.gameObject.SetActive(false);
            }
            else
            {
                objToggleIncludeProps.SetActive(false);
                if (poserMainManager.instance.IsPurchaseUser() == false)
                {
                    labelPurchase.gameObject.SetActive(true);
                }
            }
        }

        for (int i = 0; i < cnt; ++i)
        {
            GameObject obj = NGUITools.AddChild(mainGrid.gameObject, go);

            bool isLock = IsLock(_tapIndex, i);
            bool isPro = IsProOnly(_tapIndex, i);
            obj.GetComponent<PoserUIHandElementConroller>().InitModelPose(gameObject, _tapIndex, i, isLock, iconName, isPro);
            myPoseList.Add(obj.GetComponent<PoserUIHandElementConroller>());
        }

        for (int i = 0; i < myTapList.Count; ++i)
        {
            if (myTapList[i].myIndex == _tapIndex)
            {
                myTapList[i].SetSelect(true);
            }
            else
            {
                myTapList[i].SetSelect(false);
            }
        }
        mainGrid.Reposition();
        mainScrollView.ResetPosition();
        curSelectedIndex = -1;
        SelectItem(-1);
        reserveRefresh = true;
    }

    /// <summary>
    /// Any ModelType other than 1 or 2 is treated as human here.
    /// </summary>
    public void SelectTap(int _tapIndex)
    {
        if (ModelType == 1)
        {
            SelectTapHorse(_tapIndex);
        }
        else if (ModelType == 2)
        {
            SelectTapDragon(_tapIndex);
        }
        else
        {
            SelectTapHuman(_tapIndex);
        }
    }

    /// <summary>
    /// Called by a pack button with its pack index. It rebuilds the tabs for that pack and selects
    /// the first of them.
    /// </summary>
    public void OnClickCategory(int _selectCategory)
    {
        InitTap(_selectCategory);
    }

    /// <summary>
    /// Highlights the pack, replaces the tab buttons with one per human group whose category equals
    /// _selectCategory, and selects the first of them. Example: if groups 3, 4 and 5 have category
    /// 2, three tabs are made with myIndex 3, 4 and 5, and tab 3 is selected. _selectedTap is used
    /// only when no group matches.
    /// </summary>
    private void InitTap_Human(int _selectCategory, int _selectedTap = 0)
    {
        curSelectCategory = _selectCategory;

        //select check
        for(int i=0; i<myCategoryList.Count; ++i)
        {
            if (myCategoryList[i]._index == _selectCategory)
            {
                myCategoryList[i].SetSelected(true);
            }
            else
            {
                myCategoryList[i].SetSelected(false);
            }
        }




        for (int i = 0; i < myTapList.Count; ++i)
        {
            // DestroyImmediate removes the old tabs at once, so the tab grid holds only the new
            // buttons when it is repositioned below.
            DestroyImmediate(myTapList[i].gameObject);
        }
        myTapList.Clear();

        int totalTapCount = poserMainManager.instance.BodyPresetCategory.Length;
        GameObject go = Resources.Load("PoseTabElement") as GameObject;
        for (int i = 0; i < totalTapCount; ++i)
        {
            if (poserMainManager.instance.BodyPresetCategory[i].GetComponent<poserBodyPresetGorupController>().category == _selectCategory)
            {
                GameObject obj = NGUITools.AddChild(tapGrid.gameObject, go);

                int stringIndex = poserMainManager.instance.BodyPresetCategory[i].GetComponent<poserBodyPresetGorupController>().categoryStringIndex;

                // Each tab is labelled with its group's categoryStringIndex entry from the XML
                // string table and stores the global index i.
                obj.GetComponent<PoserTapElementController>().Init(gameObject, poserMainManager.instance.GetXmlString(stringIndex), i, false, PoserTapElementController.TYPE_MODEL_PRESET);
                myTapList.Add(obj.GetComponent<PoserTapElementController>());
            }
        }
        tapGrid.Reposition();

        if (myTapList.Count > 0)
        {
            _selectedTap = myTapList[0].myIndex;
        }
        // This must run after the tabs exist, because SelectTap highlights the selected tab among
        // myTapList.
        SelectTap(_selectedTap);

        // The scroll resets come after SelectTap so they apply to the rebuilt tab and slot grids.
        tabScrollView.ResetPosition();
        mainScrollView.ResetPosition();
    }

    /// <summary>
    /// Same steps as InitTap_Human, but over AnimalPresetCategory.
    /// </summary>
    private void InitTap_Dragon(int _selectCategory, int _selectedTap = 0)
    {
        curSelectCategory = _selectCategory;
        //select check
        for (int i = 0; i < myCategoryList.Count; ++i)
        {
            if (myCategoryList[i]._index == _selectCategory)
            {
                myCategoryList[i].SetSelected(true);
            }
            else
            {
                myCategoryList[i].SetSelected(false);
            }
        }

        for (int i = 0; i < myTapList.Count; ++i)
        {
            DestroyImmediate(myTapList[i].gameObject);
        }
        myTapList.Clear();

        int totalTapCount = poserMainManager.instance.AnimalPresetCategory.Length;
        GameObject go = Resources.Load("PoseTabElement") as GameObject;
        for (int i = 0; i < totalTapCount; ++i)
        {
            if (poserMainManager.instance.AnimalPresetCategory[i].GetComponent<poserBodyPresetGorupController>().category == _selectCategory)
            {
                GameObject obj = NGUITools.AddChild(tapGrid.gameObject, go);

                int stringIndex = poserMainManager.instance.AnimalPresetCategory[i].GetComponent<poserBodyPresetGorupController>().categoryStringIndex;

                obj.GetComponent<PoserTapElementController>().Init(gameObject, poserMainManager.instance.GetXmlString(stringIndex), i, false, PoserTapElementController.TYPE_MODEL_PRESET);
                myTapList.Add(obj.GetComponent<PoserTapElementController>());
            }
        }
        tapGrid.Reposition();

        if (myTapList.Count > 0)
        {
            _selectedTap = myTapList[0].myIndex;
        }
        SelectTap(_selectedTap);

        tabScrollView.ResetPosition();
        mainScrollView.ResetPosition();
    }

    /// <summary>
    /// Same steps as InitTap_Dragon. Horse and dragon packs are told apart only by the category
    /// value passed in.
    /// </summary>
    private void InitTap_Horse(int _selectCategory, int _selectedTap = 0)
    {
        curSelectCategory = _selectCategory;
        //select check
        for (int i = 0; i < myCategoryList.Count; ++i)
        {
            if (myCategoryList[i]._index == _selectCategory)
            {
                myCategoryList[i].SetSelected(true);
            }
            else
            {
                myCategoryList[i].SetSelected(false);
            }
        }

        for (int i = 0; i < myTapList.Count; ++i)
        {
            DestroyImmediate(myTapList[i].gameObject);
        }
        myTapList.Clear();

        int totalTapCount = poserMainManager.instance.AnimalPresetCategory.Length;
        GameObject go = Resources.Load("PoseTabElement") as GameObject;
        for (int i = 0; i < totalTapCount; ++i)
        {
            if (poserMainManager.instance.AnimalPresetCategory[i].GetComponent<poserBodyPresetGorupController>().category == _selectCategory)
            {
                GameObject obj = NGUITools.AddChild(tapGrid.gameObject, go);

                int stringIndex = poserMainManager.instance.AnimalPresetCategory[i].GetComponent<poserBodyPresetGorupController>().categoryStringIndex;

                obj.GetComponent<PoserTapElementController>().Init(gameObject, poserMainManager.instance.GetXmlString(stringIndex), i, false, PoserTapElementController.TYPE_MODEL_PRESET);
                myTapList.Add(obj.GetComponent<PoserTapElementController>());
            }
        }
        tapGrid.Reposition();

        if (myTapList.Count > 0)
        {
            _selectedTap = myTapList[0].myIndex;
        }
        SelectTap(_selectedTap);

        tabScrollView.ResetPosition();
        mainScrollView.ResetPosition();
    }

    /// <summary>
    /// ModelType values other than 0, 1 and 2 build no tabs.
    /// </summary>
    private void InitTap(int _selectCategory, int _selectedTap = 0)
    {
        if (ModelType == 0)
        {
            InitTap_Human(_selectCategory , _selectedTap);
        }
        else if (ModelType == 1)
        {
            InitTap_Horse(_selectCategory, _selectedTap);
        }
        else if (ModelType == 2)
        {
            InitTap_Dragon(_selectCategory, _selectedTap);
        }

    }

    /// <summary>
    /// Builds the single dragon pack button, then its tabs and slots. isRefresh is set first so
    /// SelectTap rebuilds the slots even if curSelectedTap matches a tab from an earlier opening.
    /// The purchase, description and ad labels are hidden for this model type.
    /// </summary>
    public void InitDragon(int _selectCategory, int _selectedTap =0)
    {
        isRefresh = true;
        GameObject go = Resources.Load("PrefabUI_PosePack") as GameObject;
        // String index passed to Setting for each pack button, in loop order.
        int[] categoryStr = { 341 };
        for (int i = 0; i < 1; ++i)
        {
            GameObject obj = NGUITools.AddChild(categoryGrid.gameObject, go);
            // The pack index is i+2, so the single dragon pack is category 2, as OpenPopup asks.
            obj.GetComponent<PoserPosePackUI>().Setting(gameObject, i + 2, 4, categoryStr[i]);
            myCategoryList.Add(obj.GetComponent<PoserPosePackUI>());
        }
        categoryGrid.Reposition();



        InitTap(_selectCategory, _selectedTap);

        labelPurchase.gameObject.SetActive(false);
        labelDesc.gameObject.SetActive(false);
        labelWatchAds.gameObject.SetActive(false);

        curSelectedIndex = -1;
        SelectItem(-1);
    }

    /// <summary>
    /// Same steps as InitDragon, with one horse pack whose index is i+1, which is 1. This matches
    /// the InitHorse(1) call in OpenPopup.
    /// </summary>
    public void InitHorse(int _selectCategory, int _selectedTap = 0)
    {
        isRefresh = true;
        GameObject go = Resources.Load("PrefabUI_PosePack") as GameObject;
        int[] categoryStr = { 322 };
        for (int i = 0; i < 1; ++i)
        {
            GameObject obj = NGUITools.AddChild(categoryGrid.gameObject, go);
            obj.GetComponent<PoserPosePackUI>().Setting(gameObject, i + 1, 3, categoryStr[i]);
            myCategoryList.Add(obj.GetComponent<PoserPosePackUI>());
        }
        categoryGrid.Reposition();



        InitTap(_selectCategory, _selectedTap);

        labelPurchase.gameObject.SetActive(false);
        labelDesc.gameObject.SetActive(false);
        labelWatchAds.gameObject.SetActive(false);

        curSelectedIndex = -1;
        SelectItem(-1);
    }

    /// <summary>
    /// Builds up to nine human pack buttons with pack indexes 1 to 9, then the tabs and slots.
    /// Packs 7, 8 and 9 appear only if the fantasy, weapons or bicycle DLC is purchased.
    /// Non-purchasing users see the purchase and ad labels, and purchasing users see neither.
    /// </summary>
    public void InitHuman(int _selectCategory, int _selectedTap = 0)
    {
        isRefresh = true;
        GameObject go = Resources.Load("PrefabUI_PosePack") as GameObject;
        int[] categoryStr = { 288, 289, 290, 291, 292, 293, 209, 280, 350 };
        
        string[] productDlc = { PRODUCTS_ID.ez_fantasy, PRODUCTS_ID.ez_weapons, PRODUCTS_ID.ez_bicycle};
        for (int i = 0; i < 9; ++i)
        {
            // Loop values 6, 7 and 8 are pack indexes 7, 8 and 9. Pack 7 is the one
            // SelectItem_Human checks for the fantasy asset download.
            if (i == 6) //fantasy
            {
                if (poserMainManager.instance.IsPurchaseDLC(PRODUCTS_ID.ez_fantasy))
                {
                    GameObject obj = NGUITools.AddChild(categoryGrid.gameObject, go);
                    obj.GetComponent<PoserPosePackUI>().Setting(gameObject, i + 1, 1, categoryStr[i]);
                    myCategoryList.Add(obj.GetComponent<PoserPosePackUI>());
                }
            }
            else if (i == 7) //weapon
            {
                if (poserMainManager.instance.IsPurchaseDLC(PRODUCTS_ID.ez_weapons))
                {
                    GameObject obj = NGUITools.AddChild(categoryGrid.gameObject, go);
                    obj.GetComponent<PoserPosePackUI>().Setting(gameObject, i + 1, 1, categoryStr[i]);
                    myCategoryList.Add(obj.GetComponent<PoserPosePackUI>());
                }
            }
            else if (i == 8) //bicycle
            {
                if (poserMainManager.instance.IsPurchaseDLC(PRODUCTS_ID.ez_bicycle))
                {
                    GameObject obj = NGUITools.AddChild(categoryGrid.gameObject, go);
                    obj.GetComponent<PoserPosePackUI>().Setting(gameObject, i + 1, 1, categoryStr[i]);
                    myCategoryList.Add(obj.GetComponent<PoserPosePackUI>());
                }
            }
            else
            {
                GameObject obj = NGUITools.AddChild(categoryGrid.gameObject, go);
                obj.GetComponent<PoserPosePackUI>().Setting(gameObject, i + 1, 1, categoryStr[i]);
                myCategoryList.Add(obj.GetComponent<PoserPosePackUI>());
            }
        }
        categoryGrid.Reposition();

        // A pack whose button was skipped still gets its tabs here, because InitTap reads the
        // preset arrays rather than myCategoryList.
        InitTap(_selectCategory, _selectedTap);

        if (poserMainManager.instance.IsPurchaseUser())
        {
            labelPurchase.gameObject.SetActive(false);
            labelDesc.gameObject.SetActive(false);
            labelWatchAds.gameObject.SetActive(false);
        }
        else
        {
            labelPurchase.gameObject.SetActive(true);
            labelDesc.gameObject.SetActive(false);
            labelWatchAds.gameObject.SetActive(true);
        }

        curSelectedIndex = -1;
        SelectItem(-1);
    }

    /// <summary>
    /// Opens the popup for model type _type: it hides the main menu, resets the changed flag and
    /// the pack buttons, and calls the Init method with the default pack. That pack is 1 for human
    /// and horse and 2 for dragon. Any _type other than 0 or 1 takes the dragon branch.
    /// </summary>
    public void OpenPopup(int _type)
    {
        poserMainManager.instance.ShowUnderMainMenu(false);
        gameObject.SetActive(true);
        bChangeThisPopup = false;

        // Set before the Init call because InitTap, SelectTap and SelectItem all dispatch on it.
        ModelType = _type;

        curSelectedIndex = -1;

        //clear prev history.
        for(int i=0; i<myCategoryList.Count; ++i)
        {
            // DestroyImmediate empties the pack grid before the Init method appends and
            // repositions new buttons.
            DestroyImmediate(myCategoryList[i].gameObject);
        }
        myCategoryList.Clear();

        if (ModelType == 0)//human
        {
            InitHuman(1);
        }
        else if (ModelType == 1)//horse
        {
            InitHorse(1);
        }
        else // dragon
        {
            InitDragon(2);
        }

        purchaseDLC = false;
    }

    /// <summary>
    /// Relabels the tabs after a language change. Human tabs are read from BodyPresetCategory, and
    /// horse and dragon tabs from AnimalPresetCategory, as InitTap built them.
    /// </summary>
    public void RefreshText()
    {
        for(int i=0;i<myTapList.Count;++i)
        {
            // myIndex is the global group index, so it indexes the chosen array directly.
            GameObject[] category = ModelType == 0 ? poserMainManager.instance.BodyPresetCategory : poserMainManager.instance.AnimalPresetCategory;
            int stringIndex = category[myTapList[i].myIndex].GetComponent<poserBodyPresetGorupController>().categoryStringIndex;
            myTapList[i].RefreshThis(poserMainManager.instance.GetXmlString(stringIndex));
        }
    }

    public void RefreshList()
    {

    }

    /// <summary>
    /// Redraws the lock and pro flags of the shown tab without rebuilding it. OnClickWatchAds does
    /// this while free time remains.
    /// </summary>
    public void RefreshThisCategory()
    {
        RefreshSlot(curSelectedTap);
    }

    /// <summary>
    /// Any other ModelType selects nothing.
    /// </summary>
    public void SelectItem(int _index)
    {
        if (ModelType == 0)
        {
            SelectItem_Human(_index);
        }
        else if (ModelType == 1)
        {
            SelectItem_Horse(_index);
        }
        else if (ModelType == 2)
        {
            SelectItem_Dragon(_index);
        }
    }

    /// <summary>
    /// Highlights the slot whose myIndex equals _index and applies it as a dragon preset at once,
    /// marking the popup changed. All other slots are deselected. With no match, such as -1,
    /// nothing is applied.
    /// </summary>
    public void SelectItem_Dragon(int _index)
    {
        curSelectedIndex = _index;

        for (int i = 0; i < myPoseList.Count; ++i)
        {
            if (myPoseList[i].myIndex == _index)
            {
                myPoseList[i].SetSelect(true);
                bChangeThisPopup = true;
                poserMainManager.instance.SetDragonPreset(curSelectedIndex);
            }
            else
            {
                myPoseList[i].SetSelect(false);
            }
        }
    }
    /// <summary>
    /// Same as SelectItem_Dragon but applies a horse preset. No lock or pro checks run for horses.
    /// </summary>
    public void SelectItem_Horse(int _index)
    {
        curSelectedIndex = _index;

        for (int i = 0; i < myPoseList.Count; ++i)
        {
            if (myPoseList[i].myIndex == _index)
            {
                myPoseList[i].SetSelect(true);
                bChangeThisPopup = true;
                poserMainManager.instance.SetHorsePreset(curSelectedIndex);
            }
            else
            {
                myPoseList[i].SetSelect(false);
            }
        }
    }
    /// <summary>
    /// Once past the fantasy check, purchasing users have the matching slot applied. Other users
    /// have it applied only if it is neither locked nor pro-only. A pro-only slot is highlighted
    /// but not applied. Props are included only when the toggle is visible and its stored state is
    /// on.
    /// </summary>
    public void SelectItem_Human(int _index)
    {
        curSelectedIndex = _index;
        //if dlc is not installed
        if(curSelectCategory== 7 &&
            poserMainManager.instance.CheckDLCState(DLCAssetIndex.eFantasyPack, false) == false)
        {
            poserMainManager.instance.SetReserveAction(DLCAssetIndex.eFantasyPack, ReserveAfterDownloadState.eNone);
            poserMainManager.instance.popupManager.InitDLCDownloadPopup(DLCAssetIndex.eFantasyPack);
            return;
        }

        for (int i = 0; i < myPoseList.Count; ++i)
        {
            if (myPoseList[i].myIndex == _index)
            {
                myPoseList[i].SetSelect(true);
                
                if (poserMainManager.instance.IsPurchaseUser())//pro user
                {
                    //part1
                    if (objToggleIncludeProps.activeSelf && isAttachedProps)
                    {
                        poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, true);
                    }
                    else
                    {
                        poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, false);
                    }
                    bChangeThisPopup = true;
                }
                else //not pro user
                {
                    //part 2
                    if (myPoseList[i].isLock==false && myPoseList[i].isProOnly == false)
                    {
                        if (objToggleIncludeProps.activeSelf && isAttachedProps)
                        {
                            poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, true);
                        }
                        else
                        {
                            poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, false);
                        }
                        bChangeThisPopup = true;
                    }
                    //part 3
                    if (myPoseList[i].isLock==true && myPoseList[i].isProOnly == false)
                    {
                        OnClickWatchAds();
                    }
                    
                }
            }

            else
            {
                myPoseList[i].SetSelect(false);
            }
        }
    }

    /// <summary>
    /// Shows the main menu again, confirms the preset through AcceptModelPreset only if a slot
    /// applied one since OpenPopup, and then hides the popup.
    /// </summary>
    public void onClickClose()
    {
        poserMainManager.instance.ShowUnderMainMenu(true);
        if (bChangeThisPopup)
        {
            poserMainManager.instance.AcceptModelPreset(ModelType);
        }

        
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies the chosen slot without props through SetModelPreset, with no lock or pro check.
    /// Does nothing while curSelectedIndex is negative.
    /// </summary>
    public void onClickAccept()
    {
        if(curSelectedIndex < 0)
        {
            return;
        }
        poserMainManager.instance.SetModelPreset(curSelectedTap, curSelectedIndex, false);        
    }

    /// <summary>
    /// Reselecting the shown tab only refreshes the flags, as described in SelectTapDragon.
    /// </summary>
    public void onClickTap(int _tapIndex)
    {
        SelectTap(_tapIndex);
    }

    /// <summary>
    /// The toggle is flipped first and its isOn is copied afterward, so the field matches the
    /// button after the click.
    /// </summary>
    public void onClickAttachedProp()
    {
        objToggleIncludeProps.GetComponent<poserToggleButtonController>().SetToggle();
        isAttachedProps = objToggleIncludeProps.GetComponent<poserToggleButtonController>().isOn;
    }


}
