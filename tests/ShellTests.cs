/*
 * Checks shell behaviour on a started session. The escape key closes the topmost popup or toggles
 * the main menu, and the layout anchors follow screen rotation and the banner. The banner appears
 * only once the start page closes, and a billboard label tracks the light's screen position. Input
 * goes in as key, click, drag and frames lines, and the tests read popup activity, anchors and
 * screen values afterwards.
 */
using UnityEngine;
using Xunit;

// Jobs 5, 6 and 47: the back key, the layout with orientation and banner, the main menu's buttons and a label
// over an object; from the start with typed lines through the example's scene.
public class ShellTests
{
    [Fact]
    public void EscapeClosesTheTopPopupOrOpensTheMenu()
    {
        using (var s = PoserSession.Started())
        {
            poserMainManager m = s.Manager;
            GameObject menu = m.mainPopupManager.gameObject;
            // On a bare main screen, escape opens the menu, the next escape closes it and a third
            // opens it again.
            s.Lines("key escape");
            Assert.True(menu.activeSelf);
            s.Lines("key escape");
            Assert.False(menu.activeSelf);
            s.Lines("key escape");
            Assert.True(menu.activeSelf);
            // the confirm popup over the menu closes alone
            s.Lines("click poserMainManager onClickNewProject", "key escape");
            Assert.False(m.popupManager.gameObject.activeSelf);
            Assert.True(menu.activeSelf);
            s.Lines("key escape");
            Assert.False(menu.activeSelf);
            // so does the notice opened from the menu
            s.Lines("key escape", "click poserMainManager OpenNoticePopup", "key escape");
            Assert.False(m.myInGameNoticePopup.gameObject.activeSelf);
            Assert.True(menu.activeSelf);
            s.Lines("key escape");
            Assert.False(menu.activeSelf);

            // A figure is added and its left hand tapped, so the hand pose popup below has a
            // target.
            s.Lines("click PoserButtonController@Button_AddFigure OnClickThis", "click poserLoadModelPopupController OnClickItem 0",
                "click poserPopupStartPoseManager OnClickChild 0", "frames 2", "tap highlight_LeftHand");
            Assert.Single(m.myLoadedModelList);
            Assert.Equal(0, m.curSelectedHandSide);
            // Each popup opened from the main screen closes on one escape without opening the
            // menu.
            var popups = new (string open, Component popup)[]
            {
                ("click poserMainManager OnClickOpenHandPosePopup", m.handPoseAndPropPopupManager),
                ("click poserMainManager OnClickHeadProps", m.headPropPopupManager),
                ("click poserMainManager OnClickOpenObjectMode", m.myMainPropPopup),
                ("click PoserButtonController@Button_Shop OnClickThis", m.myShop),
                ("click PoserButtonController@Button_AddFigure OnClickThis", m.myPopupUI_ModelSelector),
            };
            foreach (var (open, popup) in popups)
            {
                s.Lines(open);
                Assert.True(popup.gameObject.activeSelf, open);
                s.Lines("key escape");
                Assert.False(popup.gameObject.activeSelf, open);
                Assert.False(menu.activeSelf, open);
            }

            // the animation layer: the clip list goes back to the play controls, they leave the layer
            s.Lines("click poserMainManager OnClickOpenAnimationPopup");
            // Opening the animation popup needs a download first.
            s.Download();
            PoserAnimationManager layer = m.groupLayer3.GetComponent<PoserAnimationManager>();
            Assert.True(layer.clipPanel.gameObject.activeSelf);
            s.Lines("key escape");
            // The first escape goes from the clip list back to the play controls inside layer 3.
            // The second leaves layer 3 for layer 1.
            Assert.True(layer.controlPanel.activeSelf && m.groupLayer3.activeSelf);
            s.Lines("key escape");
            Assert.False(m.groupLayer3.activeSelf);
            Assert.True(m.groupLayer1.activeSelf);
            Assert.False(menu.activeSelf);
            s.AssertNoExceptions();
        }
    }

