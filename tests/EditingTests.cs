/*
 * Checks the actions on a figure's sub-menu (dress toggle, mirror, copy, delete, reset and find
 * ground) with undo and redo after each. It also checks which object an undo acts on, and the
 * uniqueIDs given to copies of vehicles, horses and dragons. Most tests add a figure in start pose
 * 2, whose angles are listed below, and call manager methods with typed click lines. Z and X read
 * the results back so they can be compared with those numbers. Delete and reset act only after
 * OnClickYes on the confirm popup.
 */
using UnityEngine;
using Xunit;

// Jobs 11 and 20-24 from the object's sub-menu: dress, mirror, copy, delete and reset (both after the confirm
// popup), drop onto the ground, with undo; then the slips mended on these paths.
public class EditingTests
{
    // start pose 2: left arm -60, right arm -70, left thigh -30 and more
    static float Z(poserModelController m, string joint) => m.GetJointAtName("Rot_" + joint).transform.localEulerAngles.z;
    static float X(poserModelController m, string joint) => m.GetJointAtName("Rot_" + joint).transform.localEulerAngles.x;

    [Fact]
    public void DressToggleSwapsTheFigureKeepingItsPoseAndUndoDressesItAgain()
    {
        using (var s = PoserSession.Started())
        {
            s.AddFigure(1, 2);
            // The dress toggle replaces the figure, so the list is read again after a frame. The
            // new figure has EquipedDressID 0, keeps the 300 arm angle and the selection, and
            // there is still only one icon.
            s.Lines("click poserMainManager OnClickOpenModelMenu", "click PoserUISelectorController OnClickModelUnderWear", "frames 1");
            poserModelController undressed = Assert.Single(s.Manager.myLoadedModelList);
            Assert.Equal(0, undressed.EquipedDressID);
            Assert.Equal(300f, Z(undressed, "LeftArm"), 2);
            Assert.Same(undressed, s.Manager.curSelectedModel);
            Assert.Single(s.Manager.myModels_UISelector.myChildren);

            // Undo must leave one figure again, wearing dress 1.
            s.Lines("click poserMainManager UndoWork", "frames 1");
            Assert.Equal(1, Assert.Single(s.Manager.myLoadedModelList).EquipedDressID);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void MirrorSwapsLeftAndRightAndUndoSwapsBack()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure(0, 2);
            s.Lines("click poserMainManager OnClickOpenModelMenu", "click poserMainManager OnClickModelMenu_Symm");
            // Worked example: the mirror gives the left arm the right arm's -70 with z negated,
            // which is 70. The right arm gets 60 from the left arm's -60. The right thigh takes
            // the left thigh's 330 on x with no sign change.
            Assert.Equal(70f, Z(model, "LeftArm"), 2);
            Assert.Equal(60f, Z(model, "RightArm"), 2);
            Assert.Equal(330f, X(model, "RightUpLeg"), 2);
            s.Lines("click poserMainManager UndoWork");
            // Undo restores the left side: arm at 300 and thigh at 330.
            Assert.Equal(300f, Z(model, "LeftArm"), 2);
            Assert.Equal(330f, X(model, "LeftUpLeg"), 2);
            s.AssertNoExceptions();
        }
    }

    // with slips PMC: the copy lost the glasses' colour (not in the figure's data) and kept the hair's only on the head
    [Fact]
    public void CopyAddsASecondFigureInTheSamePoseAndColoursAndUndoTakesItAway()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure(0, 2);
            // Glasses and hair are both set to colour index 2 before the copy, so the copy must
            // carry both.
            s.Lines("click poserMainManager ChangeGlassesMaterial 2", "click poserMainManager ChangeHairMaterial 2",
                "click poserMainManager OnClickOpenModelMenu", "click poserMainManager OnClickModelMenu_CopyPaste");
            Assert.Equal(2, s.Manager.myLoadedModelList.Count);
            // The copy is added as the second entry and gets its own uniqueID. Every joint must
            // match the original's within 0.01 degree.
            poserModelController copy = s.Manager.myLoadedModelList[1];
            Assert.NotEqual(model.uniqueID, copy.uniqueID);
            for (int i = 0; i < model.myJointsList.Count; i++)
                Assert.True(Quaternion.Angle(model.myJointsList[i].transform.localRotation, copy.myJointsList[i].transform.localRotation) < 0.01f);
            Assert.Equal(2, s.Manager.myModels_UISelector.myChildren.Length);
            Assert.Equal(2, copy.materialIndex_Glasses);
            Assert.Equal(2, copy.materialIndex_Hair);

