/*
 * Drives the animation preview by sending typed click and frames lines to a PoserSession, then
 * checks joint rotations. Pose takes snapshots that AssertPose compares by index, and Euler reads
 * single joints by name. The first test covers accept, undo and cancel on a human figure and
 * counts undo history entries. The second plays a horse clip and checks that cancel restores the
 * joints and shows again the vehicle that the layer hid. Both tests end with AssertNoExceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Job 36: the animation preview, from the start with typed lines through the example's scene.
public class AnimationTests
{
    /// <summary>
    /// Snapshots each main joint's local rotation in myJointsList order so that AssertPose can
    /// compare by index; child joints are left out.
    /// </summary>
    static Quaternion[] Pose(poserModelController model) => model.myJointsList.Select(j => j.transform.localRotation).ToArray();

    /// <summary>
    /// Every joint must be within 0.01 degrees of its snapshot, and expected must not be longer
    /// than the current joint list.
    /// </summary>
    static void AssertPose(Quaternion[] expected, poserModelController model)
    {
        Quaternion[] now = Pose(model);
        for (int i = 0; i < expected.Length; i++)
            Assert.True(Quaternion.Angle(expected[i], now[i]) < 0.01f, model.myJointsList[i].name + " has turned");
    }

    /// <summary>
    /// Searches the main and child joints together; Single throws unless exactly one joint has that
    /// name, so a missing or duplicated name fails the test.
    /// </summary>
    static Vector3 Euler(poserModelController model, string joint) =>
        model.myJointsList.Concat(model.myChildJointList).Single(j => j.name == joint).transform.localEulerAngles;

    [Fact]
    public void AcceptedClipTurnsTheJointsWithOneUndoStepAndCancelLeavesThemAsBefore()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure();
            Quaternion[] before = Pose(model);
            // History length before any animation, used to show that accepting adds exactly one
            // entry.
            int steps = s.Manager.myWorkHitoryList.Count;

            // the human animation pack comes first, from the DLC route of the game-server stand-in
            s.Lines("click poserMainManager OnClickOpenAnimationPopup");
            s.Download();
            Assert.True(s.Manager.myAnimPopup.gameObject.activeInHierarchy);
            Assert.False(s.Manager.groupLayer1.activeSelf);

            // the first tab's second clip bows: spine 40 and head 15 degrees about x after a second
            s.Lines("click PoserAnimationPresetPopup SelectItem 1", "frames 90", "click PoserAnimationPresetPopup OnClickClose");
            // After 90 frames, closing the preset popup leaves the animation layer's control panel
            // up, waiting for accept or cancel.
            Assert.True(s.Manager.groupLayer3.GetComponent<PoserAnimationManager>().controlPanel.activeSelf);
            s.Lines("click PoserAnimationManager OnClickAccept");
            Assert.True(s.Manager.groupLayer1.activeSelf);
            Assert.False(s.Manager.groupLayer3.activeSelf);
            // Precision 2 rounds both sides to two decimals, so the end pose must match the clip's
            // angles to about 0.005 degrees.
            Assert.Equal(40f, Euler(model, "Rot_Spine").x, 2);
            Assert.Equal(15f, Euler(model, "Rot_Head").x, 2);
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);

            s.Lines("click poserMainManager UndoWork");
            AssertPose(before, model);

            // again (the pack is loaded now): a wave played, then cancelled
            s.Lines("click poserMainManager OnClickOpenAnimationPopup", "click PoserAnimationPresetPopup SelectItem 0", "frames 40");
            // After 40 frames the wave is still playing, so the right arm's z angle has moved off
            // zero.
            Assert.NotEqual(0f, Euler(model, "RightArm").z);
            s.Lines("click PoserAnimationPresetPopup OnClickClose", "click PoserAnimationManager OnClickCancel");
            // Cancel restores the pose and adds no history entry: even after the undo above, the
            // count is still steps + 1.
            AssertPose(before, model);
            Assert.Equal(0f, Euler(model, "RightArm").z);
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);
            s.AssertNoExceptions();
        }
    }

    // A horse's clips come with the horse pack alone, and closing the layer shows the vehicle it hid.
    [Fact]
    public void HorseClipNeedsOnlyTheHorsePackAndClosingShowsTheVehicleAgain()
    {
        // The horse and bicycle packs are loaded at start, and no human figure is added.
        using (var s = PoserSession.Started("horsepack", "bicyclepack"))
        {
            s.Pick(3, 0);
            s.Pick(1, 0);
            s.Lines("click PoserUISelectorController OnClickElement 2 0", "click poserMainManager OnClickOpenAnimationPopup");
            // Assert.Single returns the list's element and requires that there is exactly one
            // horse and exactly one vehicle.
            poserHorseController horse = Assert.Single(s.Manager.myLoadedHorseList);
            PoserVehicleController vehicle = Assert.Single(s.Manager.myLoadedVehicleList);
            Assert.True(s.Manager.groupLayer3.activeSelf);
            Assert.False(vehicle.gameObject.activeSelf);
            PoserPosePackUI tab = s.Manager.myAnimPopup.gridTab.GetComponentInChildren<PoserPosePackUI>();
            Assert.True(tab.selectedSprite.activeSelf);
            // the list rebuilt while open keeps the horse's tab
            int category = tab._index;
            // Rebuilding the list while it is open must leave exactly one tab, with the same
            // category index and still selected.
            s.Lines("click PoserAnimationPresetPopup RefreshList");
            tab = Assert.Single(s.Manager.myAnimPopup.gridTab.GetComponentsInChildren<PoserPosePackUI>());
            Assert.Equal(category, tab._index);
            Assert.True(tab.selectedSprite.activeSelf);

            Vector3[] before = horse.myJointList.Select(j => j.transform.localEulerAngles).ToArray();
            s.Lines("click PoserAnimationPresetPopup SelectItem 0", "frames 90");
            Assert.Equal(35f, horse.myJointList[0].transform.localEulerAngles.z, 2);
            s.Lines("click PoserAnimationPresetPopup OnClickClose", "click PoserAnimationManager OnClickCancel");
            // Exact equality of the Euler arrays: cancel must put back the stored angles
            // themselves, not merely values close to them.
            Assert.Equal(before, horse.myJointList.Select(j => j.transform.localEulerAngles).ToArray());
            Assert.True(vehicle.gameObject.activeSelf);
            s.AssertNoExceptions();
        }
    }
}
