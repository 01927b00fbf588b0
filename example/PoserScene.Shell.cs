// The shell's part of the example scene: the ten corner groups the rotation checker anchors (their offsets
// from the screen's edges, which it keeps and adds the banner margin to), the main menu's buttons in the
// bottom-left group, the rotate button, the popups' dimmed backgrounds stretched to the screen, the notice
// popup's links (the store link hidden on the iPhone), and a number label over the key light.
//
// Typed lines: `click PoserButtonController@Button_AddFigure OnClickThis` (or @Button_Shop); `key escape` closes
// the top popup or opens the menu; `click poserMainManager OnClickScreenRotate` turns portrait → landscape left →
// landscape right → portrait, the layout follows at the checker's next look (every 1.5 s: `frames 90`);
// `click poserMainManager OpenNoticePopup`, `click PoserInGameNoticePopupController OpenUrl 6` (6..12) or `OnClickGoInfo`.
using UnityEngine;

public partial class PoserScene
{
    // left, right, bottom, top offsets of each corner group, in UI units from its corner
    static readonly int[][] cornerOffsets =
    {
        new[] { 10, 130, -130, -10 }, new[] { -130, -10, -130, -10 }, new[] { 10, 370, 10, 130 }, new[] { -130, -10, 10, 130 },
        new[] { 10, 130, -390, -150 }, new[] { -130, -10, -390, -150 }, new[] { 10, 130, 150, 390 }, new[] { 150, 270, 150, 270 },
        new[] { 150, 270, -130, -10 }, new[] { -270, -150, -130, -10 },
    };
    static readonly string[] noticeLinks =
    {
        "Blog: OpenUrl 6", "Tutorial: OpenUrl 7", "Video: OpenUrl 8", "Twitter: OpenUrl 9", "Facebook: OpenUrl 10",
        "Home: OpenUrl 11", "Games: OpenUrl 12", "Store: OnClickGoInfo",
    };

    partial void ConfigureShell()
    {
        poserMainManager m = Manager;
        PoserRotationChecker c = m.rotaionChecker;
        UIWidget[] corners =
        {
            c.AnchorLeftTop, c.AnchorRightTop, c.AnchorLeftBottom, c.AnchorRightBottom, c.AnchorLeftTop2,
            c.AnchorRightTop2, c.AnchorLeftBottom2, c.AnchorleftBottom3, c.AnchorLeftTop3, c.AnchorRightTop3,
        };
        for (int i = 0; i < corners.Length; i++)
        {
            corners[i].leftAnchor.absolute = cornerOffsets[i][0];
            corners[i].rightAnchor.absolute = cornerOffsets[i][1];
            corners[i].bottomAnchor.absolute = cornerOffsets[i][2];
            corners[i].topAnchor.absolute = cornerOffsets[i][3];
        }
        c.screen_rotButton.transform.parent = c.AnchorRightTop.transform;
        c.screen_rotSprite.transform.parent = c.screen_rotButton.transform;

        // the main menu, in the bottom-left group of the main layer: its buttons call OnClickMainMenuButton with their index
        c.AnchorLeftBottom.transform.parent = m.groupLayer1.transform;
        m.underMainMenu.transform.parent = c.AnchorLeftBottom.transform;
        string[] buttons = { "AddFigure:Add figure", "", "Shop:Shop" };
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttons[i].Length == 0)
                continue;
            PoserButtonController b = Add<PoserButtonController>(Child("Button_" + buttons[i].Split(':')[0], m.underMainMenu));
            b.buttonIndex = i;
            b.labelIconName = Add<UILabel>(b.gameObject);
            b.labelIconName.text = buttons[i].Split(':')[1];
            b.spriteIcon = Add<UISprite>(Child("Icon", b.gameObject));
        }

        // the control mode's label in the main layer, from the string table (10 camera, 9 figure)
        m.labelControlModeCurrent.transform.parent = m.groupLayer1.transform;
        Add<PoserFixedString>(m.labelControlModeCurrent.gameObject).myLabel = m.labelControlModeCurrent;
        m.labelControlModeCurrent.GetComponent<PoserFixedString>().index = 10;

        foreach (GameObject bg in new[] { m.popupsBG, m.popupsBG2 })
            Add<PoserBGMaker>(bg).bgSprite = Add<UISprite>(bg);

        GameObject store = null;
        foreach (string link in noticeLinks)
        {
            store = Child("Link_" + link.Split(':')[0], m.myInGameNoticePopup.gameObject);
            Add<UILabel>(store).text = link;
        }
        // the last, the store link, is Google Play's
        Add<PoserPlatformActive>(store).platform = PoserPlatformActive.ActivePlatform.IPhonePlayer;

        PoserBillboardButton label = Add<PoserBillboardButton>(Child("Billboard_Light", UIRootObject));
        label.parentTransform = LightDirection.transform;
        label.labelNumber = Add<UILabel>(label.gameObject);
        label.labelNumber.text = "1";
        label.distanceCamera = 10f;
    }
}
