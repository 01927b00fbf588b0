/*
 * Checks a dragon's wing and foot editors and the finger editor's reset. Each test selects its
 * subject through DragonSelected or FigureWithLeftHandSelected and records joint rotations at
 * rest. It then drives tabs, sliders and buttons with typed lines. Rotations are compared with
 * Near, and myWorkHitoryList.Count before and after an action tells how many undo steps it added.
 * Undo, redo, reset and close are then checked against the recorded rotations.
 */
using UnityEngine;
using Xunit;

// Jobs 27, 28 and 29: the finger editor's reset (its sliders and close are in PropTests), a dragon's wing editor
// and its foot editor, from the start with typed lines through the example's scene.
public class DragonEditorTests
{
    // A dragon from its pack (downloaded first), selected by a tap on its head.
    static PoserDragonController DragonSelected(PoserSession s)
    {
        // AddFromPack(2, 0) is the same pick that gives the dragon in DlcTests. After the tap
        // exactly one dragon must be loaded and it must be curSelectedDragon, which is the dragon
        // the editors below work on.
        s.AddFromPack(2, 0);
        s.Lines("tap highlight_Dragon_Head");
        PoserDragonController dragon = Assert.Single(s.Manager.myLoadedDragonList);
        Assert.Same(dragon, s.Manager.curSelectedDragon);
        return dragon;
    }

    /// <summary>
    /// Allows 0.01 degree, because rotations that come back through undo, mirror or reset are
    /// compared after float arithmetic rather than for exact equality.
    /// </summary>
    static bool Near(Quaternion a, Quaternion b) => Quaternion.Angle(a, b) < 0.01f;

