using UnityEngine;

public class PoserButtonController : MonoBehaviour
{
    public UILabel labelIconName;
    public UISprite spriteIcon;
    /// <summary>
    /// Defaults to -1 until assigned, and that value is passed on unchanged when clicked.
    /// </summary>
    public int buttonIndex = -1;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void OnClickThis()
    {
        poserMainManager.instance.OnClickMainMenuButton(buttonIndex);
    }
}
