using UnityEngine;

/// <summary>
/// A short message over the scene: SetText shows a title and a text for some seconds, then the
/// message hides again.
/// </summary>
public class poserToastMessageController : MonoBehaviour
{
    public GameObject messagePanel;
    public UILabel labelTitle;
    public UILabel labelMessage;

    private float remainTime = 0f;

    public void SetText(string _title, string _message, float _duration)
    {
        if (labelTitle != null)
        {
            labelTitle.text = _title;
            // An empty title takes no room.
            labelTitle.gameObject.SetActive(string.IsNullOrEmpty(_title) == false);
        }
        if (labelMessage != null)
        {
            labelMessage.text = _message;
        }
        remainTime = _duration;
        ShowMessage(_duration > 0f);
    }

    void Update()
    {
        if (remainTime <= 0f)
        {
            return;
        }
        remainTime -= Time.deltaTime;
        if (remainTime <= 0f)
        {
            remainTime = 0f;
            ShowMessage(false);
        }
    }

    private void ShowMessage(bool _bShow)
    {
        // The panel is a child, as the manager itself hides this object during screenshots.
        if (messagePanel != null)
        {
            messagePanel.SetActive(_bShow);
        }
    }
}