            // Undo removes only the copy. The original must remain as the same instance.
            s.Lines("click poserMainManager UndoWork", "frames 1");
            Assert.Same(model, Assert.Single(s.Manager.myLoadedModelList));
            Assert.Single(s.Manager.myModels_UISelector.myChildren);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void DeleteAfterTheConfirmPopupRemovesFigureAndIconAndUndoBringsItBack()
    {
        using (var s = PoserSession.Started())
        {
            int id = s.AddFigure(0, 2).uniqueID;
            // Before the confirm popup is answered, the figure is still loaded.
            s.Lines("click poserMainManager OnClickOpenModelMenu", "click poserMainManager OnClickModelMenu_DeleteModel");
            Assert.Single(s.Manager.myLoadedModelList);
            s.Lines("click poserPopupController OnClickYes", "frames 1");
            Assert.Empty(s.Manager.myLoadedModelList);
            Assert.Empty(s.Manager.myModels_UISelector.myChildren);

            // Undo recreates a figure with the old uniqueID and pose, and its icon carries the
            // same id.
            s.Lines("click poserMainManager UndoWork", "frames 1");
            poserModelController back = Assert.Single(s.Manager.myLoadedModelList);
            Assert.Equal(id, back.uniqueID);
            Assert.Equal(300f, Z(back, "LeftArm"), 2);
            Assert.Equal(id, Assert.Single(s.Manager.myModels_UISelector.myChildren).uniqueID);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void ResetAfterTheConfirmPopupGoesBackToTheDefaultPoseAndUndoRestores()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure(0, 2);
            s.Lines("click poserMainManager OnClickOpenModelMenu", "click poserMainManager OnClickModelMenu_ResetPose");
            // Before Yes the pose is unchanged.
            Assert.Equal(300f, Z(model, "LeftArm"), 2);
            s.Lines("click poserPopupController OnClickYes");
            // After Yes every joint's local rotation must be identity. The joint's name is the
            // failure message.
            foreach (GameObject joint in model.myJointsList)
                Assert.True(Quaternion.Angle(Quaternion.identity, joint.transform.localRotation) < 0.01f, joint.name);
            s.Lines("click poserMainManager UndoWork");
            // Undo puts the pose back, checked on the left thigh's 330.
            Assert.Equal(330f, X(model, "LeftUpLeg"), 2);
            s.AssertNoExceptions();
        }
    }

