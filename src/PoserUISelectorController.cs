/*
 * Keeps a grid of tab elements, one per scene entry keyed by a category number and a unique ID,
 * plus a name tag panel whose toggle buttons reflect the selected entry. AddIcon instantiates
 * elements under the grid. DeleteIcon and removeAll destroy them, but Destroy is deferred, so
 * collecting the children again right away would still find the doomed elements; instead those two
 * set a flag that LateUpdate consumes to re-collect and reposition. Element clicks go through
 * ShowName and ChangeFocus, which share curSelectedCategory and curSelectedUniqID, and are then
 * forwarded to poserMainManager.instance. Most toggle handlers flip their button first and then
 * send its new isOn value to the manager.
 */
using UnityEngine;

public class PoserUISelectorController : MonoBehaviour {

    public UIGrid myGrid;
    /// <summary>
    /// Cached result of RefreshMyChild. After DeleteIcon or removeAll it can hold null slots until
    /// the next LateUpdate refresh, so every loop over it checks for null.
    /// </summary>
    public poserTabElementController[] myChildren;

    public GameObject curSelectInfo;
    public UILabel labelSelectModelName;

    public GameObject prefabElement;

    public poserToggleButtonController toggleButtonVisible;
    public poserToggleButtonController toggleHairPhysics;
    public poserToggleButtonController toggleDressEquip;
    public poserToggleButtonController toggleEquipAnimals;
    public poserToggleButtonController toggleSkirtPhysics;
    public poserToggleButtonController toggleEquip;
    public poserToggleButtonController toggleEquip2;

    public UISprite spriteBackgroundScrollView;
    public UISprite spriteNameTagIcon;
    public UISprite spriteNameTagColorBackground;

    /// <summary>
    /// -1 in both fields means nothing is selected; removeAll resets them to that, while DeleteIcon
    /// leaves them unchanged.
    /// </summary>
    private int curSelectedCategory = -1;
    private int curSelectedUniqID = -1;

    /// <summary>
    /// Set by removeAll and DeleteIcon, cleared and acted on once in LateUpdate.
    /// </summary>
    private bool reserveRefreshChild = false;

