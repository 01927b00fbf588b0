/*
 * The presets are opened through typed lines, and their effect is read straight from the joints.
 * AssertTurns compares rotations by angle, so the same turn written with different Euler values
 * still matches, and AssertPose walks the model's joints against a preset's list by index. The
 * tests check that a pick becomes one undo step only when the popup closes, and which presets an
 * unpaid user may apply. They also cover horse stirrups, the dragon's pack tab, the timed
 * promotion cycle, and that the authoring helper's Init can run twice without changing its lists.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Jobs 25, 46 and 48: body-pose presets for a figure, a horse and a dragon with their locks, the promotion view that
// applies presets in turn, and the preset authoring helper's joint collection.
public class PresetTests
{
    const string Popup = "click poserModelPresetLoadPopupManager ";

    /// <summary>
    /// Returns the preset component at that index in the given body-preset tab's children. The
    /// tests check a SelectItem n line against child n.
    /// </summary>
    static RenewalPoserPresetController Preset(PoserSession s, int tab, int index) => s.Manager.BodyPresetCategory[tab]
        .GetComponent<poserBodyPresetGorupController>().myChildrenPose[index].GetComponent<RenewalPoserPresetController>();

    /// <summary>
    /// The angle between the quaternions must be under 0.1 degrees; Euler vectors are not compared,
    /// because they can differ for the same turn. On failure the message shows both the expected
    /// and the actual angles.
    /// </summary>
    static void AssertTurns(Vector3 euler, Transform joint) =>
        Assert.True(Quaternion.Angle(Quaternion.Euler(euler), joint.localRotation) < 0.1f, euler + " vs " + joint.localEulerAngles);

    /// <summary>
    /// A null pose stands for the rest pose, with every joint at zero rotation. The preset's joint
    /// list is indexed in the model's joint order and must be at least as long as it.
    /// </summary>
    static void AssertPose(RenewalPoserPresetController pose, poserModelController model)
    {
        for (int i = 0; i < model.myJointsList.Count; i++)
            AssertTurns(pose == null ? Vector3.zero : pose.myJointList[i], model.myJointsList[i].transform);
    }

    [Fact]
    public void PickedFigurePresetIsAcceptedAsOneUndoStepAndAutosaved()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure();
            int steps = s.Manager.myWorkHitoryList.Count;
            // Item 2 and then item 5 are picked: only the last pick stays on the figure, and no
            // history step is made while the popup is open.
            s.Lines("click poserMainManager OnClickOpenModelPresetPopup", Popup + "SelectItem 2", Popup + "SelectItem 5");
            AssertPose(Preset(s, 0, 5), model);
            Assert.Equal(1, model.curLeftHandPose);
            Assert.Equal(steps, s.Manager.myWorkHitoryList.Count);

            s.Lines(Popup + "onClickClose");
            Assert.False(s.Manager.modelPosePopupManager.gameObject.activeSelf);
            // Closing commits the pick as one step and autosaves it. Joint 14's stored rotation
            // must match the preset within 1e-4.
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);
            Assert.True(Vector3.Distance(Preset(s, 0, 5).myJointList[14], ObscuredPrefs.GetVector3("-1_0_model_mainjoint_14_rot", Vector3.zero)) < 1e-4f);

            // Undo and redo move the whole preset, hand pose included, as that one step.
            s.Lines("click poserMainManager UndoWork");
            AssertPose(null, model);
            Assert.Equal(0, model.curLeftHandPose);
            s.Lines("click poserMainManager RedoWork");
            AssertPose(Preset(s, 0, 5), model);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void UnpaidUserIsRefusedProOnlyPresetsAndLockedOnesUntilAnAdIsWatched()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure();
            int steps = s.Manager.myWorkHitoryList.Count;
            // Item 14 is refused. A rewarded video finished without being requested must not start
            // the free time.
            s.Lines("click poserMainManager OnClickOpenModelPresetPopup", Popup + "SelectItem 14");
            AssertPose(null, model);
            // no ad was asked for: finishing one grants nothing
            Services.Ads.FinishRewardedVideo();
            Assert.True(s.Manager.FreeModeRemainTime_MainPresetAndProps() <= 0f);

            s.Lines(Popup + "SelectItem 8");
            AssertPose(null, model);
            // Item 8 was refused at first; once an asked-for ad is finished, the free time opens
            // and the same pick applies.
            Services.Ads.FinishRewardedVideo();
            Assert.True(s.Manager.FreeModeRemainTime_MainPresetAndProps() > 0f);
            s.Lines(Popup + "SelectItem 8");
            AssertPose(Preset(s, 0, 8), model);
            // Item 14 is still refused during the free time, so item 8's pose stays and the close
            // adds only one step.
            s.Lines(Popup + "SelectItem 14", Popup + "onClickClose");
            AssertPose(Preset(s, 0, 8), model);
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void HorsePresetTurnsItsJointsAndStirrupsAndUndoPutsThemBack()
    {
        using (var s = PoserSession.Started())
        {
            s.AddFromPack(1, 0);
            poserHorseController horse = Assert.Single(s.Manager.myLoadedHorseList);
            Transform stirrup = horse.GetStirrupJoint(0).transform;
            Vector3 rest = stirrup.localPosition;

            // The horse is selected by category 2 and its id before the popup opens, so the popup
            // works on the horse and not on a figure.
            s.Lines("click PoserUISelectorController OnClickElement 2 " + horse.uniqueID, "click poserMainManager OnClickOpenModelPresetPopup",
                Popup + "SelectItem 1", Popup + "onClickClose");
            PresetHorseController pose = s.Manager.AnimalPresetCategory[0].GetComponent<poserBodyPresetGorupController>()
                .myChildrenPose[1].GetComponent<PresetHorseController>();
            for (int i = 0; i < horse.myJointList.Count; i++)
                AssertTurns(pose.listJoints[i], horse.myJointList[i].transform);
            Assert.Equal(pose.StirrupPositionLeft, stirrup.localPosition);

            s.Lines("click poserMainManager UndoWork");
            for (int i = 0; i < horse.myJointList.Count; i++)
                AssertTurns(Vector3.zero, horse.myJointList[i].transform);
            Assert.Equal(rest, stirrup.localPosition);
            // Undo must also leave the stirrup's scale at one, not only put its position back.
            Assert.Equal(Vector3.one, stirrup.localScale);
            s.AssertNoExceptions();
        }
    }

    // The dragon's single pack is the category its tabs come from, and shows as chosen.
    [Fact]
    public void DragonPresetPopupMarksTheDragonPack()
    {
        using (var s = PoserSession.Started("dragonpack"))
        {
            s.Pick(2, 0);
            PoserDragonController dragon = Assert.Single(s.Manager.myLoadedDragonList);
            s.Lines("click PoserUISelectorController OnClickElement 3 " + dragon.uniqueID, "click poserMainManager OnClickOpenModelPresetPopup");
            PoserPosePackUI pack = Assert.Single(s.Manager.modelPosePopupManager.myCategoryList);
            // Index 2 is the dragon category, as in the Pick(2, 0) above.
            Assert.Equal(2, pack._index);
            Assert.True(pack.selectedSprite.activeSelf);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void PromotionViewAppliesThePresetsInTurnOverAndOver()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure();
            var promotion = model.gameObject.AddComponent<Promotion_Model_Preset_Controller>();
            promotion._targetPresetCategory = 2;
            s.Manager.isPromotionDebug = true;
            // a pose every 3 s, one-second frames: presets 0, 1, 2, then 0 again
            EngineHost.RunFrames(4, 1f);
            AssertPose(Preset(s, 2, 0), model);
            EngineHost.RunFrames(8, 1f);
            AssertPose(Preset(s, 2, 2), model);
            EngineHost.RunFrames(4, 1f);
            AssertPose(Preset(s, 2, 0), model);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void PresetAuthoringCollectsTheFigureJointsInTheModelsOrderAgainAndAgain()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure();
            var author = model.gameObject.AddComponent<PoserModelPresetController>();
            author.Rot_Hip = model.RootHip;
            // Init is called twice: after the second call the lists must still equal the model's
            // lists in order, so a rerun must not append to them.
            s.Scene.Fill(author);
            author.Init();
            author.Init();
            Assert.Equal(model.myJointsList, author.myJoints);
            Assert.Equal(model.mySubJointList, author.myTwistJoints);
            Assert.Equal(model.myFingerList, author.myFingerJoints);
            s.AssertNoExceptions();
        }
    }
}
