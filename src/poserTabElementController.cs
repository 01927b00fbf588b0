using UnityEngine;

/// <summary>
/// One icon in the list of placed objects. A click selects the object, a double click also
/// focuses the camera on it.
/// </summary>
public class poserTabElementController : MonoBehaviour
{
    // 0 model, 1 prop, 2 horse, 3 dragon, 4 vehicle, 100 folder.
    public int Category;
    public int Type;
    public int uniqueID;

    public UISprite spriteIcon;
    public GameObject focusSprite;

    private PoserUISelectorController myParent;

    public void Init(PoserUISelectorController _parent, int _category, int _type, int _uniqueID)
    {
        myParent = _parent;
        Category = _category;
        Type = _type;
        uniqueID = _uniqueID;

        if (spriteIcon != null)
        {
            spriteIcon.spriteName = GetIconName(_category);
        }
    }

    private string GetIconName(int _category)
    {
        switch (_category)
        {
            case 0:
                return "Img_PoserUI_Icon_ModelSelected01";
            case 2:
            case 3:
                return "Img_PoserUI_Icon_Objects_Animals";
            case 4:
                return "Img_PoserUI_Icon_Objects_Vehicles";
            default:
                return "Img_PoserUI_Icon_Objects";
        }
    }

    public void SetFocus(bool _isFocus)
    {
        if (focusSprite != null)
        {
            focusSprite.SetActive(_isFocus);
        }
    }

    // NGUI sends OnClick and OnDoubleClick to the touched collider.
    public void OnClick()
    {
        if (myParent != null)
        {
            myParent.OnClickElement(Category, uniqueID);
        }
    }

    public void OnDoubleClick()
    {
        if (myParent != null)
        {
            myParent.OnDoubleClickElement(Category, uniqueID);
        }
    }
}
