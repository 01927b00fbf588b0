/*
 * Drives the save/load popup that lists save slots and shows the action buttons for the chosen
 * slot. InitPopup sets the mode, gives each slot controller its array index and a reference back
 * to this object, and hides every action label. A slot's click comes back through OnClickSlot,
 * which records curSelectedID and shows buttons according to the mode, the slot's lock state and
 * whether it holds data. The delete, load and save handlers pass curSelectedID to
 * poserMainManager, and RefreshAll reloads every slot and reapplies the selection.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class PoserSaveLoadPopupManager : MonoBehaviour
{

    bool isRefresh = false;

    #region controls

    public UILabel labelTitle;

    public UISprite iconTitle;
	
    public UILabel labelClose;

    public UILabel labelDeleteCurrent;

    public UILabel labelLoadCurrent;

    public UILabel labelSaveCurrent;

    public UILabel labelDescription;

    public UILabel labelPurchase;

    public UILabel labelPurchaseDesc;

    public UIGrid rootGrid;

    /// <summary>
    /// Slot controllers indexed by slot ID; OnClickSlot and the action handlers rely on each slot's
    /// ID matching its position here.
    /// </summary>
    public poserSaveSlotElementController[] myChildren;


    public UILabel labelLoadCurrent_FreeMode;
    public UISprite spriteLoadCurrent_FreeModeIcon;
    /// <summary>
    /// True for load mode and false for save mode; set by InitPopup.
    /// </summary>
    public bool bModeLoad = true;

    /// <summary>
    /// -1 means nothing is selected; the delete, load and save handlers index myChildren with this
    /// value, so they expect OnClickSlot to have run since InitPopup.
    /// </summary>
    public int curSelectedID= -1;
    #endregion
    // Use this for initialization
    void Start()
    {

       

    }

    // Update is called once per frame
    void Update()
    {
        // Escape closes this popup only while the main popup manager is inactive, so the key does
        // nothing here while that popup is shown.
        if (poserMainManager.instance.popupManager.gameObject.activeSelf == false)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                OnClickClose();
            }
        }
	}

    public void FixedUpdate()
    {
    }

    public void OnClickWatchAdsAfterLoad()
    {
    }

    public void RefreshThis()
    {
    }

    /// <summary>
    /// The free-mode load label is hidden in both cases; only the regular load label is toggled.
    /// </summary>
    public void ShowLoadButton(bool _bShow)
    {
        if (_bShow == false)
        {
            labelLoadCurrent_FreeMode.gameObject.SetActive(false);
            labelLoadCurrent.gameObject.SetActive(false);
        }
        else
        {
            labelLoadCurrent.gameObject.SetActive(true);
            labelLoadCurrent_FreeMode.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Opens the popup in load or save mode with no slot selected.
    /// </summary>
    public void InitPopup(bool isLoadMode )
    {
        isRefresh = true;
        poserMainManager.instance.ShowUnderMainMenu(false);

        bModeLoad = isLoadMode;
        curSelectedID = -1;
        gameObject.SetActive(true);
        // Children are gathered from the grid only when none were assigned, so an
        // inspector-assigned array is kept as it is.
        if (myChildren.Length == 0)
        {
            myChildren = rootGrid.GetComponentsInChildren<poserSaveSlotElementController>();
        }
        for (int i = 0; i < myChildren.Length; i++)
        {
            // Each slot gets its array index as its slot ID and this GameObject as its parent;
            // Init also reloads the slot from prefs and sets its lock.
            myChildren[i].Init(this.gameObject, i);
        }



        RefreshThis();

        // Every action label starts hidden, so nothing can be triggered until a slot is picked.
        labelLoadCurrent.gameObject.SetActive(false);
        labelDeleteCurrent.gameObject.SetActive(false);
        labelDescription.gameObject.SetActive(false);
        labelSaveCurrent.gameObject.SetActive(false);

        labelLoadCurrent_FreeMode.gameObject.SetActive(false);
        labelPurchase.gameObject.SetActive(false);
        labelPurchaseDesc.gameObject.SetActive(false);

        if(isLoadMode)
        {
            // The title text comes from a different PoserFixedString entry in load mode and in
            // save mode.
            labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(35);
            iconTitle.spriteName = "Img_PoserUI_Icon_LoadPose01";
            iconTitle.MakePixelPerfect();
        }
        else
        {
            labelTitle.gameObject.GetComponent<PoserFixedString>().SetText(34);
            iconTitle.spriteName = "Img_PoserUI_Icon_SavePose01";
            iconTitle.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Highlights only the clicked slot and then sets the action labels. In save mode, an unlocked
    /// slot shows Save plus its description when it has data, and a locked slot shows the purchase
    /// labels. In load mode, a locked slot shows the purchase labels; an unlocked slot with data
    /// shows the description, Delete and Load, and an empty one shows none of them.
    /// </summary>
    public void OnClickSlot(int _slotID)
    {
        for(int i=0;i<myChildren.Length;i++)
        {
            if( i == _slotID)
            {
                myChildren[i].SelectThis(true);
            }
            else
            {
                myChildren[i].SelectThis(false);
            }
        }

        curSelectedID = _slotID;


        if(bModeLoad == false)
        {
            if (myChildren[_slotID].isLockSlot == false)
            {
                labelPurchase.gameObject.SetActive(false);
                labelPurchaseDesc.gameObject.SetActive(false);
                labelLoadCurrent.gameObject.SetActive(false);

                labelSaveCurrent.gameObject.SetActive(true);



                if (myChildren[_slotID].isSaveData())
                {                
                    labelDescription.text = myChildren[_slotID].myDesc;
                    labelDescription.gameObject.SetActive(true);
                }
                else
                {
                    labelDescription.gameObject.SetActive(false);
                }


            }
            else
            {
                labelDescription.gameObject.SetActive(false);
                labelLoadCurrent.gameObject.SetActive(false);

                labelSaveCurrent.gameObject.SetActive(false);
                labelPurchase.gameObject.SetActive(true);
                labelPurchaseDesc.gameObject.SetActive(true);
            }
        }
        else
        {
            if (myChildren[_slotID].isLockSlot == true)
            {
                labelDescription.gameObject.SetActive(false);
                labelLoadCurrent.gameObject.SetActive(false);

                labelSaveCurrent.gameObject.SetActive(false);

                ShowLoadButton(false);
                labelPurchase.gameObject.SetActive(true);
                labelPurchaseDesc.gameObject.SetActive(true);
                labelDeleteCurrent.gameObject.SetActive(false);
            }
            else
            {
                labelPurchase.gameObject.SetActive(false);
                labelPurchaseDesc.gameObject.SetActive(false);
                if (myChildren[_slotID].isSaveData())
                {                    
                        labelDescription.text = myChildren[_slotID].myDesc;
                        labelDescription.gameObject.SetActive(true);
                        labelDeleteCurrent.gameObject.SetActive(true);

                        ShowLoadButton(true);
                }
                else
                {
                    labelDescription.gameObject.SetActive(false);
                    labelDeleteCurrent.gameObject.SetActive(false);
                    ShowLoadButton(false);
                }
            }
        }
    }

    /// <summary>
    /// Deletes only when the selected slot holds data, and the request goes through
    /// poserMainManager's ConfirmDeleteFile.
    /// </summary>
    public void OnClickDeleteSelectSlot()
    {
        if (myChildren[curSelectedID].isSaveData())
        {
            poserMainManager.instance.ConfirmDeleteFile(curSelectedID);
        }
    }

    public void OnClickPurchase()
    {      
	}

    public void OnClickLoadSelectedSlot()
    {
        if (myChildren[curSelectedID].isSaveData())
        {
            poserMainManager.instance.ConfirmLoadFile(curSelectedID);
        }        
    }

    /// <summary>
    /// An occupied slot goes through ConfirmSaveFile, while an empty one is saved at once with
    /// SaveFile_ProjectData.
    /// </summary>
    public void OnClickSaveSelectedSlot()
    {        
        if (myChildren[curSelectedID].isSaveData())
        {
            poserMainManager.instance.ConfirmSaveFile(curSelectedID);
        }
        else
        {            
            poserMainManager.instance.SaveFile_ProjectData(curSelectedID);
        }
    }

    /// <summary>
    /// Reloads every slot from prefs, then reruns OnClickSlot so the labels match the refreshed
    /// data; curSelectedID must be a valid slot index.
    /// </summary>
    public void RefreshAll()
    {
        for(int i=0;i<myChildren.Length;i++)
        {
            myChildren[i].Refresh();
        }
        OnClickSlot(curSelectedID);
    }

    /// <summary>
    /// Reloads only the given slot's thumbnail and state; the action labels are not updated.
    /// </summary>
    public void RefreshSlotInfo(int _slot)
    {
        myChildren[_slot].Refresh();
    }

    /// <summary>
    /// Restores the under-main menu that InitPopup hid, then deactivates the popup.
    /// </summary>
    public void OnClickClose()
    {
        poserMainManager.instance.ShowUnderMainMenu(true);
        gameObject.SetActive(false);
    }

    
}
