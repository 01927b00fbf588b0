using System.Diagnostics;
using System.Globalization;
using GameServer;
using UnityEngine;
using Xunit;

// Jobs 13, 14 and 17: horses, dragons and vehicles from their packs; a missing pack is downloaded from the
// game-server stand-in's /dlc route first; a horse's joint turned through the joint panel, with undo.
public class DlcTests
{
    static readonly string[] toMainScreen =
    {
        "click PoserPrivacyPolicyPopup OnClickCheckAgree", "click PoserPrivacyPolicyPopup OnClickAgree",
        "click PoserStartMenu OnClickStart", "frames 10",
    };

    static PoserSession Started()
    {
        var s = new PoserSession();
        s.Start();
        s.Lines(toMainScreen);
        return s;
    }

    // main menu button 0, the selector's category (1 horse, 2 dragon, 3 vehicle), its item
    static void Pick(PoserSession s, int category, int item)
    {
        s.Lines("click poserMainManager OnClickMainMenuButton 0", "click PoserTapElementController@Category" + category + " OnClickThis",
            "click PoserTapElementController@Item" + item + " OnClickThis");
    }

    // Yes on the download popup, then frames while it stays open (the download runs beside the frames)
    static void Download(PoserSession s)
    {
        s.Lines("click poserPopupController OnClickYes");
        Stopwatch watch = Stopwatch.StartNew();
        while (s.Manager.popupManager.gameObject.activeSelf && watch.Elapsed.TotalSeconds < 20)
            s.Lines("frames 1");
    }

    static string TapOn(Transform joint, string highlight)
    {
        Collider box = null;
        for (int i = 0; i < joint.childCount; i++)
            if (joint.GetChild(i).name == highlight)
                box = joint.GetChild(i).GetComponent<Collider>();
        Vector3 p = Camera.main.WorldToViewportPoint(box.bounds.center);
        return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x * Screen.width, p.y * Screen.height);
    }

    [Fact]
    public void HorseWithItsPackMissingIsDownloadedAddedAndPosedWithUndo()
    {
        using (var s = Started())
        {
            Pick(s, 1, 0);
            poserPopupController popup = s.Manager.popupManager;
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("Download horsepack? (1 MB)", popup.labelDesc.text);
            Assert.Empty(s.Manager.myLoadedHorseList);

            Download(s);
            Assert.False(popup.gameObject.activeSelf);
            Assert.True(File.Exists(Path.Combine(s.DataDir, "horsepack")));
            poserHorseController horse = Assert.Single(s.Manager.myLoadedHorseList);
            Assert.Equal(36, horse.myJointList.Count);
            Assert.Equal(horse.uniqueID, Assert.Single(s.Manager.myModels_UISelector.myChildren).uniqueID);

            // a tap on its right thigh selects the joint; the panel's slider turns it; undo turns it back
            Transform thigh = horse.GetJointAtName("horse_Thigh_right").transform;
            s.Lines(TapOn(thigh, "highlight_Thigh_right"));
            Assert.Same(horse, s.Manager.curSelectedHorse);
            Assert.Equal("horse_Thigh_right", horse.GetSelectedJointName());
            Quaternion rest = thigh.localRotation;
            s.Lines("slider UISlider@sliderRotZ 0.8 30");
            Assert.True(Quaternion.Angle(rest, thigh.localRotation) > 1f);
            s.Lines("click poserMainManager UndoWork");
            Assert.True(Quaternion.Angle(rest, thigh.localRotation) < 0.01f);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void DragonAndVehicleComeFromTheirPacksWhichStayAfterARestartAndArePickedByATap()
    {
        using (var s = Started())
        {
            Pick(s, 2, 0);
            Download(s);
            PoserDragonController dragon = Assert.Single(s.Manager.myLoadedDragonList);
            Assert.Equal(106, dragon.myJointList.Count);
            // undo takes it away, redo builds it again from the pack with the same id
            s.Lines("click poserMainManager UndoWork", "frames 1");
            Assert.Empty(s.Manager.myLoadedDragonList);
            s.Lines("click poserMainManager RedoWork");
            Assert.Equal(dragon.uniqueID, Assert.Single(s.Manager.myLoadedDragonList).uniqueID);

            Pick(s, 3, 1);
            Download(s);
            PoserVehicleController vehicle = Assert.Single(s.Manager.myLoadedVehicleList);
            Assert.Equal(2, vehicle.bikeID);
            Assert.Equal("prefab_vehicle_02(Clone)", vehicle.name);
            Assert.Equal(2, s.Manager.myModels_UISelector.myChildren.Length);
            s.AssertNoExceptions();

            // the packs are in the data folder: after a restart no download is asked for
            s.Start();
            s.Lines(toMainScreen);
            Pick(s, 2, 0);
            Pick(s, 3, 0);
            Assert.False(s.Manager.popupManager.gameObject.activeSelf);
            dragon = Assert.Single(s.Manager.myLoadedDragonList);
            vehicle = Assert.Single(s.Manager.myLoadedVehicleList);
            Assert.Equal(1, vehicle.bikeID);

            // both are picked by a tap on a joint
            s.Lines(TapOn(dragon.GetJointAtName("Dragon_Head").transform, "highlight_Dragon_Head"));
            Assert.Same(dragon, s.Manager.curSelectedDragon);
            Assert.Equal("Dragon_Head", dragon.GetSelectedJointName());
            s.Lines(TapOn(vehicle.GetJointAtName("Wheel_Rear").transform, "highlight_Wheel_Rear"));
            Assert.Same(vehicle, s.Manager.curSelectedVehicle);
            Assert.Equal("Wheel_Rear", vehicle.GetSelectedJointName());
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void PackTheServerLacksLeavesThePopupOpenAndAddsNothing()
    {
        var server = new LocalGameServer { DlcFolder = Path.Combine(Path.GetTempPath(), "poser-no-packs-" + Guid.NewGuid().ToString("N")) };
        string oldUrl = Environment.GetEnvironmentVariable("POSER_SERVER_URL");
        Environment.SetEnvironmentVariable("POSER_SERVER_URL", server.Start());
        try
        {
            using (var s = Started())
            {
                Pick(s, 1, 0);
                s.Lines("click poserPopupController OnClickYes");
                AssetBundleManager bundles = s.Manager.myAssetBundleManager;
                Stopwatch watch = Stopwatch.StartNew();
                while (bundles.curDownloadIndex != DLCAssetIndex.eNone && watch.Elapsed.TotalSeconds < 20)
                    s.Lines("frames 1");
                Assert.True(s.Manager.popupManager.gameObject.activeSelf);
                Assert.False(bundles.isDownloadedAsset(DLCAssetIndex.eHorsePack));

                s.Lines("click poserPopupController OnClickNo", "frames 5");
                Assert.False(s.Manager.popupManager.gameObject.activeSelf);
                Assert.Empty(s.Manager.myLoadedHorseList);
                Assert.False(File.Exists(Path.Combine(s.DataDir, "horsepack")));
                s.AssertNoExceptions();
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("POSER_SERVER_URL", oldUrl);
            server.Stop();
        }
    }
}
