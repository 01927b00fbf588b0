using UnityEngine;

/// <summary>
/// The start page shown before work begins, with the sign-in button.
/// </summary>
public class PoserStartMenu : MonoBehaviour
{
    public UISprite loginSprite;

    public void Open()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The sign-in button shows whether an account is connected.
    /// </summary>
    public void UpdateLoginSprite(bool _bLoggedIn)
    {
        if (loginSprite != null)
        {
            loginSprite.enabled = _bLoggedIn;
        }
    }

    /// <summary>
    /// The sign-in button: the account popup opens over the start page, at its start position.
    /// </summary>
    public void OnClickLogin()
    {
        poserMainManager.instance.selectAccountPopup.OpenAccountPopup(GetComponent<UIPanel>().depth + 1, 1, 0);
    }

    /// <summary>
    /// The start button: the start page closes on the idle main screen.
    /// </summary>
    public void OnClickStart()
    {
        gameObject.SetActive(false);
        poserMainManager.instance.groupLayer1.SetActive(true);
        // Laid out again without the start page, so the banner can show.
        poserMainManager.instance.rotaionChecker.SetUIRoot();
    }
}
