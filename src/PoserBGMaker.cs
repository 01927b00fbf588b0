/*
 * Stretches a UI sprite, taken from this object when none is assigned, to the screen's pixel size.
 */
using UnityEngine;

public class PoserBGMaker : MonoBehaviour
{
    public UISprite bgSprite;

    void Start()
    {
        if(bgSprite == null)
        {
            bgSprite = GetComponent<UISprite>();
        }

        bgSprite.width = Screen.width;
        bgSprite.height = Screen.height;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
