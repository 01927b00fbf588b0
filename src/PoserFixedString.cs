using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows one string of the string table on the UILabel beside it, in the current language.
/// </summary>
public class PoserFixedString : MonoBehaviour
{
    // Every live label, so PoserUILabels can redraw them all on a language change.
    public static List<PoserFixedString> allStrings = new List<PoserFixedString>();

    // The string table index; -1 leaves the label's own text.
    public int index = -1;

    public UILabel myLabel;

    void Awake()
    {
        if (allStrings.Contains(this) == false)
        {
            allStrings.Add(this);
        }
    }

    void Start()
    {
        RefreshText();
    }

    void OnDestroy()
    {
        allStrings.Remove(this);
    }

    public void SetText(int _index)
    {
        index = _index;
        RefreshText();
    }

    public void RefreshText()
    {
        if (poserMainManager.instance == null)
        {
            return;
        }
        ChangeLanguage(poserMainManager.instance.myOptionData.curLanguage);
    }

    public void ChangeLanguage(poserLanguage _language)
    {
        // Before the manager has read the table there is nothing to show.
        if (index < 0 || poserMainManager.instance == null || poserMainManager.instance.dbStringAll == null)
        {
            return;
        }
        if (myLabel == null)
        {
            myLabel = GetComponent<UILabel>();
        }
        if (myLabel != null)
        {
            myLabel.text = poserMainManager.instance.GetXmlString(_language, index);
        }
    }
}
