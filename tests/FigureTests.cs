/*
 * Checks adding figures with a start pose, selecting them by a joint tap or by their icon, turning
 * joints, moving figures and the light, and the limit on figures for an unpaid user, with undo and
 * redo after each. Rotations are compared with AssertTurn, which normalises both quaternions and
 * allows 0.1 degree. Step counts come from myWorkHitoryList.Count before and after an action.
 * Toast texts are compared with GetXmlString for the expected message number.
 */
using UnityEngine;
using Xunit;

// Jobs 10, 11 and 15-19: add a figure with a start pose, select it (a tap on a joint, its icon), turn a joint and
// move the figure with the joint panel's sliders, undo and redo; from the start with typed lines.
public class FigureTests
{
    static Transform Joint(poserModelController model, string name) => model.GetJointAtName(name).transform;

    // the same turn, to a tenth of a degree (repeated turns leave a rotation a little off unit length)
    static void AssertTurn(Quaternion expected, Quaternion actual) =>
        Assert.True(Quaternion.Angle(Unit(expected), Unit(actual)) < 0.1f, expected + " vs " + actual);

    static Quaternion Unit(Quaternion q)
    {
        // Divides each component by the four-dimensional length. For example, (0, 0, 0, 2) becomes
        // (0, 0, 0, 1). An all-zero quaternion gives n = 0, and every component becomes NaN.
        float n = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
        return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
    }

    /// <summary>
    /// Turns the Euler angles into a quaternion with Quaternion.Euler before comparing.
    /// </summary>
    static void AssertTurn(Vector3 euler, Quaternion actual) => AssertTurn(Quaternion.Euler(euler), actual);