    // with slip .10: the redo of a drop took the manager's own turn instead of the figure's
    [Fact]
    public void FindGroundPutsTheFigureOnTheGroundAndRedoKeepsItsTurn()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure(0, 2);
            // OnClickElement with category 0 and the figure's uniqueID selects the whole figure.
            // The rotation slider then turns it by more than 5 degrees and the move slider lifts
            // it above 0.1.
            s.Lines("click PoserUISelectorController OnClickElement 0 " + model.uniqueID, "slider UISlider@sliderRotY 0.7 30",
                "slider UISlider@sliderMoveY 0.9 30");
            Vector3 lifted = model.transform.position;
            Quaternion turned = model.transform.rotation;
            Assert.True(lifted.y > 0.1f && Quaternion.Angle(Quaternion.identity, turned) > 5f);
            s.Lines("click poserMainManager OnClickFindGround");
            // the code's ground: the lowest pick box 0.13 below zero
            Assert.Equal(0f, model.GetLowestParts(), 3);
            Assert.True(model.transform.position.y < 0f);
            s.Lines("click poserMainManager UndoWork");
            // Undo must restore the exact lifted position. Redo must then give back the figure's
            // own turn.
            Assert.Equal(lifted, model.transform.position);
            s.Lines("click poserMainManager RedoWork");
            Assert.True(Quaternion.Angle(turned, model.transform.rotation) < 0.01f);
            s.AssertNoExceptions();
        }
    }

    // slip .4: undoing a dress change while another figure is selected replaced the selected one
    [Fact]
    public void UndoneDressChangeRedressesItsOwnFigure()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController male = s.AddFigure(0, 2), female = s.AddFigure(1, 0);
            // The male figure's dress is toggled while it is selected, then the female figure is
            // selected before the undo.
            s.Lines("click PoserUISelectorController OnClickElement 0 " + male.uniqueID, "click PoserUISelectorController OnClickModelUnderWear",
                "click PoserUISelectorController OnClickElement 0 " + female.uniqueID, "click poserMainManager UndoWork", "frames 1");
            Assert.True(female != null);
            // The male controller is looked up again by uniqueID because the dress toggle replaces
            // the object. The undo must redress that figure, with dress 1 and its pose, and not
            // the selected female.
            poserModelController redressed = s.Manager.GetModelController(male.uniqueID);
            Assert.Equal(1, redressed.EquipedDressID);
            Assert.Equal(300f, Z(redressed, "LeftArm"), 2);
            s.AssertNoExceptions();
        }
    }

    // slips .2 (a vehicle's reset was recorded but never undone) and .3 (a copy took the next new vehicle's id)
    [Fact]
    public void VehicleResetIsUndoneAndItsCopyAndTheNextNewOneGetTheirOwnIds()
    {
        using (var s = PoserSession.Started())
        {
            s.AddFromPack(3, 0);
            Transform handle = s.Manager.myLoadedVehicleList[0].GetJointAtName("Handle").transform;
            // The tap selects the vehicle's Handle joint and the drag turns it. The reset must
            // move it more than 5 degrees away, and undo must bring it back within 0.01 degree.
            s.Lines("tap highlight_Handle", "slider UISlider@sliderRotY 0.8 30");
            Quaternion turned = handle.localRotation;
            s.Lines("click poserMainManager OnClickModelMenu_ResetPose");
            Assert.True(Quaternion.Angle(turned, handle.localRotation) > 5f);
            s.Lines("click poserMainManager UndoWork");
            Assert.True(Quaternion.Angle(turned, handle.localRotation) < 0.01f);

            // After a copy and one more new vehicle, the sorted ids must be 0, 1 and 2, so no two
            // vehicles share an id.
            s.Lines("click poserMainManager OnClickVehicleMenu_CopyPaste");
            s.AddFromPack(3, 0);
            Assert.Equal(new[] { 0, 1, 2 }, s.Manager.myLoadedVehicleList.ConvertAll(v => v.uniqueID).OrderBy(i => i));
            s.AssertNoExceptions();
        }
    }

    // a horse's or a dragon's copy took the next new one's id
    [Theory]
    [InlineData(1, 2)]
    [InlineData(2, 3)]
    public void HorseOrDragonCopyAndTheNextNewOneGetTheirOwnIds(int pick, int category)
    {
        // Both packs are passed to Started so that Pick runs here without a download.
        using (var s = PoserSession.Started("horsepack", "dragonpack"))
        {
            s.Pick(pick, 0);
            string select = "click PoserUISelectorController OnClickElement " + category + " 0";
            // The selector line selects uniqueID 0 in the given category, copies it, selects it
            // again and deletes it after the confirm. The copy and the next new one must then hold
            // ids 1 and 2. With (1, 2) the horse list is read, and with (2, 3) the dragon list.
            s.Lines(select, "click poserMainManager OnClickAnimalMenu_CopyPaste", select, "click poserMainManager OnClickDeleteModel",
                "click poserPopupController OnClickYes");
            s.Pick(pick, 0);
            var ids = category == 2 ? s.Manager.myLoadedHorseList.ConvertAll(h => h.uniqueID) : s.Manager.myLoadedDragonList.ConvertAll(d => d.uniqueID);
            Assert.Equal(new[] { 1, 2 }, ids.OrderBy(i => i));
            s.AssertNoExceptions();
        }
    }
}
