/*
 * Drives a started session with typed command lines to save scenes into slots, restart to the main
 * screen and load them back. It then checks that figures, joints, props, camera, light and pack
 * items match what was recorded before the save. The helpers build the click sequences for the
 * save and load popups, so each test only picks a slot. Other tests cover the overwrite and delete
 * prompts, locked slots above three, autosave on pause, and screenshot and share files read from
 * the session's data directory. Every test ends by asserting that no exceptions occurred.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using Shots = AlmostEngine.Screenshot.ScreenshotManager;

// Jobs 37-42: save to a slot, load it after a restart, delete a slot, autosave, screenshots and sharing;
// from the start with typed lines through the example's scene.
public class ProjectTests
{
    /// <summary>
    /// Yes answers whichever confirm popup is open. Prop picks item 1 of the prop popup's current
    /// tab, so object mode must be opened before it.
    /// </summary>
    const string Yes = "click poserPopupController OnClickYes", Prop = "click PoserMainPropPopupManager SelectItem 1";

    /// <summary>
    /// The slot element is addressed by its object name with the index appended, e.g. Slot(0)
    /// targets poserSaveSlotElementController@Slot0.
    /// </summary>
    static string Slot(int slot) => "click poserSaveSlotElementController@Slot" + slot + " OnClickSelected";

    /// <summary>
    /// Opens the save popup, selects the slot, saves and closes. It answers no confirm popup, so on
    /// an occupied slot the save stops at the overwrite question, as the overwrite test shows.
    /// </summary>
    static void SaveTo(PoserSession s, int slot) => s.Lines("click poserMainManager OnClickSaveProject", Slot(slot),
        "click PoserSaveLoadPopupManager OnClickSaveSelectedSlot", "click PoserSaveLoadPopupManager OnClickClose");

    /// <summary>
    /// The load asks for confirmation, which is answered here with Yes.
    /// </summary>
    static void LoadFrom(PoserSession s, int slot) => s.Lines("click poserMainManager OnClickLoadProject", Slot(slot),
        "click PoserSaveLoadPopupManager OnClickLoadSelectedSlot", Yes);

    /// <summary>
    /// Passes when the difference is under 0.01, so float drift through save and reload is allowed.
    /// Euler angles must come back in the same 0..360 wrap, because 359.999 against 0.0 differs by
    /// almost 360.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " vs " + actual);

    [Fact]
    public void SavedFigureAndPropComeBackAfterARestart()
    {
        using (var s = PoserSession.Started())
        {
            poserModelController model = s.AddFigure(1, 2);
            // The figure is moved along X, then the left forearm is selected and rotated, and a
            // prop is placed from tab 1, so the scene differs from its start values before the
            // save.
            s.Lines("click poserTabElementController OnClick", "slider UISlider@sliderMoveX 0.9 30",
                "tap highlight_LeftForeArm", "slider UISlider@sliderRotZ 0.2 30",
                "click poserMainManager OnClickOpenObjectMode", "click PoserMainPropPopupManager OnClickTap 1", Prop);
            // Joint angles are recorded in list order, and the reload check pairs them by index,
            // so the joint list order must be the same after a load.
            Vector3[] joints = model.myJointsList.Select(j => j.transform.localEulerAngles).ToArray();
            Vector3 place = model.transform.position, propPlace = s.Manager.myLoadedPropList[0].transform.position;
            // Index 15 must be off its zero angles, otherwise the per-joint comparison after
            // reload would not show that a pose was restored.
            Assert.NotEqual(Vector3.zero, joints[15]);
            SaveTo(s, 0);
            // The slot's thumbnail is captured at save time and must be 170 pixels wide.
            Assert.Equal(170, s.Manager.mySaveLoadPopup.myChildren[0].myThumbnail.mainTexture.width);

            // Restarting empties the scene, so any model present after the load can only come from
            // slot 0.
            s.StartToMainScreen();
            Assert.Empty(s.Manager.myLoadedModelList);
            LoadFrom(s, 0);
            model = Assert.Single(s.Manager.myLoadedModelList);
            Assert.Equal(1, model.modelID);
            Assert.Equal(place, model.transform.position);
            for (int i = 0; i < joints.Length; i++)
                Near(joints[i], model.myJointsList[i].transform.localEulerAngles);
            poserPropController prop = Assert.Single(s.Manager.myLoadedPropList);
            Assert.Equal("prefab_Props_Normal_01(Clone)", prop.name);
            Assert.Equal(propPlace, prop.transform.position);
            // After the load the selector list must be rebuilt with two entries.
            Assert.Equal(2, s.Manager.myModels_UISelector.myChildren.Length);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void CameraItsTargetAndTheLightComeBackWithTheScene()
    {
        using (var s = PoserSession.Started())
        {
            // The double-click on the tab and the drag change the camera's pose and orbit pivot,
            // and the light is rotated, so all three leave their start values before the save.
            s.Lines("click poserMainManager OnClickOpenObjectMode", Prop, "click poserTabElementController OnDoubleClick",
                "drag 100 300 300 350", "click poserMainManager OnClickControlLight", "slider UISlider@sliderRotY 0.8 30");
            Transform camera = Camera.main.transform;
            Vector3 at = camera.position, looking = camera.eulerAngles, pivot = s.Manager.gestureCameraConroller.OrbitTarget.position;
            Vector3 light = s.Manager.lightDirection.transform.localEulerAngles;
            // A pivot still at the origin would make the pivot check after reload meaningless.
            Assert.NotEqual(Vector3.zero, pivot);
            SaveTo(s, 2);

            s.StartToMainScreen();
            LoadFrom(s, 2);
            // Camera position, angles, pivot and light angles pass through the save data as
            // floats, so they are compared with Near and not with exact equality.
            Near(at, Camera.main.transform.position);
            Near(looking, Camera.main.transform.eulerAngles);
            Near(pivot, s.Manager.gestureCameraConroller.OrbitTarget.position);
            Near(light, s.Manager.lightDirection.transform.localEulerAngles);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void HorseDragonAndVehicleComeBackAndTheHorseKeepsBothStirrups()
    {
        using (var s = PoserSession.Started())
        {
            s.AddFigure(1, 2);
            s.AddFromPack(1, 0);
            poserHorseController horse = Assert.Single(s.Manager.myLoadedHorseList);
            // Only the right stirrup is scaled, so after reload the left one must stay at scale
            // one and the right one must keep its recorded value.
            s.Lines("tap highlight_StirrUp_right", "slider UISlider@sliderScale 0.9 30");
            Vector3 right = horse.GetStirrupScale(1);
            Assert.NotEqual(Vector3.one, right);
            s.AddFromPack(2, 0);
            s.AddFromPack(3, 1);
            SaveTo(s, 1);

            // loading with the dragon selected brings back the figure too
            s.Lines("tap highlight_Dragon_Head");
            LoadFrom(s, 1);
            // The load replaces the scene rather than adding to it: one figure and one dragon, not
            // two of each.
            Assert.Single(s.Manager.myLoadedModelList);
            Assert.Single(s.Manager.myLoadedDragonList);
            s.AssertNoExceptions();

            // without the horse pack (as on another device) the load downloads it first
            File.Delete(Path.Combine(s.DataDir, "horsepack"));
            s.StartToMainScreen();
            LoadFrom(s, 1);
            // With the pack file gone, the load stops at a download prompt that names the pack and
            // its size. Download completes it, and the load then goes on.
            Assert.Equal("Download horsepack? (1 MB)", s.Manager.popupManager.labelDesc.text);
            s.Download();
            horse = Assert.Single(s.Manager.myLoadedHorseList);
            Assert.Single(s.Manager.myLoadedDragonList);
            // The vehicle must come back with bike ID 2.
            Assert.Equal(2, Assert.Single(s.Manager.myLoadedVehicleList).bikeID);
            Near(Vector3.one, horse.GetStirrupScale(0));
            Near(right, horse.GetStirrupScale(1));
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void SavingOverAsksDeletedSlotIsEmptyAndSlotsAboveThreeOfferNoSaveUnpaid()
    {
        using (var s = PoserSession.Started())
        {
            PoserSaveLoadPopupManager popup = s.Manager.mySaveLoadPopup;
            s.Lines("click poserMainManager OnClickOpenObjectMode", Prop);
            SaveTo(s, 1);
            // Saving again on the occupied slot 1 asks first, and the prompt must match entry 21
            // of the string table.
            s.Lines("click poserMainManager OnClickSaveProject", Slot(1), "click PoserSaveLoadPopupManager OnClickSaveSelectedSlot");
            Assert.Equal(s.Manager.GetXmlString(21), s.Manager.popupManager.labelDesc.text);
            // Yes confirms the overwrite. Reopening the load popup on slot 1 then shows that the
            // filled slot offers both delete and load.
            s.Lines(Yes, "click PoserSaveLoadPopupManager OnClickClose", "click poserMainManager OnClickLoadProject", Slot(1));
            Assert.True(popup.labelDeleteCurrent.gameObject.activeSelf && popup.labelLoadCurrent.gameObject.activeSelf);
            s.Lines("click PoserSaveLoadPopupManager OnClickDeleteSelectSlot");
            Assert.Equal(s.Manager.GetXmlString(147), s.Manager.popupManager.labelDesc.text);
            // After the delete prompt is confirmed, the slot shows its no-data label and both
            // actions are hidden.
            s.Lines(Yes);
            Assert.True(popup.myChildren[1].labelNodata.gameObject.activeSelf);
            Assert.False(popup.labelDeleteCurrent.gameObject.activeSelf || popup.labelLoadCurrent.gameObject.activeSelf);

            // For an unpaid user slot 4 shows a lock and a purchase label and no save action,
            // while slot 3 still offers save.
            s.Lines("click PoserSaveLoadPopupManager OnClickClose", "click poserMainManager OnClickSaveProject", Slot(4));
            Assert.True(popup.myChildren[4].spriteLock.gameObject.activeSelf && popup.labelPurchase.gameObject.activeSelf);
            Assert.False(popup.labelSaveCurrent.gameObject.activeSelf);
            s.Lines(Slot(3));
            Assert.True(popup.labelSaveCurrent.gameObject.activeSelf);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void PauseOnTheMainScreenAutosavesToSlotMinusOne()
    {
        // Only Start is called, so the session stops before the main screen, and the first pause
        // must write no autosave.
        using (var s = new PoserSession())
        {
            s.Start();
            EngineHost.ApplicationPause(true);
            // Autosave keys are prefixed with slot -1. A default of 0 means the key was never
            // written.
            Assert.Equal(0, ObscuredPrefs.GetInt("-1_SaveVersion", 0));
            s.StartToMainScreen();
            s.Lines("click poserMainManager OnClickOpenObjectMode", Prop);
            EngineHost.ApplicationPause(true);
            // On the main screen a pause writes the autosave with version 110, and the prop count
            // records the single placed prop.
            Assert.Equal(110, ObscuredPrefs.GetInt("-1_SaveVersion", 0));
            Assert.Equal(1, ObscuredPrefs.GetInt("-1_GlobalPropNum", 0));
            s.AssertNoExceptions();
        }
    }

    /// <summary>
    /// Returns an empty array when the folder was never created, so a test that wrote nothing sees
    /// zero files instead of an exception.
    /// </summary>
    static string[] Files(PoserSession s, string folder, string pattern)
    {
        string dir = Path.Combine(s.DataDir, folder);
        return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern) : new string[0];
    }

    // the PNG colour type: 2 RGB, 6 RGBA; 0 no picture (permission denied)
    [Theory]
    [InlineData("OnclickTakeScreenShotNormal", "granted", 2)]
    [InlineData("OnClickTakeScreenShotTransparent", "ask", 6)]
    [InlineData("OnclickTakeScreenShotNormal", "denied", 0)]
    public void ScreenshotWritesAPngWithTheUIHiddenThenBack(string button, string permission, int colorType)
    {
        using (var s = PoserSession.Started())
        {
            bool hidden = false;
            // Runs when the capture ends and records whether UI layer 2 was hidden at that moment.
            Shots.UpdateDelegate seen = () => hidden = !s.Manager.groupLayer2.activeSelf;
            // The permission answer is given to the session through this variable. It is cleared
            // in the finally block so that later tests start without it.
            Environment.SetEnvironmentVariable("POSER_PERMISSIONS", permission);
            Shots.onCaptureEndDelegate += seen;
            try
            {
                s.Lines("click poserMainManager OnClickCameraMode", "click poserMainManager " + button, "frames 2");
            }
            finally
            {
                // The capture delegate is static, so it is removed in the finally block, where it
                // cannot stay subscribed even if the lines throw.
                Shots.onCaptureEndDelegate -= seen;
                Environment.SetEnvironmentVariable("POSER_PERMISSIONS", null);
            }
            string[] png = Files(s, "Screenshots", "*.png");
            Assert.Equal(colorType != 0, hidden);
            // Byte 25 of a PNG is the IHDR colour type. The 8-byte signature, the chunk length and
            // type (4 bytes each), width and height (4 bytes each) and the 1-byte bit depth come
            // before it.
            Assert.Equal(colorType, png.Length == 0 ? 0 : File.ReadAllBytes(Assert.Single(png))[25]);
            // UI layer 2 and the floor must be visible again after the capture in every case, the
            // denied one included.
            Assert.True(s.Manager.groupLayer2.activeSelf && s.Manager.floorObject.activeSelf);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void ShareSheetAndTwitterGetTheScreenAndTheText()
    {
        using (var s = PoserSession.Started())
        {
            s.Lines("click poserMainManager NativeShare", "click poserMainManager TwitterShare");
            foreach (string kind in new[] { "sheet", "twitter" })
            {
                // Each share writes a text file and a PNG with the same base name into Shared,
                // prefixed by its kind.
                string text = Assert.Single(Files(s, "Shared", kind + "_*.txt"));
                Assert.Equal(s.Manager.GetXmlString(133), File.ReadAllText(text));
                var picture = new Texture2D(2, 2);
                // The PNG must decode and be as tall as the screen, so it holds the full screen.
                Assert.True(picture.LoadImage(File.ReadAllBytes(Path.ChangeExtension(text, ".png"))) && picture.height == Screen.height);
            }
            // After sharing, the logo is hidden again and UI layer 2 is back on.
            Assert.False(s.Manager.GroupLogo.activeSelf);
            Assert.True(s.Manager.UIlayer2Group.activeSelf);

            // the standalone square screenshot, stored and read back
            s.Lines("click PoserScreenShot Screenshot", "click PoserScreenShot Save", "click PoserScreenShot Load", "frames 1");
            // The first PoserScreenShot found in the scene is taken. Its texture and the loaded
            // texture must both be 200 wide.
            var shot = (PoserScreenShot)PoserScene.All(typeof(PoserScreenShot))[0];
            Assert.Equal(200, shot.texture.mainTexture.width);
            Assert.Equal(200, shot.loadTexture.mainTexture.width);
            s.AssertNoExceptions();
        }
    }
}
