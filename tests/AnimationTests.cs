using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Job 36: the animation preview, from the start with typed lines through the example's scene.
public class AnimationTests
{
    static PoserSession Started()
    {
        var s = new PoserSession();
        s.Start();
        s.Lines("click PoserPrivacyPolicyPopup OnClickCheckAgree", "click PoserPrivacyPolicyPopup OnClickAgree",
            "click PoserStartMenu OnClickStart", "frames 10");
        return s;
    }

    static Quaternion[] Pose(poserModelController model) => model.myJointsList.Select(j => j.transform.localRotation).ToArray();

    static void AssertPose(Quaternion[] expected, poserModelController model)
    {
        Quaternion[] now = Pose(model);
        for (int i = 0; i < expected.Length; i++)
            Assert.True(Quaternion.Angle(expected[i], now[i]) < 0.01f, model.myJointsList[i].name + " has turned");
    }

    static Vector3 Euler(poserModelController model, string joint) =>
        model.myJointsList.Concat(model.myChildJointList).Single(j => j.name == joint).transform.localEulerAngles;

    [Fact]
    public void AcceptedClipTurnsTheJointsWithOneUndoStepAndCancelLeavesThemAsBefore()
    {
        using (var s = Started())
        {
            s.Lines("click poserMainManager OnClickMainMenuButton 0", "click poserLoadModelPopupController OnClickItem 0",
                "click poserPopupStartPoseManager OnClickChild 0", "frames 2");
            poserModelController model = Assert.Single(s.Manager.myLoadedModelList);
            Quaternion[] before = Pose(model);
            int steps = s.Manager.myWorkHitoryList.Count;

            // the human animation pack comes first, from the DLC route of the game-server stand-in
            s.Lines("click poserMainManager OnClickOpenAnimationPopup", "click poserPopupController OnClickYes");
            Stopwatch watch = Stopwatch.StartNew();
            while (!s.Manager.groupLayer3.activeSelf && watch.Elapsed.TotalSeconds < 20)
            {
                Thread.Sleep(10);
                s.Lines("frames 1");
            }
            Assert.True(s.Manager.myAnimPopup.gameObject.activeInHierarchy);
            Assert.False(s.Manager.groupLayer1.activeSelf);

            // the first tab's second clip bows: spine 40 and head 15 degrees about x after a second
            s.Lines("click PoserAnimationPresetPopup SelectItem 1", "frames 90", "click PoserAnimationPresetPopup OnClickClose");
            Assert.True(s.Manager.groupLayer3.GetComponent<PoserAnimationManager>().controlPanel.activeSelf);
            s.Lines("click PoserAnimationManager OnClickAccept");
            Assert.True(s.Manager.groupLayer1.activeSelf);
            Assert.False(s.Manager.groupLayer3.activeSelf);
            Assert.Equal(40f, Euler(model, "Rot_Spine").x, 2);
            Assert.Equal(15f, Euler(model, "Rot_Head").x, 2);
            Assert.Equal(steps + 1, s.Manager.myWorkHitoryList.Count);

            s.Lines("click poserMainManager UndoWork");
            AssertPose(before, model);

            // again (the pack is loaded now): a wave played, then cancelled
            s.Lines("click poserMainManager OnClickOpenAnimationPopup", "click PoserAnimationPresetPopup SelectItem 0", "frames 40");
            Assert.NotEqual(0f, Euler(model, "RightArm").z);
            s.Lines("click PoserAnimationPresetPopup OnClickClose", "click PoserAnimationManager OnClickCancel");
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
        using (var s = Started())
        {
            Directory.CreateDirectory(s.DataDir);
            foreach (string pack in new[] { "horsepack", "bicyclepack" })
                File.Copy(Path.Combine(System.AppContext.BaseDirectory, "AssetBundles", pack), Path.Combine(s.DataDir, pack));
            s.Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Category3 OnClickThis",
                "click PoserTapElementController@Item0 OnClickThis", "click poserMainManager OnClickMainMenuButton 0",
                "click PoserTapElementController@Category1 OnClickThis", "click PoserTapElementController@Item0 OnClickThis",
                "click PoserUISelectorController OnClickElement 2 0", "click poserMainManager OnClickOpenAnimationPopup");
            poserHorseController horse = Assert.Single(s.Manager.myLoadedHorseList);
            PoserVehicleController vehicle = Assert.Single(s.Manager.myLoadedVehicleList);
            Assert.True(s.Manager.groupLayer3.activeSelf);
            Assert.False(vehicle.gameObject.activeSelf);
            Assert.True(s.Manager.myAnimPopup.gridTab.GetComponentInChildren<PoserPosePackUI>().selectedSprite.activeSelf);

            Vector3[] before = horse.myJointList.Select(j => j.transform.localEulerAngles).ToArray();
            s.Lines("click PoserAnimationPresetPopup SelectItem 0", "frames 90");
            Assert.Equal(35f, horse.myJointList[0].transform.localEulerAngles.z, 2);
            s.Lines("click PoserAnimationPresetPopup OnClickClose", "click PoserAnimationManager OnClickCancel");
            Assert.Equal(before, horse.myJointList.Select(j => j.transform.localEulerAngles).ToArray());
            Assert.True(vehicle.gameObject.activeSelf);
            s.AssertNoExceptions();
        }
    }
}
