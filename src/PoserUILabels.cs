using UnityEngine;

/// <summary>
/// Redraws every fixed string of the UI in the chosen language.
/// </summary>
public class PoserUILabels : MonoBehaviour
{
    public void ChangeLanguage(poserLanguage _language)
    {
        // A copy, in case a label is destroyed while redrawing.
        PoserFixedString[] labels = PoserFixedString.allStrings.ToArray();
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i] != null)
            {
                labels[i].ChangeLanguage(_language);
            }
        }
    }
}
