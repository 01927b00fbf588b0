using System.Globalization;
using System.Linq;
using Obi;
using UnityEngine;
using Xunit;

// Jobs 15, 16, 32-35: the object list and its toggles, folders, colours and display modes, eyes, the skirt
// cloth, extra equipment; from the start with typed lines.
public class LooksTests
{
    const string MM = "click poserMainManager ", List = "click PoserUISelectorController ", Skirt = "click UISkirtGroupManager ";

    // a click (or a double click) on the object's icon in the list
    static void Icon(PoserSession s, int category, int id, bool twice = false)
    {
        poserTabElementController icon = s.Manager.myModels_UISelector.myChildren.Single(i => i.Category == category && i.uniqueID == id);
        if (twice)
            icon.OnDoubleClick();
        else
            icon.OnClick();
        s.Lines("frames 1");
    }

    // a tab of the open colour popup, then its colour button
    static void Pick(PoserSession s, int tab, int button)
    {
        s.Lines("click PoserTapElementController@ColorTab" + tab + " OnClickThis");
        s.Manager.myColorPopup_skin.pickerGrid.transform.GetChild(button).GetComponent<PoserColorPick>().OnClickColorPick();
        s.Lines("frames 1");
    }

    static string At(Vector3 world)
    {
        Vector3 p = Camera.main.WorldToViewportPoint(world);
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x * Screen.width, p.y * Screen.height);
    }

    [Fact]
    public void SkinColourFromThePopupIsOneUndoStepAndDisplayModesCycle()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure();
            int steps = s.Manager.myWorkHitoryList.Count;
            s.Lines(MM + "OpenColorPopup_Skin");
            Pick(s, 0, 2);
            Assert.Equal(s.Manager.bodyMaterials[2].color, model.bodyRenderer.material.color);
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);
            s.Lines(MM + "UndoWork");
            Assert.Equal(s.Manager.bodyMaterials[0].color, model.bodyRenderer.material.color);
            foreach (int mode in new[] { 1, 2, 0 })
            {
                s.Lines(MM + "OnClickChangeMaterial");
                Assert.Equal(mode == 2, model.bodyRendererBox.gameObject.activeSelf);
                Assert.Equal("Img_PoserUI_Icon_ChangeMaterial0" + (mode + 1), s.Manager.materialIcon.spriteName);
            }

            // opened for the held props only, it shows their two tabs alone
            s.Lines("click PoserColorPickPopup OpenPopup 6 0 0");
            Assert.Equal(2, s.Manager.myColorPopup_skin.tapList.Count(t => t.gameObject.activeSelf));
            Assert.Equal(s.Manager.GetXmlString(238), s.Manager.myColorPopup_skin.tapList[1].label.text);

            // undressed, the figure stays so in skin colour 1; colour 2 dresses it first
            s.Lines(List + "OnClickModelUnderWear", MM + "OpenColorPopup_Skin");
            Pick(s, 0, 1);
            Assert.False(s.Manager.GetModelDressStatus(model.uniqueID));
            Pick(s, 0, 2);
            Assert.True(s.Manager.GetModelDressStatus(model.uniqueID));
            s.AssertNoExceptions();
        }
    }

    // The undo steps of eye direction, eye colour and hand-prop colour go to the figure they were made on.
    [Fact]
    public void EyeDirectionAndColoursAreUndoneOnTheirFigureWhileAnotherIsSelected()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController a = s.AddFigure(), b = s.AddFigure(1);
            Vector3 offset = a.myHeadController.rePositionSplitHeadPos;
            s.Lines(MM + "SetCurrentModel_EyeDir 0 2 true", MM + "OpenColorPopup_Skin");
            Assert.Equal(s.Manager.GetEyeTransform(0, 0, 2).transform.localPosition + offset, a.leftEye.transform.localPosition);
            Pick(s, 6, 1);
            Assert.Same(s.Manager.GetEyeMaterial(1), a.rightEye.GetComponent<MeshRenderer>().sharedMaterial);
            Pick(s, 2, 3);
            Assert.Equal(3, a.curMaterialHandProp(0));

            Icon(s, 0, b.uniqueID);
            s.Lines(MM + "UndoWork", MM + "UndoWork", MM + "UndoWork");
            Assert.Equal(0, a.curMaterialHandProp(0));
            Assert.Same(s.Manager.GetEyeMaterial(0), a.rightEye.GetComponent<MeshRenderer>().sharedMaterial);
            Assert.Equal(s.Manager.GetEyeTransform(0, 0, 4).transform.localPosition + offset, a.leftEye.transform.localPosition);
            Assert.Equal(0, b.curMaterialHandProp(0));
            s.AssertNoExceptions();
        }
    }

    // Also: a hidden figure stays hidden after the animation layer, and a selected vehicle can be hidden.
    [Fact]
    public void ListNamesHidesFocusesAndOpensTheSubMenu()
    {
        using (var s = PoserSession.Started("humananimation", "bicyclepack"))
        {
            poserModelController a = s.AddFigure(), b = s.AddFigure(1);
            PoserUISelectorController list = s.Manager.myModels_UISelector;
            Assert.Equal("Figure 1", list.labelSelectModelName.text);
            s.Lines(List + "OnClickVisibleModel");
            Assert.False(a.gameObject.activeSelf);
            Icon(s, 0, b.uniqueID);
            Assert.Equal("Figure 2", list.labelSelectModelName.text);
            s.Lines(MM + "OnClickOpenAnimationPopup", "click PoserAnimationManager OnClickCancel");
            Assert.False(a.gameObject.activeSelf);
            Icon(s, 0, a.uniqueID);
            s.Lines(List + "OnClickVisibleModel");
            Assert.True(a.gameObject.activeSelf);

            Icon(s, 0, b.uniqueID);
            s.Lines("slider UISlider@sliderMoveX 0.9 30");
            Assert.NotEqual(b.transform.position, s.Manager.gestureCameraConroller.OrbitTarget.position);
            Icon(s, 0, b.uniqueID, true);
            Assert.Equal(b.transform.position, s.Manager.gestureCameraConroller.OrbitTarget.position);
            s.Lines(MM + "OnClickOpenModelMenu");
            Assert.True(s.Manager.modelSubMenuManager.menuForModel.activeSelf);

            s.Pick(3, 0);
            PoserVehicleController vehicle = Assert.Single(s.Manager.myLoadedVehicleList);
            Icon(s, 4, vehicle.uniqueID);
            s.Lines(List + "OnClickVisibleModel");
            Assert.False(vehicle.gameObject.activeSelf);
            s.AssertNoExceptions();
        }
    }

    // Icons taken away before the list's refresh at the end of the frame: a click on another icon, a second
    // deletion and a new project in that frame.
    [Fact]
    public void ListTakesDeletionsAndAClickInTheSameFrame()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController a = s.AddFigure(), b = s.AddFigure(1);
            s.AddFigure();
            PoserUISelectorController list = s.Manager.myModels_UISelector;
            // the last figure's undo takes its icon, and the first's icon is clicked in that frame
            s.Manager.UndoWork();
            list.myChildren[0].OnClick();
            s.Lines("frames 1");
            Assert.Same(a, s.Manager.curSelectedModel);
            Assert.Equal(2, list.myChildren.Length);

            // both deleted (yes on the delete popup), then yes on the new project's, in one frame
            s.Manager.OnPopupMessageYes(2);
            s.Manager.SetSelectModel(b.uniqueID, false, true);
            s.Manager.OnPopupMessageYes(2);
            s.Manager.OnPopupMessageYes(5);
            s.Lines("frames 1");
            Assert.Empty(s.Manager.myLoadedModelList);
            Assert.Empty(list.myChildren);
            Assert.False(list.curSelectInfo.activeSelf);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void FolderHoldsTheGroupedFigureWhereItStoodAndItsIconCarriesItsId()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure();
            Icon(s, 0, model.uniqueID);
            s.Lines("slider UISlider@sliderMoveX 0.9 30");
            Vector3 place = model.transform.position;
            s.Lines(MM + "OnClickCreateFolder", MM + "OnClickGroup_Model", "frames 1");
            PoserFolderController folder = Assert.Single(s.Manager.myLoadedFolderList);
            Assert.Same(folder.transform, model.transform.parent);
            Assert.Equal(place, model.transform.position);
            Assert.Contains(s.Manager.myModels_UISelector.myChildren, i => i.Category == 100 && i.uniqueID == folder.UniqueID);

            // the folder's icon is marked and selects nothing, not the prop with its number
            s.Lines(MM + "OnClickOpenObjectMode", "click PoserMainPropPopupManager SelectItem 1");
            Icon(s, 0, model.uniqueID);
            Icon(s, 100, folder.UniqueID);
            Assert.Null(s.Manager.curSelectedProp);
            Assert.Equal(100, s.Manager.myModels_UISelector.GetSelectedCategory());
            Assert.Equal("Figure 1", s.Manager.myModels_UISelector.labelSelectModelName.text);
            s.AssertNoExceptions();
        }
    }

    // The hem falls and flares while the skirt's physics is on, holds still while paused and follows a drag.
    [Fact]
    public void SkirtClothFallsPausesFollowsADragAndResets()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController girl = s.AddFigure(13);
            ObiCloth cloth = girl.mySkirtCloth;
            Vector3 hem = cloth.positions[4];
            s.Lines(List + "OnClickSkirtPhysics", "frames 5");
            Assert.True(s.Manager.uiSkirtGroup.myButtons[2].activeSelf);
            Assert.True(cloth.positions[4].y < hem.y && cloth.positions[4].x > hem.x);

            s.Lines(Skirt + "OnClickPause");
            Vector3 held = cloth.positions[4];
            s.Lines("frames 5");
            Assert.Equal(held, cloth.positions[4]);
            s.Lines(Skirt + "OnClickPause", "frames 1");
            Assert.NotEqual(held, cloth.positions[4]);

            // the hem's left is pulled to the right; the camera stays
            s.Lines(Skirt + "OnClickDragMode");
            Vector3 left = cloth.transform.TransformPoint(cloth.positions[6]), camera = Camera.main.transform.position;
            s.Lines("drag " + At(left) + " " + At(left + new Vector3(0.4f, 0f, 0f)) + " 10");
            Assert.True(cloth.transform.TransformPoint(cloth.positions[6]).x > left.x + 0.05f);
            Assert.Equal(camera, Camera.main.transform.position);

            s.Lines(Skirt + "OnClickPause", Skirt + "OnClickReset", "frames 2");
            Assert.Equal(hem, girl.mySkirtCloth.positions[4]);
            Assert.True(cloth == null);

            // the leg's cloth collider has its baked mesh; its kinematic body takes the figure's speed
            PoserObiController leg = girl.obiColliders[0];
            Assert.Same(leg.GetComponent<MeshCollider>(), leg.myObiCollider.SourceCollider);
            girl.transform.position += new Vector3(0.1f, 0f, 0f);
            s.Lines("frames 1");
            Assert.True(leg.GetComponent<Rigidbody>().velocity.x > 0f);
            // a new pose bakes a new mesh, and the one it replaces goes
            Mesh baked = leg.GetComponent<MeshCollider>().sharedMesh;
            s.Lines("tap highlight_LeftArm", "slider UISlider@sliderRotY 0.2 10");
            Assert.NotSame(baked, leg.GetComponent<MeshCollider>().sharedMesh);
            Assert.True(baked == null);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void ExtraEquipmentStepsOnTheFigureAndTheHorseArmourComesOff()
    {
        using (var s = PoserSession.Started("horsepack"))
        {
            poserModelController girl = s.AddFigure(13);
            s.Lines(List + "OnClickEquip1", List + "OnClickEquip2", List + "OnClickEquip2");
            Assert.False(girl.ExtendEquips[0].activeSelf);
            Assert.True(girl.ExtendEquips[1].activeSelf);
            Assert.False(girl.ExtendEquips2[1].activeSelf);
            Assert.Equal("0", s.Manager.myModels_UISelector.toggleEquip2.labelStep.text);

            s.Pick(1, 0);
            poserHorseController horse = Assert.Single(s.Manager.myLoadedHorseList);
            Icon(s, 2, horse.uniqueID);
            s.Lines(List + "OnClickAnimalEquip");
            Assert.False(horse.groupEquipBody[0].activeSelf);
            s.Lines(List + "OnClickAnimalEquip");
            Assert.True(horse.isEquip());

            // the toggle shows the selected horse's own armour: off on the first, one click takes the second's off
            s.Lines(List + "OnClickAnimalEquip");
            s.Pick(1, 0);
            poserHorseController second = s.Manager.myLoadedHorseList[1];
            Icon(s, 2, second.uniqueID);
            s.Lines(List + "OnClickAnimalEquip");
            Assert.False(second.isEquip());
            s.AssertNoExceptions();
        }
    }
}