    // The bottom-left group (offsets 10..370 x 10..130 from its corner) in the UI root's units.
    static void AssertBottomLeft(PoserRotationChecker c, float x, float y, int margin)
    {
        // Margin is the banner lift: 120 in portrait for the unpaid user, 0 in landscape.
        Assert.Equal(10 + margin, c.AnchorLeftBottom.bottomAnchor.absolute);
        Assert.Equal(new Vector3(x, y + margin, 0f), c.AnchorLeftBottom.transform.localPosition);
        Assert.Equal((360, 120), (c.AnchorLeftBottom.width, c.AnchorLeftBottom.height));
        // the group above it keeps its own offsets
        Assert.Equal(150 + margin, c.AnchorLeftBottom2.bottomAnchor.absolute);
    }

    [Fact]
    public void ScreenRotationTurnsTheScreenAndTheLayoutAndBackAgain()
    {
        using (var s = PoserSession.Started())
        {
            PoserRotationChecker c = s.Manager.rotaionChecker;
            // portrait: 720 units wide, 1280 high; the unpaid user's banner lifts the bottom by 120
            Assert.True(c.myRoot.fitWidth);
            // In portrait, x -170 = -360 + 10 + 180 (half of 720, the offset, half the 360 width).
            // y -570 = -640 + 10 + 60, before the margin.
            AssertBottomLeft(c, -170f, -570f, 120);
            Assert.True(Services.Ads.BannerShown);

            // The 90 frames let the rotation finish before the screen is read.
            s.Lines("click poserMainManager OnClickScreenRotate", "frames 90");
            Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
            Assert.Equal(1920, Screen.width);
            Assert.True(c.myRoot.fitHeight && !c.myRoot.fitWidth);
            // In landscape the units are 1280 by 720: x = -640 + 10 + 180 = -450 and y = -360 + 10
            // + 60 = -290, with no banner.
            AssertBottomLeft(c, -450f, -290f, 0);
            Assert.False(Services.Ads.BannerShown);

            s.Lines("click poserMainManager OnClickScreenRotate", "frames 90");
            Assert.Equal(ScreenOrientation.LandscapeRight, Screen.orientation);
            // The second press turns to LandscapeRight and the third back to portrait, where the
            // banner and its margin return.
            s.Lines("click poserMainManager OnClickScreenRotate", "frames 90");
            Assert.Equal(1080, Screen.width);
            AssertBottomLeft(c, -170f, -570f, 120);
            Assert.True(Services.Ads.BannerShown);
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void TheBannerShowsOnceTheStartPageCloses()
    {
        using (var s = new PoserSession())
        {
            s.Start();
            // The show output must not list a banner before the start page has closed.
            Assert.DoesNotContain("banner", s.Lines("click PoserPrivacyPolicyPopup OnClickCheckAgree",
                "click PoserPrivacyPolicyPopup OnClickAgree", "frames 150", "show"));
            Assert.Contains("banner", s.Lines("click PoserStartMenu OnClickStart", "frames 30", "show"));
            s.AssertNoExceptions();
        }
    }

    [Fact]
    public void LabelOverTheLightFollowsItWhenTheCameraTurns()
    {
        using (var s = PoserSession.Started())
        {
            // Exactly one billboard button must exist in the scene.
            Transform label = Assert.IsType<PoserBillboardButton>(PoserScene.All(typeof(PoserBillboardButton)).Single()).transform;
            Transform light = s.Manager.lightDirection.transform;
            // the light is below the camera's eye line, straight ahead
            Assert.Equal(0f, label.localPosition.x, 2);
            Assert.True(label.localPosition.y < -100f);

            Vector3 before = label.localPosition;
            // The vertical drag turns the camera, so the label must move.
            s.Lines("drag 540 960 540 1160 4", "frames 1");
            Assert.NotEqual(before, label.localPosition);
            Vector3 v = Camera.main.WorldToViewportPoint(light.position);
            // The label's local position is the light's viewport position, centred and scaled to
            // pixels. For example, viewport x 0.6 on a 1080-wide screen gives 108.
            Assert.Equal((v.x - 0.5f) * Screen.width, label.localPosition.x, 1);
            Assert.Equal((v.y - 0.5f) * Screen.height, label.localPosition.y, 1);
            s.AssertNoExceptions();
        }
    }
}
