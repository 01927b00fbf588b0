// The editing part of the example scene: the entries of the object's sub-menus (PoserObjectSelecterSubPopupManager),
// each a label naming its button's handler (on poserMainManager unless named), so `show` lists them while a menu is open.
//
// Typed lines: select an object (`click PoserUISelectorController OnClickElement <category> <id>`: 0 figure, 1 prop,
// 2 horse, 3 dragon, 4 vehicle), open its menu with `click poserMainManager OnClickOpenModelMenu`, then a handler:
// `click poserMainManager OnClickModelMenu_CopyPaste`; delete and a figure's reset ask first: `click poserPopupController
// OnClickYes`. Dress: `click PoserUISelectorController OnClickModelUnderWear`; hand mirror: `click poserMainManager
// SetHandPoseMirror 0` (0 the left hand's pose to the right, 1 the other way).
public partial class PoserScene
{
    partial void ConfigureEditing()
    {
        PoserObjectSelecterSubPopupManager sub = Manager.modelSubMenuManager;
        string common = "Reset:OnClickModelMenu_ResetPose,Delete:OnClickModelMenu_DeleteModel,Close:PoserObjectSelecterSubPopupManager onClickCloseSubMenu";
        MenuEntries(sub.menuForModel, "Change body:OnClickModelMenu_ChangeModel,Mirror:OnClickModelMenu_Symm,Copy:OnClickModelMenu_CopyPaste,Ground:OnClickFindGround," + common);
        MenuEntries(sub.menuForCompleteModel, "Mirror:OnClickModelMenu_Symm,Copy:OnClickModelMenu_CopyPaste,Ground:OnClickFindGround," + common);
        MenuEntries(sub.menuForProp, "Copy:OnClickPropMenu_CopyPaste,Ground:OnClickFindGround,Reset:OnClickPropMenu_Reset,Delete:OnClickPropMenu_Delete,Close:PoserObjectSelecterSubPopupManager onClickCloseSubMenu");
        MenuEntries(sub.menuForAnimal, "Mirror (horse):OnClickAnimalMenu_Symm,Copy:OnClickAnimalMenu_CopyPaste,Ground:OnClickFindGround," + common);
        MenuEntries(sub.menuForVehicle, "Copy:OnClickVehicleMenu_CopyPaste," + common);
    }

    static void MenuEntries(UnityEngine.GameObject menu, string entries)
    {
        foreach (string entry in entries.Split(','))
        {
            string[] p = entry.Split(':');
            Add<UILabel>(Child("Button_" + p[0].Split(' ')[0], menu)).text = p[0] + ": " + p[1];
        }
    }
}