    [Fact]
    public void WingSlidersTurnTheChosenJointMirrorCopiesToTheOtherWingAndUndoRedoStepThrough()
    {
        using (var s = PoserSession.Started())
        {
            PoserDragonController dragon = DragonSelected(s);
            // Wing_L_Finger_1 and Wing_L_Finger_102 lie on the same left-wing finger.
            // Wing_R_Finger_1 is the right-wing joint that the mirror writes to.
            Transform tip = dragon.GetJointAtName("Wing_L_Finger_1").transform, mid = dragon.GetJointAtName("Wing_L_Finger_102").transform;
            Transform otherTip = dragon.GetJointAtName("Wing_R_Finger_1").transform;
            Quaternion rest = tip.localRotation, midRest = mid.localRotation, otherRest = otherTip.localRotation;
            // The count is taken after the dragon has been added and selected, so only the
            // editor's own steps are counted from here on.
            int steps = s.Manager.myWorkHitoryList.Count;

            // After opening with the argument 0, the slider drag turns tip, the Wing_L_Finger_1
            // joint.
            s.Lines("click poserMainManager OnClickOpenWingEdit 0", "slider UISlider@sliderX 0.8 30");
            Assert.True(Quaternion.Angle(rest, tip.localRotation) > 1f);
            Quaternion turned = tip.localRotation;
            // the second joint of the same finger, its own undo step
            s.Lines("click PoserTapElementController@WingJoint1 OnClickThis", "slider UISlider@sliderZ 0.3 30");
            Assert.True(Quaternion.Angle(midRest, mid.localRotation) > 1f);
            Assert.True(Near(turned, tip.localRotation));
            Assert.Equal(steps + 2, s.Manager.myWorkHitoryList.Count);
            // The editor's Undo takes back only the latest step: mid returns to rest and tip stays
            // turned.
            s.Lines("click PoserWingEditManager Undo");
            Assert.True(Near(midRest, mid.localRotation));
            Assert.True(Near(turned, tip.localRotation));

            // the mirror: the right wing's joint takes the left's angles, x and y negated, as one step
            s.Lines("click PoserWingEditManager MirrorWings");
            Vector3 e = tip.localEulerAngles;
            // Worked example: if tip reads Euler (10, 20, 30), the right-wing joint must equal
            // Quaternion.Euler(-10, -20, 30).
            Assert.True(Near(Quaternion.Euler(-e.x, -e.y, e.z), otherTip.localRotation));
            // The first Undo reverts only the mirror and the second reverts tip's drag, so the
            // mirror is a single step. Two Redos must bring back both the drag and the mirror.
            s.Lines("click PoserWingEditManager Undo");
            Assert.True(Near(otherRest, otherTip.localRotation));
            s.Lines("click PoserWingEditManager Undo");
            Assert.True(Near(rest, tip.localRotation));
            s.Lines("click PoserWingEditManager Redo", "click PoserWingEditManager Redo");
            Assert.True(Near(turned, tip.localRotation));
            Assert.False(Near(otherRest, otherTip.localRotation));

            // Closing must hide the wing editor and show underMainMenu again.
            s.Lines("click PoserWingEditManager OnClickClose");
            Assert.False(s.Manager.wingEditManager.gameObject.activeSelf);
            Assert.True(s.Manager.underMainMenu.activeSelf);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void FootSlidersTurnAToeAndItsClawEachReleaseIsAStepAndResetUndoesAsOne()
    {
        using (var s = PoserSession.Started())
        {
            PoserDragonController dragon = DragonSelected(s);
            // the right hind leg's foot, its second tab: toe R_Toe1 and its claw R_Toe11
            Transform toe = dragon.GetJointAtName("R_Toe1").transform, claw = dragon.GetJointAtName("R_Toe11").transform;
            Quaternion toeRest = toe.localRotation, clawRest = claw.localRotation;
            int steps = s.Manager.myWorkHitoryList.Count;

            // Tapping highlight_R_Thigh chooses the right hind leg. The output of the "show" line
            // must then contain the title Foot(Right).
            s.Lines("tap highlight_R_Thigh", "click poserMainManager OnClickOpenDragonFootEdit");
            Assert.Contains("labelTitle: Foot(Right)", s.Lines("show"));
            s.Lines("click PoserTapElementController@ToeGroup1 OnClickThis", "slider UISlider@sliderToeX 0.8 30", "slider UISlider@sliderClaw 0.2 30");
            // With sliderToeX at 0.8, the toe must land within 0.01 degree of Euler(343.82, 0, 0).
            // A change to that slider's range or mapping shows up here.
            Assert.True(Near(Quaternion.Euler(343.82f, 0, 0), toe.localRotation));
            Quaternion toeTurned = toe.localRotation, clawTurned = claw.localRotation;
            Assert.True(Quaternion.Angle(toeRest, toeTurned) > 1f);
            Assert.True(Quaternion.Angle(clawRest, clawTurned) > 1f);
            // The toe drag and the claw drag count as two separate steps.
            Assert.Equal(steps + 2, s.Manager.myWorkHitoryList.Count);

            // reset puts both back as one step; undo gives both their turned angles again
            s.Lines("click DragonFootEditManager Reset");
            Assert.True(Near(toeRest, toe.localRotation) && Near(clawRest, claw.localRotation));
            // The reset adds exactly one step (steps + 3), and one Undo brings back both turned
            // angles.
            Assert.Equal(steps + 3, s.Manager.myWorkHitoryList.Count);
            s.Lines("click DragonFootEditManager Undo");
            Assert.True(Near(toeTurned, toe.localRotation));
            Assert.True(Near(clawTurned, claw.localRotation));

            s.Lines("click DragonFootEditManager OnClickClose");
            Assert.False(s.Manager.dragonFootEditManager.gameObject.activeSelf);
            Assert.True(s.Manager.underMainMenu.activeSelf);
            // The editor's Undo and the main UndoWork step through the same history. With the
            // reset already undone, two more main undos take back the claw and toe drags.
            s.Lines("click poserMainManager UndoWork", "click poserMainManager UndoWork");
            Assert.True(Near(toeRest, toe.localRotation) && Near(clawRest, claw.localRotation));

            // the right front leg opens the _Finger foot
            Transform finger = dragon.GetJointAtName("R_Finger2").transform;
            Quaternion fingerRest = finger.localRotation;
            // The front leg, tapped at highlight_R_UpperArm, gives the same title, and its
            // ToeGroup1 slider turns R_Finger2.
            s.Lines("tap highlight_R_UpperArm", "click poserMainManager OnClickOpenDragonFootEdit");
            Assert.Contains("labelTitle: Foot(Right)", s.Lines("show"));
            s.Lines("click PoserTapElementController@ToeGroup1 OnClickThis", "slider UISlider@sliderToeX 0.8 30");
            Assert.True(Quaternion.Angle(fingerRest, finger.localRotation) > 1f);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void FingerResetPutsTheHandBackToItsPose()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.FigureWithLeftHandSelected();
            // SelectItem 3 applies hand pose 3, which is why curLeftHandPose is expected to be 3
            // after the reset.
            s.Lines("click poserMainManager OnClickOpenHandPosePopup", "click PoserHandPoseAndPropPopupManager SelectItem 3");
            // the middle finger's second joint (index 4), its tab and slider
            Quaternion posed = model.myFingerList[4].transform.localRotation, thumb = model.myFingerList[12].transform.localRotation;
            // The TabFinger_2 tab and its sliderX_2 slider drive myFingerList[4].
            s.Lines("click PoserHandPoseAndPropPopupManager onClickEditFinger", "click PoserTapElementController@TabFinger_2 OnClickThis",
                "slider UISlider@sliderX_2 0.9 10");
            Assert.True(Quaternion.Angle(posed, model.myFingerList[4].transform.localRotation) > 1f);
            Assert.True(Near(thumb, model.myFingerList[12].transform.localRotation));

            // The reset returns the finger to the hand pose's angle, not to identity. It keeps
            // curLeftHandPose at 3 and clears bEdited_LeftHand.
            s.Lines("click PoserFingerEditManager ResetFinger");
            Assert.True(Near(posed, model.myFingerList[4].transform.localRotation));
            Assert.Equal(3, model.curLeftHandPose);
            Assert.False(model.bEdited_LeftHand);
            s.AssertNoExceptions();
        }
    }
}
