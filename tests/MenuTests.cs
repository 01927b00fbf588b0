/*
 * Each test starts a fresh session, drives the app with typed command lines and then checks engine
 * and manager state. Each one ends with AssertNoExceptions, so a handler that throws fails the
 * test even when the checked values are right. The options and language are checked again after
 * StartToMainScreen restarts the app on the same data folder, which shows they come back from
 * storage. The notice test captures Console output to see which links were opened. The exit test
 * reloads ObscuredPrefs to read what was written to disk.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 3, 7, 8 and 9: the menu's options and languages, the camera layer, the start menu's new project and exit,
// the notice popup's links and Help, each from the start with typed lines through the example's scene.
public class MenuTests
{
    /// <summary>
    /// Finds a page's title label: the one PoserFixedString under the popup, inactive ones
    /// included, whose parent object carries the page's name. Single throws if a page has none or
    /// several, so a renamed page fails the test here.
    /// </summary>
    static UILabel Title(PoserSession s, string page) => s.Manager.mainPopupManager.gameObject.GetComponentsInChildren<PoserFixedString>(true)
        .Single(f => f.transform.parent.name == page).myLabel;

    [Fact]
    public void OptionsAndLanguageSetInTheMenuSurviveARestart()
    {
        using (var s = PoserSession.Started())
        {
            // These are the defaults of a fresh data folder, checked before anything changes so
            // the matching asserts after the restart show that stored values were read back.
            Assert.Equal(30f, Camera.main.fieldOfView);
            Assert.False(s.Manager.myOptionData.bHasShadow);
            // The anti-alias toggle is clicked twice to reach the x4 step asserted below, which
            // the toggle's label shows again after the restart. The UI-size toggle is the line
            // that makes the DPI 960.
            s.Lines("click poserMainManager SetFov 45", "click poserMainManager OnClickOpenMenu", "click poserMainPopupController OpenPopup 1",
                "slider PoserOptionSliderController@SliderPower 0.5",
                "click PoserOptionToggleController@ToggleAntiAlias OnClickThis", "click PoserOptionToggleController@ToggleAntiAlias OnClickThis",
                "click PoserOptionToggleController@ToggleShadow OnClickThis", "click PoserOptionToggleController@ToggleUISize OnClickThis");
            Assert.Equal(4, QualitySettings.antiAliasing);
            Assert.Equal(960, s.Manager.rotaionChecker.DPICurrent);
            Assert.Equal("Options", Title(s, "PageOptions").text);

            // The other page titles are checked too, to show that choosing the language also
            // relabels pages that are not open.
            s.Lines("click poserMainPopupController OpenPopup 2", "click PoserLanguageElement@Language_Japanese OnClickThis");
            Assert.Equal(poserLanguage.Japanese, s.Manager.myOptionData.curLanguage);
            Assert.Equal("言語", Title(s, "PageLanguage").text);
            Assert.Equal("オプション", Title(s, "PageOptions").text);
            // Only the chosen language element shows its selector sprite: element 2 is on and
            // element 1 is off.
            Assert.True(s.Manager.mainPopupManager.languageElements[2].spriteSelector.gameObject.activeSelf);
            Assert.False(s.Manager.mainPopupManager.languageElements[1].spriteSelector.gameObject.activeSelf);
            s.Lines("click poserMainPopupController CloseButton");
            s.AssertNoExceptions();

            // This restarts on the same data folder, so every value asserted below must come back
            // from storage. The slider position 0.5 set before is read back as power 6.5, to three
            // decimals.
            s.StartToMainScreen();
            Assert.Equal(6.5f, s.Manager.myOptionData.sliderPower, 3);
            Assert.Equal(4, QualitySettings.antiAliasing);
            Assert.Equal(960, s.Manager.rotaionChecker.DPICurrent);
            Assert.Equal(45f, Camera.main.fieldOfView);
            Assert.True(s.Manager.myOptionData.bHasShadow);
            Assert.Equal(poserLanguage.Japanese, s.Manager.myOptionData.curLanguage);
            s.Lines("click poserMainManager OnClickOpenMenu");
            Assert.Equal("メニュー", Title(s, "PageMenu").text);
            s.Lines("click poserMainPopupController OpenPopup 1");
            // The option toggles' labels are rebuilt from the stored options in the chosen
            // language: toggle 1 shows the anti-alias step and toggle 3 the UI size.
            Assert.Equal("x4", s.Manager.mainPopupManager.optionToggles[1].labelText.text);
            Assert.Equal("大きい", s.Manager.mainPopupManager.optionToggles[3].labelText.text);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void NoticeFromTheMenuOpensItsLinksAndHelpItsPage()
    {
        using (var s = PoserSession.Started())
        {
            // Console.Out is swapped for a StringWriter so each printed OpenURL line can be
            // collected. The finally puts the real writer back even when an assert inside fails;
            // otherwise later output would keep going into this writer.
            TextWriter console = Console.Out;
            var opened = new StringWriter();
            Console.SetOut(opened);
            try
            {
                s.Lines("click poserMainManager OnClickOpenMenu", "click poserMainManager OpenNoticePopup");
                Assert.True(s.Manager.myInGameNoticePopup.gameObject.activeSelf);
                s.Lines("click PoserInGameNoticePopupController OpenUrl 6", "click PoserInGameNoticePopupController OnClickGoInfo",
                    "click PoserInGameNoticePopupController OnClickClose", "click poserMainManager OnClickOpenHelpURL");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.False(s.Manager.myInGameNoticePopup.gameObject.activeSelf);
            // The three targets must appear in this order: the notice's link 6, the store page
            // from OnClickGoInfo, then the help page, whose address comes from XML string 135.
            // Substring(9) cuts the nine-character "OpenURL: " prefix, and Trim drops any carriage
            // return left by splitting on '\n'.
            Assert.Equal(new[] { "http://studio-blog.example/18", "market://details?id=com.example.appid", s.Manager.GetXmlString(135) },
                opened.ToString().Split('\n').Where(l => l.StartsWith("OpenURL: ")).Select(l => l.Substring(9).Trim()));
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void CameraLayerAntiAliasingIsForTheShotAndLeavingItRestoresTheKeptStep()
    {
        using (var s = PoserSession.Started())
        {
            // Anti-aliasing is first set to x4 in the options, so entering camera mode can be seen
            // to give its own value of 2.
            s.Lines("click poserMainManager OnClickOpenMenu", "click poserMainPopupController OpenPopup 1",
                "click PoserOptionToggleController@ToggleAntiAlias OnClickThis", "click PoserOptionToggleController@ToggleAntiAlias OnClickThis",
                "click poserMainPopupController CloseButton", "click poserMainManager OnClickCameraMode");
            Assert.Equal(2, QualitySettings.antiAliasing);

            // Inside the layer, the FOV slider at 0.5 gives 42.5 degrees, and the layer's
            // anti-alias toggle takes anti-aliasing to 0.
            s.Lines("slider PoserOptionSliderController@sliderLayer2_FOV 0.5", "click poserMainManager SetLayer2ToggleAntiAlias");
            Assert.Equal(42.5f, Camera.main.fieldOfView, 3);
            Assert.Equal(0, QualitySettings.antiAliasing);
            // the reset's value reaches the slider's label through its change
            s.Lines("click poserMainManager OnClickResetFOV_Layer2");
            // 30.00 is the 30-degree default checked at the start of the options test, shown with
            // two decimals.
            Assert.Equal("30.00", s.Manager.sliderLayer2_FOV.labelValue.text);

            // Leaving the layer brings back the x4 kept in the options.
            s.Lines("click poserMainManager OnClickCancelCameraMode");
            Assert.Equal(4, QualitySettings.antiAliasing);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void NewProjectAsksFirstThenEmptiesTheSceneAndTheHistory()
    {
        using (var s = PoserSession.Started())
        {
            // One figure and one prop give history steps that the new project must clear.
            poserModelController model = s.AddFigure();
            s.Lines("click poserMainManager OnClickOpenObjectMode", "click PoserMainPropPopupManager OnClickTap 1",
                "click PoserMainPropPopupManager SelectItem 1");
            Assert.Single(s.Manager.myLoadedPropList);
            Assert.NotEmpty(s.Manager.myWorkHitoryList);

            s.Lines("click poserMainManager OnClickOpenMenu", "click poserMainManager onClickNewProject");
            Assert.Contains("Start a new project?", s.Lines("show"));
            // No on the confirmation leaves the scene as it was, with the figure still loaded.
            s.Lines("click poserPopupController OnClickNo");
            Assert.Single(s.Manager.myLoadedModelList);

            s.Lines("click poserMainManager onClickNewProject", "click poserPopupController OnClickYes");
            Assert.Empty(s.Manager.myLoadedModelList);
            Assert.Empty(s.Manager.myLoadedPropList);
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // figure was destroyed and not only taken out of the list.
            Assert.True(model == null);
            Assert.Empty(s.Manager.myWorkHitoryList);
            // After the new project, -1 is the cursor of the empty history, and an undo only
            // prints the empty-scene message.
            Assert.Equal(-1, s.Manager.curHistoryCursor);
            Assert.False(s.Manager.mainPopupManager.gameObject.activeSelf);
            Assert.Contains("no objects in the scene", s.Lines("click poserMainManager UndoWork", "show"));
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void ExitSavesTheWorkAndReturnsToTheStartMenu()
    {
        using (var s = PoserSession.Started())
        {
            // One figure is added, so the saved model count read below is 1.
            s.AddFigure();
            s.Lines("click poserMainManager OnClickOpenMenu", "click poserMainManager onClickExitApplication",
                "click poserPopupController OnClickYes");
            Assert.True(s.Manager.startMenu.gameObject.activeSelf);
            Assert.False(s.Manager.mainPopupManager.gameObject.activeSelf);
            // kept on disk: read again as after a restart
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.Reload();
            // The save version and the model count are read under keys with the -1_ prefix, the
            // same prefix the preset test's autosave key uses.
            Assert.Equal(110, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("-1_SaveVersion", 0));
            Assert.Equal(1, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("-1_ModelNum", 0));
            s.AssertNoExceptions();
        }
    }
}
