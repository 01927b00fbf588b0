/*
 * A clickable list entry that sends its own index to the parent popup to choose a language, and
 * shows or hides its selection sprite when told.
 */
using UnityEngine;

public class PoserLanguageElement : MonoBehaviour
{
    public poserMainPopupController myParent;
    public int myIndex;
    public UISprite spriteSelector;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClickThis()
    {
        // Without a parent assigned, the click does nothing.
        if (myParent != null)
        {
            myParent.OnClickSetLanguage(myIndex);
        }
    }

    public void SetSelect(bool _isOn)
    {
        spriteSelector.gameObject.SetActive(_isOn);
    }
}