    // Use this for initialization
    void Start() {
        // Picks up any elements already placed under the grid; with none, the name tag panel and
        // the scroll background start hidden.
        RefreshMyChild();

        if (myChildren.Length == 0) {
            curSelectInfo.SetActive(false);
            if (spriteBackgroundScrollView != null) {
                spriteBackgroundScrollView.gameObject.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update() {

    }

    public void LateUpdate() {
        if (reserveRefreshChild == true) {
            reserveRefreshChild = false;
            // Re-collect before Reposition so the cached array matches the layout the grid settles
            // on.
            RefreshMyChild();
            myGrid.Reposition();
        }
    }

    public void RefreshMyChild() {
        // GetComponentsInChildren without arguments skips inactive children, so deactivated
        // elements drop out of myChildren.
        myChildren = myGrid.GetComponentsInChildren<poserTabElementController>();
    }

    public void AddIcon(int _category, int _type, int _uniqueID) {
        // NGUITools.AddChild parents the new instance under the grid; Init then gives it this
        // controller as owner along with its category, type and ID.
        GameObject goElement = NGUITools.AddChild(myGrid.gameObject, prefabElement);
        goElement.GetComponent<poserTabElementController>().Init(this, _category, _type, _uniqueID);

        myGrid.Reposition();
        RefreshMyChild();

        // Only the first element gets automatic handling: adding to an empty grid makes Length 1,
        // which shows the background and focuses the new entry. Later additions leave focus where
        // it was. ChangeFocus does not call ShowName, so the name tag panel is not opened here.
        if (myChildren.Length == 1) {
            if (spriteBackgroundScrollView != null) {
                spriteBackgroundScrollView.gameObject.SetActive(true);
            }
            ChangeFocus(_category, _uniqueID);
        }
    }

    /// <summary>
    /// Re-initialises the first category 0 element with this ID using the new type; entries of
    /// other categories are never matched.
    /// </summary>
    public void RefreshModelType(int _uniqueID, int _type) {
        for(int i=0; i<myChildren.Length; i++) {
            if (myChildren[i] != null && myChildren[i].uniqueID == _uniqueID && myChildren[i].Category == 0) {
                myChildren[i].Init(this, 0, _type, _uniqueID);
                break;
            }
        }
    }

    /// <summary>
    /// Hides six of the toggles; toggleButtonVisible is not among them and stays shown for every
    /// category.
    /// </summary>
    public void HideAllButton()
    {
        toggleHairPhysics.gameObject.SetActive(false);
        toggleDressEquip.gameObject.SetActive(false);
        toggleSkirtPhysics.gameObject.SetActive(false);
        toggleEquipAnimals.gameObject.SetActive(false);
        toggleEquip2.gameObject.SetActive(false);
        toggleEquip.gameObject.SetActive(false);
    }

    public void ShowName(int _category, int _uniqueID) {
        // A folder (100) has no name tag of its own.
        if (_category == 100) {
            return;
        }
        // Resets all optional toggles so each branch below only turns on the ones that apply to
        // its category.
        HideAllButton();

        if (curSelectInfo.activeSelf == false) {
            curSelectInfo.SetActive(true);

            if (spriteBackgroundScrollView != null)
            {
                spriteBackgroundScrollView.gameObject.SetActive(true);
            }
        }

        // Must be stored before the category branches, because RefreshExtendEquip below reads
        // curSelectedUniqID rather than taking the ID as an argument.
        curSelectedCategory = _category;
        curSelectedUniqID = _uniqueID;


        if (_category == 0) {
            spriteNameTagIcon.spriteName = "Img_PoserUI_Icon_ModelSelected01";
            spriteNameTagIcon.MakePixelPerfect();
            spriteNameTagColorBackground.spriteName = "Img_PoserUI_ModelSelected_background01";
            // The label text comes from a name index looked up from the model's type, not from its
            // ID.
            int index = poserMainManager.instance.GetModelNameIndex(poserMainManager.instance.GetModelType(_uniqueID));
            labelSelectModelName.gameObject.GetComponent<PoserFixedString>().SetText(index);

            //Hair
            int hairPhysicsStatus = poserMainManager.instance.GetModelHairPhysicsStatus(_uniqueID);
            // The toggle is activated first so only the -1 case needs to turn it off. Status 0
            // shows it off, and any other value shows it on.
            toggleHairPhysics.gameObject.SetActive(true);
            if (hairPhysicsStatus == -1) {
                toggleHairPhysics.gameObject.SetActive(false);
            } else if (hairPhysicsStatus == 0) {
                toggleHairPhysics.SetToggle_Force(false);
            } else {
                toggleHairPhysics.SetToggle_Force(true);
            }

            bool isVisible = poserMainManager.instance.GetModelVisibleStatus(_uniqueID);
            toggleButtonVisible.SetToggle_Force(isVisible);

            // Exactly one branch runs. The hair toggle sits at x 380 when the skirt toggle is also
            // shown and at x 285 otherwise, and only the last branch shows the dress toggle.
            if (poserMainManager.instance.isPhysicsCostumeModel(_uniqueID)) {
                toggleHairPhysics.transform.localPosition = new Vector3(380f, -1f, 0);
                toggleSkirtPhysics.gameObject.SetActive(true);
                bool isSkirtPhysics = poserMainManager.instance.GetModelSkirtPhysicsOn(_uniqueID);
                toggleSkirtPhysics.SetToggle_Force(isSkirtPhysics);
            } else if (poserMainManager.instance.isCostumeModel(_uniqueID)) {
                toggleHairPhysics.transform.localPosition = new Vector3(285f, -1f, 0);
            } else {
                bool isDress = poserMainManager.instance.GetModelDressStatus(_uniqueID);
                toggleDressEquip.gameObject.SetActive(true);
                toggleDressEquip.SetToggle_Force(isDress);
                toggleHairPhysics.transform.localPosition = new Vector3(285f, -1f, 0);
            }

            // Overrides the branch above: a model that passes this check never shows the dress
            // toggle.
            if (poserMainManager.instance.isUniqueModel(_uniqueID, false) == true) {
                toggleDressEquip.gameObject.SetActive(false);
            }

            // Three-step models show both equip toggles. Otherwise toggleEquip appears only if
            // hasExtendEquip is true, and toggleEquip2 stays hidden.
            if (poserMainManager.instance.is3StepExtendEquip(_uniqueID) == true) {
                toggleEquip2.gameObject.SetActive(true);
                toggleEquip.gameObject.SetActive(true);
                RefreshExtendEquip();
            } else {
                if (poserMainManager.instance.hasExtendEquip(_uniqueID) == true) {
                    toggleEquip.gameObject.SetActive(true);
                    RefreshExtendEquip();
                }
            }

        } else if (_category == 2) {
            toggleSkirtPhysics.gameObject.SetActive(false);
            spriteNameTagIcon.spriteName = "Img_PoserUI_Icon_Objects_Animals";
            spriteNameTagIcon.MakePixelPerfect();
            spriteNameTagColorBackground.spriteName = "Img_PoserUI_ModelSelected_background01";
            int index = poserMainManager.instance.GetHorseNameIndex(1);
            labelSelectModelName.gameObject.GetComponent<PoserFixedString>().SetText(index);
            bool isVisible = poserMainManager.instance.GetHorseVisibleStatus(_uniqueID);
            toggleButtonVisible.SetToggle_Force(isVisible);
            toggleEquipAnimals.gameObject.SetActive(true);
            // The button state is read from the horse controller for this ID, not from a value
            // cached in this class.
            toggleEquipAnimals.SetToggle_Force(poserMainManager.instance.GetHorseController(_uniqueID).isEquip());
        } else if (_category == 3) {
            toggleSkirtPhysics.gameObject.SetActive(false);
            spriteNameTagIcon.spriteName = "Img_PoserUI_Icon_Objects_Animals";
            spriteNameTagIcon.MakePixelPerfect();
            spriteNameTagColorBackground.spriteName = "Img_PoserUI_ModelSelected_background01";
            int index = poserMainManager.instance.GetDragonNameIndex(1);
            labelSelectModelName.gameObject.GetComponent<PoserFixedString>().SetText(index);
            bool isVisible = poserMainManager.instance.GetDragonVisibleStatus(_uniqueID);
            toggleButtonVisible.SetToggle_Force(isVisible);
        } else if (_category == 4) {
            spriteNameTagIcon.spriteName = "Img_PoserUI_Icon_Objects_Vehicles";
            spriteNameTagIcon.MakePixelPerfect();
            spriteNameTagColorBackground.spriteName = "Img_PoserUI_ModelSelected_background01";
            // Unlike the horse and dragon branches, the vehicle name index is looked up per unique
            // ID.
            int index = poserMainManager.instance.GetVehicleNameIndex(_uniqueID);
            labelSelectModelName.gameObject.GetComponent<PoserFixedString>().SetText(index);
            bool isVisible = poserMainManager.instance.GetVehicleVisibleStatus(_uniqueID);
            toggleButtonVisible.SetToggle_Force(isVisible);
        } else {
            // Catch-all for every category not handled above. It shows a fixed string index 168
            // and a different background sprite.
            spriteNameTagIcon.spriteName = "Img_PoserUI_Icon_Objects";
            spriteNameTagIcon.MakePixelPerfect();
            spriteNameTagColorBackground.spriteName = "Img_PoserUI_ModelSelected_background03";
            labelSelectModelName.gameObject.GetComponent<PoserFixedString>().SetText(168);
            bool isVisible = poserMainManager.instance.GetPropVisibleStatus(_uniqueID);
            toggleButtonVisible.SetToggle_Force(isVisible);
        }
    }

    public void OnClickPhysicsHair() {
        // No ID is passed, so the manager applies the change to whatever it holds as selected. The
        // button is flipped first and its new isOn value is what gets sent.
        toggleHairPhysics.SetToggle();
        poserMainManager.instance.SetPhysicsHair(toggleHairPhysics.isOn);
    }

    public void OnClickSkirtPhysics() {
        toggleSkirtPhysics.SetToggle();
        poserMainManager.instance.SetSkirtPhysics(toggleSkirtPhysics.isOn);
    }

    public void OnClickModelUnderWear() {
        // Blocks turning the dress off while the manager's selected model has materialIndex above
        // 1. A toast with string 216 is shown for 2 seconds and the button stays on. With
        // materialIndex 1 or lower, or with the button off, the click toggles normally.
        if ((toggleDressEquip.isOn == true) && (poserMainManager.instance.curSelectedModel != null) && (poserMainManager.instance.curSelectedModel.materialIndex>1)) {
            poserMainManager.instance.toastMessageController.SetText(string.Empty, poserMainManager.instance.GetXmlString(216), 2f);
            return;
        }

        toggleDressEquip.SetToggle();
        poserMainManager.instance.SetModelDressUp(toggleDressEquip.isOn);
    }

    /// <summary>
    /// Syncs the equip buttons from the manager for the stored selection. Three-step slots 1 and 0
    /// map to toggleEquip2 and toggleEquip as step integers; otherwise a single on/off state goes
    /// to toggleEquip.
    /// </summary>
    public void RefreshExtendEquip() {
        if (poserMainManager.instance.is3StepExtendEquip(curSelectedUniqID) == true) {
            int equipStatus = poserMainManager.instance.Get3StepExtendState(1, curSelectedUniqID);
            toggleEquip2.SetToggle_StepForced(equipStatus);

            equipStatus = poserMainManager.instance.Get3StepExtendState(0, curSelectedUniqID);
            toggleEquip.SetToggle_StepForced(equipStatus);
        } else {
            if (poserMainManager.instance.hasExtendEquip(curSelectedUniqID) == true) {
                bool equipStatus = poserMainManager.instance.isOnExtendEquip(curSelectedUniqID);
                toggleEquip.SetToggle_Force(equipStatus);
            }
        }
    }

    public void OnClickEquip2() {
        // Acts only when a category 0 entry is selected; OnClickEquip1 below has no such check.
        if (curSelectedCategory == 0) {
            if (poserMainManager.instance.is3StepExtendEquip(curSelectedUniqID) == true) {
                // The manager returns the new step after toggling, and the button is forced to it
                // instead of flipping locally, so the two cannot drift apart.
                int equipStatus = poserMainManager.instance.ToggleExtendEquip(1, curSelectedUniqID);
                toggleEquip2.SetToggle_StepForced(equipStatus);
            }
        }
    }

    public void OnClickEquip1() {
        if (poserMainManager.instance.is3StepExtendEquip(curSelectedUniqID) == true) {
            int equipStatus = poserMainManager.instance.ToggleExtendEquip(0, curSelectedUniqID);
            toggleEquip.SetToggle_StepForced(equipStatus);
        } else {
            if (poserMainManager.instance.hasExtendEquip(curSelectedUniqID) == true) {
                // The overload without a slot index returns a bool for the two-state case.
                bool equipStatus = poserMainManager.instance.ToggleExtendEquip(curSelectedUniqID);
                toggleEquip.SetToggle_Force(equipStatus);
            }
        }
    }

    public void OnClickAnimalEquip() {
        toggleEquipAnimals.SetToggle();
        poserMainManager.instance.SetHorseEquip(toggleEquipAnimals.isOn);
    }

    public void OnClickVisibleModel() {
        toggleButtonVisible.SetToggle();
        poserMainManager.instance.SetVisibleModel(toggleButtonVisible.isOn);
    }

    public void removeAll() {

        // Every slot is nulled as well as destroyed, so loops that run before LateUpdate's refresh
        // skip them.
        for (int i = 0; i < myChildren.Length; i++) {
            if (myChildren[i] != null) {
                Destroy(myChildren[i].gameObject);
            }
            myChildren[i] = null;
        }
        reserveRefreshChild = true;

        curSelectInfo.SetActive(false);
        curSelectedCategory = -1;
        curSelectedUniqID = -1;

        spriteBackgroundScrollView.gameObject.SetActive(false);
    }

    public void DeleteIcon(int _category, int _uniqueID) {

        // Counts the entries left after removal; it is decremented only when a matching element is
        // found.
        int iLength = myChildren.Length;

        for (int i = 0; i < myChildren.Length; i++) {
            if(myChildren[i] != null && myChildren[i].uniqueID == _uniqueID && myChildren[i].Category == _category) {
                Destroy(myChildren[i].gameObject);
                myChildren[i] = null;
                iLength--;
                break;
            }
        }
        reserveRefreshChild = true;

        // With one element left, deleting it brings the count to 0, which hides both the panel and
        // the background. With three elements, deleting one leaves 2, and the panel closes only if
        // the deleted entry was the selected one.
        if (iLength <= 0) {
            curSelectInfo.SetActive(false);
            spriteBackgroundScrollView.gameObject.SetActive(false);
        } else {
            if(curSelectedCategory == _category && curSelectedUniqID == _uniqueID) {
                curSelectInfo.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Redraws the name tag from the stored selection, for example after the manager changed the
    /// selected entry's state.
    /// </summary>
    public void RefreshNameTag() {
        ShowName(curSelectedCategory, curSelectedUniqID);
    }

    /// <summary>
    /// For category 100, ShowName returns early and the switch does nothing, so only focus changes.
    /// Every other category updates the panel, the focus and the manager selection, with false as
    /// the second argument.
    /// </summary>
    public void OnClickElement(int _category, int _uniqueID) {
        ShowName(_category, _uniqueID);
        ChangeFocus(_category, _uniqueID);
        
        switch (_category) {
            case 0:
                poserMainManager.instance.SetSelectModel(_uniqueID, false, true);
                break;
            case 2:
                poserMainManager.instance.SetSelectHorse(_uniqueID, false, true);
                break;
            case 3:
                poserMainManager.instance.SetSelectDragon(_uniqueID, false, true);
                break;
            case 4:
                poserMainManager.instance.SetSelectVehicle(_uniqueID, false, true);
                break;
            case 100:
                break;
            default:
                poserMainManager.instance.SetSelectProp(_uniqueID, false, true);
                break;
        }

    }

    /// <summary>
    /// Updates focus and the name tag without calling the manager, for selections that begin on the
    /// manager's side.
    /// </summary>
    public void SetSelect(int _category, int _uniqueID)
    {

        ChangeFocus(_category, _uniqueID);
        ShowName(_category, _uniqueID);
    }

    /// <summary>
    /// Exactly the elements matching both ID and category gain focus, and all others lose it. The
    /// stored selection is updated even when nothing matches.
    /// </summary>
    public void ChangeFocus(int _category, int _uniqueID) {
        for (int i = 0; i < myChildren.Length; i++) {
            if (myChildren[i] == null) {
                continue;
            }
            if (myChildren[i].uniqueID == _uniqueID && myChildren[i].Category == _category) {
                myChildren[i].SetFocus(true);
            } else {
                myChildren[i].SetFocus(false);
            }
        }

        curSelectedCategory = _category;
        curSelectedUniqID = _uniqueID;

    }

    /// <summary>
    /// Same as OnClickElement, except that true is passed as the second argument of each manager
    /// select call.
    /// </summary>
    public void OnDoubleClickElement(int _category, int _uniqueID) {
        ShowName(_category, _uniqueID);
        ChangeFocus(_category, _uniqueID);

        switch (_category) {
            case 0:
                poserMainManager.instance.SetSelectModel(_uniqueID, true, true);
                break;
            case 2:
                poserMainManager.instance.SetSelectHorse(_uniqueID, true, true);
                break;
            case 3:
                poserMainManager.instance.SetSelectDragon(_uniqueID, true, true);
                break;
            case 4:
                poserMainManager.instance.SetSelectVehicle(_uniqueID, true, true);
                break;
            case 100:
                break;
            default:
                poserMainManager.instance.SetSelectProp(_uniqueID, true, true);
                break;
        }
    }

    /// <summary>
    /// Returns -1 when nothing is selected, for example after removeAll.
    /// </summary>
    public int GetSelectedCategory() {
        return curSelectedCategory;
    }
    public int GetSElectedUniqueID() {
        return curSelectedUniqID;
    }

    public void OnClickGroup() {

    }

    public void SetGroup() {

    }
}
