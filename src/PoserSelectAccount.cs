/*
 * Runs the account login popup. OpenAccountPopup sets its panel depth, position and connecting
 * type. Each login button closes the popup and passes that connecting type to userAccountManager.
 * Start labels the first button differently on Android than on other platforms.
 */
using UnityEngine;

public class PoserSelectAccount : MonoBehaviour
{
	public Transform myPosition;
	public Vector3 startPopupPosition;
	public PoserStartMenuButton[] accountButtons;

	/// <summary>
	/// Set once a login starts so Escape no longer closes the popup; OpenAccountPopup clears it.
	/// </summary>
	public bool isNetworkMode = false;

	int connectingType = 1;
	void Start()
	{
		SettingAccountPopup();
	}



	// Update is called once per frame
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if(gameObject.activeSelf && !isNetworkMode)
				CloseAccountPopup();
		}
	}

	public void OpenAccountPopup(int _depth, int _connectingType = 1 , int _type = 1)
	{
		isNetworkMode = false;
		GetComponent<UIPanel>().depth = _depth;
		connectingType = _connectingType;
		// Type 0 places the popup at startPopupPosition; any other value centres it.
		if (_type == 0)
		{
			myPosition.localPosition = startPopupPosition;
		}
		else
		{
			myPosition.localPosition = Vector3.zero;
		}
		
		gameObject.SetActive(true);
	}

	void SettingAccountPopup()
	{
        accountButtons[0].iconSprite.spriteName = (Application.platform == RuntimePlatform.Android) ?
             "Img_PoserUI_Icon_StartingIcon_LogIn_Android" : 
             "Img_PoserUI_Icon_StartingIcon_GameCenter01";
        accountButtons[0].iconSprite.MakePixelPerfect();
        // Locking the aspect ratio to height while setting the height makes the width follow; the
        // lock is then released.
        accountButtons[0].iconSprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
        accountButtons[0].iconSprite.height = (Application.platform == RuntimePlatform.Android) ? 60 : 70;
        accountButtons[0].iconSprite.keepAspectRatio = UIWidget.AspectRatioSource.Free;

        // Button text comes from XML string entries, with a platform-specific entry for the first
        // button.
        accountButtons[0].label.text = (Application.platform == RuntimePlatform.Android) ? poserMainManager.instance.GetXmlString(304) : poserMainManager.instance.GetXmlString(305);
		accountButtons[1].label.text = poserMainManager.instance.GetXmlString(252);
		accountButtons[2].label.text = poserMainManager.instance.GetXmlString(309);
	}
	
	public void CloseAccountPopup()
	{
		gameObject.SetActive(false);
	}

	public void Login_Google()
	{
		isNetworkMode = true;
		CloseAccountPopup();
		poserMainManager.instance.userAccountManager.Login_Google(connectingType);
	}

	public void Login_FB()
	{
		isNetworkMode = true;
		CloseAccountPopup();
		poserMainManager.instance.userAccountManager.Login_FB(connectingType);		
	}

	public void Login_GooglePlus()
	{
		isNetworkMode = true;
		CloseAccountPopup();
		poserMainManager.instance.userAccountManager.Login_GooglePlus(connectingType);
	}
}
