using UnityEngine;

/// <summary>
/// The main menu popup with its option pages (sliders, toggles, language list).
/// </summary>
public class poserMainPopupController : MonoBehaviour
{
    // one object for each page; OpenPopup shows one of them
    public GameObject[] myPages = new GameObject[0];
    public PoserLanguageElement[] languageElements = new PoserLanguageElement[0];

    public int curPage = -1;

    public void OpenPopup(int _index)
    {
        gameObject.SetActive(true);
        curPage = _index;
        for (int i = 0; i < myPages.Length; i++)
        {
            if (myPages[i] != null)
            {
                myPages[i].SetActive(i == _index);
            }
        }
        RefreshLanguageMarks();
    }

    public void CloseButton()
    {
        gameObject.SetActive(false);
    }

    // the index is a poserLanguage value
    public void OnClickSetLanguage(int _index)
    {
        poserMainManager.instance.myOptionData.curLanguage = (poserLanguage)_index;
        poserMainManager.instance.SaveFile_Setup();
        poserMainManager.instance.RefreshAllText();
        RefreshLanguageMarks();
    }

    public void SetChangeOption_Slider(int _id, float _value)
    {
    }

    public void SetChangeOption_Toggle(int _id, int _value)
    {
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