    [Fact]
    public void AddedFigureTakesTheStartPoseGetsAnIconAndUndoTakesItBack()
    {
        using (var s = PoserSession.Started())
        {
            // The figure must get modelID 1 and be a Female_Standard clone. Each joint must match,
            // index by index, the preset found at StartPoseCategory[1], child pose 1, and the left
            // hand must get pose 2.
            poserModelController model = s.AddFigure(1, 2);
            Assert.Equal(1, model.modelID);
            Assert.Equal("Female_Standard(Clone)", model.name);
            RenewalPoserPresetController pose = s.Manager.StartPoseCategory[1].GetComponent<poserBodyPresetGorupController>()
                .myChildrenPose[1].GetComponent<RenewalPoserPresetController>();
            for (int i = 0; i < model.myJointsList.Count; i++)
                AssertTurn(pose.myJointList[i], model.myJointsList[i].transform.localRotation);
            Assert.Equal(2, model.curLeftHandPose);
            poserTabElementController icon = Assert.Single(s.Manager.myModels_UISelector.myChildren);
            Assert.Equal(model.uniqueID, icon.uniqueID);
            Assert.Same(model, s.Manager.curSelectedModel);
            // Adding a figure must also close StartPoseManager.
            Assert.False(s.Manager.StartPoseManager.gameObject.activeSelf);

            // two steps: the figure, then its start pose
            s.Lines("click poserMainManager UndoWork");
            AssertTurn(Vector3.zero, Joint(model, "Rot_LeftArm").localRotation);
            // The second undo removes the figure, and after a frame its icon is gone as well.
            s.Lines("click poserMainManager UndoWork", "frames 1");
            Assert.Empty(s.Manager.myLoadedModelList);
            Assert.Empty(s.Manager.myModels_UISelector.myChildren);

            // Two redos bring back the figure with the same uniqueID and its pose. Index 14 of the
            // preset is compared with Rot_LeftArm.
            s.Lines("click poserMainManager RedoWork", "click poserMainManager RedoWork", "frames 1");
            poserModelController again = Assert.Single(s.Manager.myLoadedModelList);
            Assert.Equal(model.uniqueID, again.uniqueID);
            AssertTurn(pose.myJointList[14], Joint(again, "Rot_LeftArm").localRotation);
            Assert.Single(s.Manager.myModels_UISelector.myChildren);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void TappedJointTurnsWhileTheSliderIsHeldAsOneUndoStep()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure();
            // The twist is looked up with GetSubJointAtName. The tap must make the hand the
            // panel's curJoint and the twist its curSubJoint.
            Transform hand = Joint(model, "Rot_LeftHand"), twist = model.GetSubJointAtName("Rot_LeftHandTwist").transform;
            s.Lines("tap highlight_LeftHand");
            PoserJointSliderController panel = s.Manager.mainJointController;
            Assert.Same(hand.gameObject, panel.curJoint);
            Assert.Same(twist.gameObject, panel.curSubJoint);
            Assert.Equal("Rot_LeftHand", panel.labelTitle.text);

            int steps = s.Manager.myWorkHitoryList.Count;
            // One drag is one step. Afterwards the slider is back at 0.5, and five more frames
            // must leave the rotation exactly as it was.
            s.Lines("slider UISlider@sliderRotY 0.2 30");
            Quaternion turned = hand.localRotation, twisted = twist.localRotation;
            float angle = Quaternion.Angle(Quaternion.identity, turned);
            Assert.True(angle > 5f, "turned " + angle);
            // the twist joint follows by its force value
            Assert.Equal(angle * model.GetSubJointForceValue(), Quaternion.Angle(Quaternion.identity, twisted), 1);
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);
            Assert.Equal(0.5f, panel.sliderRotY.value);
            s.Lines("frames 5");
            Assert.Equal(turned, hand.localRotation);

            // Undo returns both the hand and the twist to identity. Redo restores both angles from
            // the drag.
            s.Lines("click poserMainManager UndoWork");
            AssertTurn(Vector3.zero, hand.localRotation);
            AssertTurn(Vector3.zero, twist.localRotation);
            s.Lines("click poserMainManager RedoWork");
            AssertTurn(turned, hand.localRotation);
            AssertTurn(twisted, twist.localRotation);

            // a centre joint has no mirror joint, nor a mirror twist joint
            s.Lines("tap highlight_Spine");
            Assert.Equal("Rot_Spine", panel.labelTitle.text);
            Assert.Null(panel.curMirrorJoint);
            Assert.Null(panel.curMirrorSubJoint);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void EmptyTapAndPanelActionWithNothingSelectedChangeNothingButTell()
    {
        using (var s = PoserSession.Started())
        {
            PoserJointSliderController panel = s.Manager.mainJointController;
            // With nothing selected, resetting a joint shows message 1 and adds no step.
            s.Lines("click PoserJointSliderController OnClickResetJoint");
            Assert.Equal(s.Manager.GetXmlString(1), s.Manager.toastMessageController.labelMessage.text);
            Assert.Empty(s.Manager.myWorkHitoryList);

            poserModelController model = s.AddFigure(0, 1);
            Transform arm = Joint(model, "Rot_LeftArm");
            Quaternion pose = arm.localRotation;
            s.Lines("tap highlight_LeftArm");
            Assert.True(panel.groupSliders.activeSelf);
            int steps = s.Manager.myWorkHitoryList.Count;

            // A tap at (60, 1800) on screen selects nothing, sets the target to TARGET_NONE and
            // hides the sliders. A reset then shows message 2, leaves the arm and the history
            // unchanged, and the toast panel is visible.
            s.Lines("tap 60 1800");
            Assert.Equal(PoserJointSliderController.TARGET_NONE, panel.curTargetType);
            Assert.False(panel.groupSliders.activeSelf);
            s.Lines("click PoserJointSliderController OnClickResetJoint");
            Assert.Equal(s.Manager.GetXmlString(2), s.Manager.toastMessageController.labelMessage.text);
            Assert.True(s.Manager.toastMessageController.messagePanel.activeSelf);
            Assert.Equal(pose, arm.localRotation);
            Assert.Equal(steps, s.Manager.myWorkHitoryList.Count);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void IconSelectsTheFigureWhoseSliderMoveIsOneUndoStep()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController first = s.AddFigure(), second = s.AddFigure(1, 0);
            Assert.Same(first, s.Manager.curSelectedModel);
            // The second icon is clicked directly, then a frame passes. The cursor mark must move
            // to that figure, and the panel must target the whole model.
            s.Manager.myModels_UISelector.myChildren[1].OnClick();
            s.Lines("frames 1");
            Assert.Same(second, s.Manager.curSelectedModel);
            Assert.Equal(second.transform.position, s.Manager.cursorController.cursorMark.transform.position);
            Assert.Equal(PoserJointSliderController.TARGET_MODEL, s.Manager.mainJointController.curTargetType);

            int steps = s.Manager.myWorkHitoryList.Count;
            // The move is one step. Undo returns the figure to the origin, and redo restores its x
            // to 4 decimal places.
            s.Lines("slider UISlider@sliderMoveX 0.9 30");
            float x = second.transform.position.x;
            Assert.True(x > 0.1f, "moved to " + x);
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);
            s.Lines("click poserMainManager UndoWork");
            Assert.Equal(Vector3.zero, second.transform.position);
            s.Lines("click poserMainManager RedoWork");
            Assert.Equal(x, second.transform.position.x, 4);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void ChangedFigureKeepsItsPlaceAndPoseAndUndoingAnotherKeepsTheNameTag()
    {
        using (var s = PoserSession.Started())
        {
            int id = s.AddFigure(0, 1).uniqueID;
            s.AddFigure(1, 0);
            // Undoing the second figure must leave the first one selected in the list, with its
            // info shown.
            s.Lines("click poserMainManager UndoWork", "frames 1");
            PoserUISelectorController list = s.Manager.myModels_UISelector;
            Assert.Equal(id, list.GetSElectedUniqueID());
            Assert.True(list.curSelectInfo.activeSelf);

            s.Lines("click poserMainManager ChangeHairMaterial 2",
                "click poserMainManager OnClickModelMenu_ChangeModel", "click PoserTapElementController@Item1 OnClickThis", "frames 1");
            poserModelController changed = Assert.Single(s.Manager.myLoadedModelList);
            Assert.Equal(1, changed.modelID);
            Assert.Equal(id, changed.uniqueID);
            Assert.Same(changed, s.Manager.curSelectedModel);
            AssertTurn(new Vector3(0f, 0f, 70f), Joint(changed, "Rot_LeftArm").localRotation);
            Assert.Equal(1, Assert.Single(list.myChildren).Type);
            Assert.Equal("Figure 2", list.labelSelectModelName.text);

            // back to the first body with its colours: the hair's, and the glasses' own
            s.Lines("click poserMainManager UndoWork", "frames 1");
            poserModelController back = Assert.Single(s.Manager.myLoadedModelList);
            Assert.Equal(0, back.modelID);
            Assert.Equal(2, back.materialIndex_Hair);
            // The hair keeps index 2 set before the change, and the glasses keep their own index
            // 0.
            Assert.Equal(0, back.materialIndex_Glasses);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void UnpaidUserGetsThreeFiguresThenTheSelectorTells()
    {
        using (var s = PoserSession.Started())
        {
            // Three figures are added, alternating between bodies 0 and 1. A fourth attempt
            // through main menu 0 and Item0 must keep the count at 3, show message 116, leave the
            // model selector open and not show the start poses.
            for (int i = 0; i < 3; i++)
                s.AddFigure(i % 2, 0);
            s.Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Item0 OnClickThis");
            Assert.Equal(3, s.Manager.myLoadedModelList.Count);
            Assert.Equal(s.Manager.GetXmlString(116), s.Manager.toastMessageController.labelMessage.text);
            Assert.True(s.Manager.myPopupUI_ModelSelector.gameObject.activeSelf);
            Assert.False(s.Manager.StartPoseManager.gameObject.activeSelf);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void LightTurnedWithTheSliderIsOneUndoStep()
    {
        using (var s = PoserSession.Started())
        {
            Transform light = s.Manager.lightDirection.transform;
            Quaternion before = light.localRotation;
            // The light slider must record exactly one history entry, of type changeLight. Undo
            // and redo then move the light between the two recorded rotations.
            s.Lines("click poserMainManager OnClickControlLight", "slider UISlider@sliderRotY 0.1 20");
            Quaternion after = light.localRotation;
            Assert.True(Quaternion.Angle(before, after) > 5f);
            Assert.Equal(poserMainManager.HistoryType.changeLight, Assert.Single(s.Manager.myWorkHitoryList).workType);
            s.Lines("click poserMainManager UndoWork");
            AssertTurn(before, light.localRotation);
            s.Lines("click poserMainManager RedoWork");
            AssertTurn(after, light.localRotation);
            s.AssertNoExceptions();
        }
    }
}
