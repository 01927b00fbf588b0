// The projects' part of the example scene: the save/load popup (its title, action labels and a grid of slots
// copied from one slot prefab; slots 0-3 free, 4-7 for the paid user), the screenshot manager beside
// poserMainManager and PoserScreenShot's object; the share and logo groups are made by the fill.
//
// Typed lines: save: `click poserMainManager OnClickSaveProject`, `click poserSaveSlotElementController@Slot0
// OnClickSelected`, `click PoserSaveLoadPopupManager OnClickSaveSelectedSlot` (a slot holding data asks first: `click
// poserPopupController OnClickYes`); load: `click poserMainManager OnClickLoadProject`, the slot, `click
// PoserSaveLoadPopupManager OnClickLoadSelectedSlot`, `click poserPopupController OnClickYes`; delete: the slot, `click
// PoserSaveLoadPopupManager OnClickDeleteSelectSlot`, Yes; `click PoserSaveLoadPopupManager OnClickClose`.
// Pictures: `click poserMainManager OnclickTakeScreenShotNormal` (or OnClickTakeScreenShotTransparent): a PNG in
// <data>/Screenshots; `click poserMainManager NativeShare` (or TwitterShare): <data>/Shared; `click PoserScreenShot
// Screenshot` (then Save, Load).
using AlmostEngine.Screenshot;
using UnityEngine;

public partial class PoserScene
{
    const int SaveSlots = 8;

    partial void ConfigureProjects()
    {
        poserMainManager m = Manager;
        PoserSaveLoadPopupManager popup = m.mySaveLoadPopup;
        Fixed(popup.labelTitle.gameObject, 34);
        popup.labelSaveCurrent.text = "Save";
        popup.labelLoadCurrent.text = "Load";
        popup.labelDeleteCurrent.text = "Delete";
        popup.labelClose.text = "Close";
        popup.labelPurchase.text = "Purchase";
        popup.labelPurchaseDesc.text = "More slots with the full version";

        // the slot prefab, then its copies in the grid
        GameObject grid = popup.rootGrid.gameObject;
        poserSaveSlotElementController slot = Add<poserSaveSlotElementController>(Child("Slot0", grid));
        Fill(slot);
        slot.labelNodata.text = "No data (slot 0)";
        for (int i = 1; i < SaveSlots; i++)
        {
            GameObject copy = Object.Instantiate(slot.gameObject);
            copy.transform.parent = grid.transform;
            copy.name = "Slot" + i;
            copy.GetComponent<poserSaveSlotElementController>().labelNodata.text = "No data (slot " + i + ")";
        }

        m.screenshotManager = Add<ScreenshotManager>(Child("ScreenshotManager", ManagerObject));
        // the standalone square screenshot (nothing in src calls it): its picture and the one read back
        Fill(Add<PoserScreenShot>(Child("ScreenShot", ManagerObject)));
    }
}
