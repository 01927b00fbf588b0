// The menu's part of the example scene: the main popup with its pages (0 the menu, 1 the options with two
// sliders and four toggles, 2 the languages), the notice popup, and the camera layer's sliders and toggles.
//
// Typed lines: `click poserMainManager OnClickOpenMenu`, `click poserMainPopupController OpenPopup 1` (options) or
// `2` (languages); `slider PoserOptionSliderController@SliderPower 0.5`, `click PoserOptionToggleController@ToggleAntiAlias
// OnClickThis`; `click PoserLanguageElement@Language_Japanese OnClickThis`; `click poserMainPopupController CloseButton`;
// `click poserMainManager onClickNewProject` / `onClickExitApplication`, then `click poserPopupController OnClickYes`;
// camera layer: `click poserMainManager OnClickCameraMode`, `slider PoserOptionSliderController@sliderLayer2_FOV 0.5`,
// `click poserMainManager SetToggleFishEYEMode`.
using System;
using UnityEngine;

public partial class PoserScene
{
    // the menu page's entries (the buttons' handlers are named for `click`)
    static readonly string[] menuEntries =
    {
        "New project: onClickNewProject", "Options: OpenPopup 1", "Language: OpenPopup 2", "Notice: OpenNoticePopup",
        "Help: OnClickOpenHelpURL", "Contact: onClickContact", "Shop: onClickPurchasePro", "Exit: onClickExitApplication",
    };
    // the languages as each names itself
    static readonly string[] languageNames =
    {
        "한국어", "English", "日本語", "简体中文", "繁體中文", "Bahasa Indonesia", "Русский", "Deutsch", "Español",
        "Português", "Français", "Polski", "Tiếng Việt", "العربية", "Magyar", "Suomi",
    };

    partial void ConfigureMenus()
    {
        poserMainManager m = Manager;
        poserMainPopupController popup = m.mainPopupManager;
        GameObject menu = Page(popup, "PageMenu", 400);
        foreach (string entry in menuEntries)
            Add<UILabel>(Child("Button_" + entry.Split(':')[0].Replace(" ", ""), menu)).text = entry;

        GameObject options = Page(popup, "PageOptions", 407);
        popup.optionSliders = new[] { OptionSlider(popup, options, "SliderPower"), OptionSlider(popup, options, "SliderAcce") };
        string[] toggles = { "ToggleReverseDrag", "ToggleAntiAlias", "ToggleShadow", "ToggleUISize" };
        popup.optionToggles = new PoserOptionToggleController[toggles.Length];
        for (int i = 0; i < toggles.Length; i++)
        {
            GameObject t = Child(toggles[i], options);
            popup.optionToggles[i] = Add<PoserOptionToggleController>(t);
            popup.optionToggles[i].labelText = Add<UILabel>(t);
        }

        GameObject languages = Page(popup, "PageLanguage", 408);
        int count = Enum.GetValues(typeof(poserLanguage)).Length;
        popup.languageElements = new PoserLanguageElement[count];
        for (int i = 0; i < count; i++)
        {
            GameObject e = Child("Language_" + (poserLanguage)i, languages);
            PoserLanguageElement element = Add<PoserLanguageElement>(e);
            element.myParent = popup;
            element.myIndex = i;
            Add<UILabel>(e).text = languageNames[i];
            element.spriteSelector = Add<UISprite>(Child("Selected", e));
            element.spriteSelector.spriteName = "Img_PoserUI_Check01";
            popup.languageElements[i] = element;
        }
        popup.myPages = new[] { menu, options, languages };

        // the notice popup's title; it opens from the menu, over it
        Fixed(Child("Title", m.myInGameNoticePopup.gameObject), 4);
        m.myInGameNoticePopup.GetComponent<UIPanel>().depth = 11;

        // the camera layer shows the field-of-view and fish-eye sliders and the toggles' marks
        Component[] cameraLayer = { m.sliderLayer2_FOV, m.sliderLayer2_FishEYE, m.SpriteFishEyeToggle, m.fishEyeLabel, m.fishEyeValue, m.SpriteLayer2ShadowToggle };
        foreach (Component c in cameraLayer)
            c.transform.parent = m.groupLayer2.transform;
        m.fishEyeLabel.text = "Fish-eye";

        // each option slider's change runs its script's handler
        foreach (PoserOptionSliderController s in new[] { popup.optionSliders[0], popup.optionSliders[1], m.sliderLayer2_FOV, m.sliderLayer2_FishEYE })
            s.slider.onChange.Add(new EventDelegate(s.OnValueChange));
    }

    // a page of the main popup with its title from the string table
    static GameObject Page(poserMainPopupController popup, string name, int title)
    {
        GameObject page = Child(name, popup.gameObject);
        Fixed(Child("Title", page), title);
        return page;
    }

    static void Fixed(GameObject go, int index)
    {
        PoserFixedString s = Add<PoserFixedString>(go);
        s.myLabel = Add<UILabel>(go);
        s.index = index;
    }

    PoserOptionSliderController OptionSlider(poserMainPopupController popup, GameObject page, string name)
    {
        PoserOptionSliderController s = Add<PoserOptionSliderController>(Child(name, page));
        s.myParent = popup.gameObject;
        Fill(s);
        return s;
    }
}
