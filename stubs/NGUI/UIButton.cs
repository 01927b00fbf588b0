// Stand-in for NGUI (Tasharen Entertainment; not available here): UIWidgetContainer, UIButtonColor
// and UIButton. A button is tapped through the collider on its object (see UICamera.Raycast).
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}

public class UIButtonColor : UIWidgetContainer
{
    public Color defaultColor = new Color(1f, 1f, 1f, 1f);
    public Color hover = new Color(1f, 1f, 1f, 1f);
    public Color pressed = new Color(1f, 1f, 1f, 1f);

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }
}

public class UIButton : UIButtonColor
{
    string mNormalSprite;

    /// <summary>Also shown at once on the sprite of the button's own object, if it has one.</summary>
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
                sprite.spriteName = value;
        }
    }

    /// <summary>A disabled button's collider is off, so taps go past it.</summary>
    public override bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return enabled && (col == null || col.enabled);
        }
        set
        {
            Collider col = GetComponent<Collider>();
            if (col != null)
                col.enabled = value;
            else
                enabled = value;
        }
    }
}
