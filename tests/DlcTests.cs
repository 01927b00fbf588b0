/*
 * Checks the horse, dragon, vehicle and costume figure that come from downloadable packs. Each
 * test starts a PoserSession in a using block, so it is disposed even when an assert fails. A test
 * picks an entry by two numbers, answers the download popup, then checks the manager's loaded
 * lists, the icon selector and the data folder, and ends with AssertNoExceptions. The third test
 * sets POSER_SERVER_URL to a LocalGameServer whose DlcFolder is a new, empty temporary path; its
 * finally block restores the old value and stops the server.
 */
using System.Diagnostics;
using GameServer;
using UnityEngine;
using Xunit;

// Jobs 10, 13, 14 and 17: horses, dragons, vehicles and costume figures from their packs; a missing pack is
// downloaded from the game-server stand-in's /dlc route first; a horse's joint turned through the joint panel, with undo.
public class DlcTests
{
    [Fact]
    public void HorseWithItsPackMissingIsDownloadedAddedAndPosedWithUndo()
    {
        using (var s = PoserSession.Started())
        {
            // Before any download the popup must be open and no horse loaded. The label text is
            // compared exactly, so any change to the popup's wording breaks this test.
            s.Pick(1, 0);
            poserPopupController popup = s.Manager.popupManager;
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("Download horsepack? (1 MB)", popup.labelDesc.text);
            Assert.Empty(s.Manager.myLoadedHorseList);

            // After Download the popup must be closed and a file named horsepack must exist in
            // s.DataDir. There must be exactly one horse, with 36 joints, and one icon carrying
            // that horse's uniqueID.
            s.Download();
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(File.Exists(Path.Combine(s.DataDir, "horsepack")));
            poserHorseController horse = Assert.Single(s.Manager.myLoadedHorseList);
            Assert.Equal(36, horse.myJointList.Count);
            Assert.Equal(horse.uniqueID, Assert.Single(s.Manager.myModels_UISelector.myChildren).uniqueID);

            // a tap on its right thigh selects the joint; the panel's slider turns it; undo turns it back
            Transform thigh = horse.GetJointAtName("horse_Thigh_right").transform;
            // The tap line names the highlight object, while the selected joint's name has the
            // "horse_" prefix. The asserts below tie the two together.
            s.Lines("tap highlight_Thigh_right");
            Assert.Same(horse, s.Manager.curSelectedHorse);
            Assert.Equal("horse_Thigh_right", horse.GetSelectedJointName());
            Quaternion rest = thigh.localRotation;
            // Only the size of the turn matters here: more than 1 degree after the drag, and
            // within 0.01 degree of rest after UndoWork.
            s.Lines("slider UISlider@sliderRotZ 0.8 30");
            Assert.True(Quaternion.Angle(rest, thigh.localRotation) > 1f);
            s.Lines("click poserMainManager UndoWork");
            Assert.True(Quaternion.Angle(rest, thigh.localRotation) < 0.01f);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void DragonVehicleAndCostumeFigureComeFromTheirPacksWhichStayAfterARestartAndArePickedByATap()
    {
        // The costume figure further down is picked with no Download call, so this test depends on
        // the argument to Started making costumemodels1 available.
        using (var s = PoserSession.Started("costumemodels1"))
        {
            s.Pick(2, 0);
            s.Download();
            PoserDragonController dragon = Assert.Single(s.Manager.myLoadedDragonList);
            Assert.Equal(106, dragon.myJointList.Count);
            // undo takes it away, redo builds it again from the pack with the same id
            s.Lines("click poserMainManager UndoWork", "frames 1");
            Assert.Empty(s.Manager.myLoadedDragonList);
            s.Lines("click poserMainManager RedoWork");
            Assert.Equal(dragon.uniqueID, Assert.Single(s.Manager.myLoadedDragonList).uniqueID);

            // Pick(3, 1) gives bikeID 2 and a prefab_vehicle_02 clone, and after the restart
            // Pick(3, 0) gives bikeID 1. The second number therefore chooses the vehicle.
            s.Pick(3, 1);
            s.Download();
            PoserVehicleController vehicle = Assert.Single(s.Manager.myLoadedVehicleList);
            Assert.Equal(2, vehicle.bikeID);
            Assert.Equal("prefab_vehicle_02(Clone)", vehicle.name);
            // Two icons are expected, one for the dragon and one for the vehicle.
            Assert.Equal(2, s.Manager.myModels_UISelector.myChildren.Length);
            s.AssertNoExceptions();

            // the packs are in the data folder: after a restart no download is asked for
            s.StartToMainScreen();
            s.Pick(2, 0);
            s.Pick(3, 0);
            Assert.False(s.Manager.popupManager.gameObject.activeSelf);
            dragon = Assert.Single(s.Manager.myLoadedDragonList);
            vehicle = Assert.Single(s.Manager.myLoadedVehicleList);
            Assert.Equal(1, vehicle.bikeID);

            // both are picked by a tap on a joint
            s.Lines("tap highlight_Dragon_Head");
            Assert.Same(dragon, s.Manager.curSelectedDragon);
            Assert.Equal("Dragon_Head", dragon.GetSelectedJointName());
            s.Lines("tap highlight_Wheel_Rear");
            Assert.Same(vehicle, s.Manager.curSelectedVehicle);
            Assert.Equal("Wheel_Rear", vehicle.GetSelectedJointName());

            // a costume figure from its pack, already in the data folder, wears the pack's colours
            s.Pick(0, 18);
            s.Lines("click StartPoseElementController@StartPose1 OnClickThis");
            poserModelController model = Assert.Single(s.Manager.myLoadedModelList);
            Assert.True(model.isCostumeModel);
            // The expected colours are read by name from the materials in the downloaded bundle
            // itself. The body's costume material sits at index MaterialArry_Costume and the
            // suit's at index 0.
            AssetBundle pack = s.Manager.myDownloadedBundle[(int)DLCAssetIndex.eCostumeModels1];
            Assert.Equal(((Material)pack.LoadAsset("femalesuperherocasual_00")).GetColor("_Color"),
                model.bodyRenderer.materials[model.MaterialArry_Costume].GetColor("_Color"));
            Assert.Equal(((Material)pack.LoadAsset("femalesuperherocasualjacket_00")).GetColor("_Color"), model.suitRenderer.materials[0].GetColor("_Color"));
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void PackTheServerLacksLeavesThePopupOpenAndAddsNothing()
    {
        // The "N" format Guid gives each run its own folder name, and the folder holds no packs.
        var server = new LocalGameServer { DlcFolder = Path.Combine(Path.GetTempPath(), "poser-no-packs-" + Guid.NewGuid().ToString("N")) };
        string oldUrl = Environment.GetEnvironmentVariable("POSER_SERVER_URL");
        // Start's return value becomes the URL. It is set before Started is called, and it stays
        // set for the whole session.
        Environment.SetEnvironmentVariable("POSER_SERVER_URL", server.Start());
        try
        {
            using (var s = PoserSession.Started())
            {
                s.Pick(1, 0);
                s.Lines("click poserPopupController OnClickYes");
                AssetBundleManager bundles = s.Manager.myAssetBundleManager;
                // Frames pass until curDownloadIndex is back at eNone, with a 20 second limit so a
                // download that never ends cannot hang the test. The asserts after the loop run in
                // either case.
                Stopwatch watch = Stopwatch.StartNew();
                while (bundles.curDownloadIndex != DLCAssetIndex.eNone && watch.Elapsed.TotalSeconds < 20)
                    s.Lines("frames 1");
                // A failed download must leave the popup open and must not mark eHorsePack as
                // downloaded.
                Assert.True(s.Manager.popupManager.gameObject.activeSelf);
                Assert.False(bundles.isDownloadedAsset(DLCAssetIndex.eHorsePack));

                // After OnClickNo and five frames the popup is closed, no horse is added and no
                // horsepack file is written.
                s.Lines("click poserPopupController OnClickNo", "frames 5");
                Assert.False(s.Manager.popupManager.gameObject.activeSelf);
                Assert.Empty(s.Manager.myLoadedHorseList);
                Assert.False(File.Exists(Path.Combine(s.DataDir, "horsepack")));
                s.AssertNoExceptions();
            }
        }
        finally
        {
            // Restoring the variable in finally means a failure in this test still leaves the old
            // URL in place for later tests.
            Environment.SetEnvironmentVariable("POSER_SERVER_URL", oldUrl);
            server.Stop();
        }
    }
}
