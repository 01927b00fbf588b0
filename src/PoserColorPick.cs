/*
 * Shows one color swatch: Init stores a popup type and id, ChangeColor tints the sprite and all
 * button states, and a click passes the type and id to onClickDelegate.
 */
using UnityEngine;

public class PoserColorPick : MonoBehaviour
{
    public UIButton button;
    public UISprite colockPick;

    public GameObject seletedObj;
    public bool isProOnly = false;
    public bool isLocked = false;

    public UISprite spriteProOnly;
    public UISprite spriteLocked;

    static UnityEngine.Events.UnityAction<int, int> rc;
    /// <summary>
    /// Starts as an empty delegate, so a click before any handler is assigned does nothing.
    /// </summary>
    public UnityEngine.Events.UnityAction<int, int> onClickDelegate = delegate{};

    public int popupType
    {
        get;
        set;
    }

    public int id
    {
        get;
        set;
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Init(int _type, int _id)
    {
        popupType = _type;
        id = _id;
    }

    public void SetLock(bool _bOn)
    {
    }

    public void SetProOnly(bool _bOn)
    {
    }

    public void ChangeColor(Color color)
    {
        colockPick.color = color;

        // One color for every state keeps the swatch from changing tint on hover or press.
        button.hover = color;
        button.defaultColor = color;
        button.pressed = color;
    }

    public void OnClickColorPick()
    {
        if (onClickDelegate != null)
            onClickDelegate(popupType, id);
    }
}
