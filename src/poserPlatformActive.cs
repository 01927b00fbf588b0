/*
 * Hides its GameObject at start when the app runs on the platform chosen in the inspector. On any
 * other platform, the editor included, the object is left as it was.
 */
using UnityEngine;

public class PoserPlatformActive : MonoBehaviour
{
    public enum ActivePlatform
    {
        Android,
        IPhonePlayer
    }

    public ActivePlatform platform;

	// Use this for initialization
	void Start ()
    {
	    switch (platform)
        {
            case ActivePlatform.Android:
                if (Application.platform == RuntimePlatform.Android)
                    gameObject.SetActive(false);
                break;
            case ActivePlatform.IPhonePlayer:
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                    gameObject.SetActive(false);
                break;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
