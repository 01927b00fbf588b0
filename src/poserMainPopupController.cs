using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The main menu popup with its option pages (sliders, toggles, language list).
/// </summary>
public class poserMainPopupController : MonoBehaviour
{
    // One object for each page; OpenPopup shows one of them (0 is the menu).
    public GameObject[] myPages = new GameObject[0];
    public PoserLanguageElement[] languageElements = new PoserLanguageElement[0];

    // The option sliders by id: 0 slider power, 1 slider acceleration.
    public PoserOptionSliderController[] optionSliders = new PoserOptionSliderController[0];
    // The option toggles by id: 0 reverse drag, 1 anti-aliasing, 2 shadow, 3 UI size.
    public PoserOptionToggleController[] optionToggles = new PoserOptionToggleController[0];

    // True when a slider moved since the options were last kept.
    private bool isOptionChanged = false;

    public void OpenPopup(int _index)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < myPages.Length; i++)
        {
            if (myPages[i] != null)
            {
                myPages[i].SetActive(i == _index);
            }
        }
        RefreshOptions();
        RefreshLanguageMarks();
    }

    public void CloseButton()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        // The confirm popup (new project, exit) takes Escape itself.
        if (poserMainManager.instance.popupManager.gameObject.activeSelf == false)
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // The notice opens over the menu and closes first.
                if (poserMainManager.instance.myInGameNoticePopup.gameObject.activeSelf)
                {
                    poserMainManager.instance.myInGameNoticePopup.OnClickClose();
                }
                else
                {
                    CloseButton();
                }
            }
        }
    }

    void OnDisable()
    {
        // Slider moves are kept once, when the popup closes.
        if (isOptionChanged)
        {
            isOptionChanged = false;
            poserMainManager.instance.SaveFile_Setup();
        }
    }

    /// <summary>
    /// The index is a poserLanguage value.
    /// </summary>
    public void OnClickSetLanguage(int _index)
    {
        poserMainManager.instance.myOptionData.curLanguage = (poserLanguage)_index;
        poserMainManager.instance.SaveFile_Setup();
        poserMainManager.instance.RefreshAllText();
        RefreshOptions();
        RefreshLanguageMarks();
    }

    public void SetChangeOption_Slider(int _id, float _value)
    {
        if (_id == 0)
        {
            poserMainManager.instance.myOptionData.sliderPower = _value;
        }
        else if (_id == 1)
        {
            poserMainManager.instance.myOptionData.sliderAcce = _value;
        }
        isOptionChanged = true;
    }

    public void SetChangeOption_Toggle(int _id, int _value)
    {
        poserMainManager manager = poserMainManager.instance;
        if (_id == 0)
        {
            manager.ToggleReverseDrag(_value);
        }
        else if (_id == 1)
        {
            manager.ToggleAntiAlias(_value);
        }
        else if (_id == 2)
        {
            manager.ToggleShadow(_value);
        }
        else if (_id == 3)
        {
            manager.ToggleUIMode(_value);
        }
        manager.SaveFile_Setup();
    }

    // Sets the sliders and toggles from the current options, in the current language.
    private void RefreshOptions()
    {
        poserMainManager manager = poserMainManager.instance;
        poserOptionData option = manager.myOptionData;
        if (optionSliders.Length >= 2)
        {
            optionSliders[0].Init(gameObject, 0, manager.GetXmlString(401), 3f, 10f, option.sliderPower, 0);
            optionSliders[1].Init(gameObject, 1, manager.GetXmlString(402), 1f, 3f, option.sliderAcce, 0);
        }
        if (optionToggles.Length >= 4)
        {
            string off = manager.GetXmlString(403);
            string on = manager.GetXmlString(404);
            // Anti-aliasing steps 0, 2 and 4 are the values 0, 1 and 2.
            int aa = option.AAStep >= 4 ? 2 : (option.AAStep >= 2 ? 1 : 0);
            optionToggles[0].Init(gameObject, 0, string.Empty, 2, option.bReverseDragMode ? 1 : 0, new List<string> { off, on }, false);
            optionToggles[1].Init(gameObject, 1, string.Empty, 3, aa, new List<string> { off, "x2", "x4" }, false);
            optionToggles[2].Init(gameObject, 2, string.Empty, 2, option.bHasShadow ? 1 : 0, new List<string> { off, on }, false);
            optionToggles[3].Init(gameObject, 3, string.Empty, 2, option.DPI_Mode == 0 ? 0 : 1,
                new List<string> { manager.GetXmlString(405), manager.GetXmlString(406) }, false);
        }
    }

    private void RefreshLanguageMarks()
    {
        int cur = (int)poserMainManager.instance.myOptionData.curLanguage;
        for (int i = 0; i < languageElements.Length; i++)
        {
            if (languageElements[i] != null)
            {
                languageElements[i].SetSelect(languageElements[i].myIndex == cur);
            }
        }
    }
}
