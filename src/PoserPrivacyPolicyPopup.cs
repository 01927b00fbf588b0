/*
 * Consent popup. Opening it loads the policy text from XML and shows it in the current language.
 * The checkbox enables the agree button, and agreeing records the consent on the main manager,
 * saves it and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one policy text per language, as read from the XML data.
/// </summary>
public class xmlPrivacyPolicy
{
    public string str_kr { get; set; }
    public string str_en { get; set; }
    public string str_jp { get; set; }
}

public class PoserPrivacyPolicyPopup : MonoBehaviour
{
    #region Publics

    public UILabel                      privacyPolicyLabel;
    public UIButton                     privacyPolicyButton;
    public UILabel                      title;
    public UILabel                      agree;
    public GameObject                   toggleSprite;

    #endregion

    #region Privates

    /// <summary>
    /// This is not reset on open or close, so reopening the popup keeps the earlier checkbox state.
    /// </summary>
    bool                                checkedThis = false;
    List<xmlPrivacyPolicy>              privacyPolicy;

    #endregion

    // Use this for initialization
    void Start ()
    {
	
	}

    public void OpenPopup()
    {
        gameObject.SetActive(true);

        privacyPolicy = MonoXmlParser.Read<xmlPrivacyPolicy>("xmlData/PrivacyPolicy", false, false);

        SetToggleSprite();
        privacyPolicyLabel.text = GetPrivacyPolicyLabel();

        poserMainManager.instance.RefreshDPI();
    }

    public void ClosePopup()
    {
        gameObject.SetActive(false);

        // The parsed list is dropped on close and loaded again on the next open.
        privacyPolicy = null;
    }

    public void OnClickCheckAgree()
    {
        checkedThis = !checkedThis;
        SetToggleSprite();
    }

    public void OnClickAgree()
    {
        if(checkedThis == true)
        {
            poserMainManager.instance.privacyPolicy = true;
            poserMainManager.instance.SavePrivacyPolicy();

            ClosePopup();
        }
    }

    private void SetToggleSprite()
    {
        toggleSprite.SetActive(checkedThis);
        privacyPolicyButton.isEnabled = checkedThis;
    }

    private string GetPrivacyPolicyLabel()
    {
        switch(poserMainManager.instance.myOptionData.curLanguage)
        {
            // Only the first XML entry is used, so an empty list throws. Languages other than
            // Korean and Japanese fall back to English.
            case poserLanguage.Korean: return privacyPolicy[0].str_kr;
            case poserLanguage.Japanese: return privacyPolicy[0].str_jp;
            default: return privacyPolicy[0].str_en;
        }
    }
}
