/*
 * A cell in the poser's icon popups. One of the Init methods records the parent object, a type
 * code and an index, sets the icon sprite, calls Refresh to choose which badge overlay shows, and
 * hides the selector highlight. The type code written by each Init decides which popup-manager
 * component on the parent receives SelectItem when the cell is clicked. Refresh checks the flags
 * in order: collabo, then DLC, then pro-only, then the plain lock state. isCollaboOnly and
 * isDLCOnly are never set here, so they must be set from outside before Refresh runs.
 */
using UnityEngine;

public class PoserUIHandElementConroller : MonoBehaviour
{
	public int myIndex;

	public UISprite spriteIcon;

	public UISprite spriteSelector;

	public UISprite spriteLock;

	public UISprite spriteDLCOnly;

	public UISprite spriteLock_ProOnly;

	public UISprite spriteCollaboOnly;

	public GameObject parentObject;

	public bool isProOnly;

	public bool isDLCOnly;

	public bool isCollaboOnly;

	public bool isLock = true;

	public int myType;

	private void Start()
	{
    }

	private void Update()
	{
    }

	public void InitMainProps(GameObject _parent, int _tapIndex, int _index, bool _isLock, string _iconName, bool _isProOnly)
	{
		myType = 3;
		parentObject = _parent;
		myIndex = _index;
		// The "{0:00}" pads the index to two digits, so a prefix "Icon_" with index 7 gives the
		// sprite name "Icon_07".
		spriteIcon.spriteName = string.Format(_iconName + "{0:00}", _index);
		spriteIcon.MakePixelPerfect();
		Refresh(_isLock, _isProOnly);
		spriteSelector.enabled = false;
	}

	public void InitPropElement(GameObject _parent, int _tapIndex, int _index, bool _isLock, string _iconName, bool _isProOnly, poserMainManager.myAtlasType _atlasIndex)
	{
		myType = 2;
		parentObject = _parent;
		myIndex = _index;
		// The atlas is switched first, and the sprite name set next is then looked up in that
		// atlas.
		spriteIcon.atlas = poserMainManager.instance.GetAtlas(_atlasIndex);
		spriteIcon.spriteName = string.Format(_iconName + "{0:00}", _index);
		spriteIcon.MakePixelPerfect();
		Refresh(_isLock, _isProOnly);
		spriteSelector.enabled = false;
	}

	public void InitPropElement(GameObject _parent, int _tapIndex, int _index, bool _isLock, string _iconName, bool _isProOnly)
	{
		myType = 2;
		parentObject = _parent;
		myIndex = _index;
		myType = 2;
		parentObject = _parent;
		myIndex = _index;
		spriteIcon.atlas = poserMainManager.instance.GetAtlas(poserMainManager.myAtlasType.eMainIconPack);
		spriteIcon.spriteName = string.Format(_iconName + "{0:00}", _index);
		spriteIcon.MakePixelPerfect();
		Refresh(_isLock, _isProOnly);
		spriteSelector.enabled = false;
		spriteIcon.spriteName = string.Format(_iconName + "{0:00}", _index);
		spriteIcon.MakePixelPerfect();
		Refresh(_isLock, _isProOnly);
		spriteSelector.enabled = false;
	}

	public void InitModelPose(GameObject _parent, int _tapIndex, int _index, bool _isLock, string _iconName, bool _isProOnly)
	{
		// The plain lock overlay is hidden first; Refresh turns it back on only when no special
		// flag is set and _isLock is true.
		spriteLock.gameObject.SetActive(false);
		myType = 1;
		parentObject = _parent;
		myIndex = _index;
		// Sprite numbering starts one above the index, so index 0 shows the sprite ending in "01".
		spriteIcon.spriteName = string.Format(_iconName + "{0:00}", _index + 1);
		spriteIcon.MakePixelPerfect();
		Refresh(_isLock, _isProOnly);
		spriteSelector.enabled = false;
	}

	public void InitAnim(GameObject _parent, int _tapIndex, int _index, bool _isLock, string _iconName, string _animName, bool _isProOnly)
	{
		spriteLock.gameObject.SetActive(false);
		myType = 5;
		parentObject = _parent;
		myIndex = _index;
		// Here _iconName is itself the format pattern, and _animName fills its {0} slot.
		spriteIcon.spriteName = string.Format(_iconName, _animName);
		spriteIcon.MakePixelPerfect();
		Refresh(_isLock, _isProOnly);
		spriteSelector.enabled = false;
	}

	public void Init(GameObject _parent, int _index, bool _isLock, int _elementType = 0, bool _isProOnly = false)
	{
		// With the default of 0, clicks go to poserPresetLoadPopupManager on the parent.
		myType = _elementType;
		parentObject = _parent;
		myIndex = _index;
		spriteIcon.spriteName = string.Format("Img_PoserUI_Icon_HandPose_{0:00}", _index);
		spriteIcon.MakePixelPerfect();
		// The size is doubled after MakePixelPerfect, so the hand-pose icon is drawn at twice its
		// native size.
		spriteIcon.width *= 2;
		spriteIcon.height *= 2;
		Refresh(_isLock, _isProOnly);
		spriteSelector.enabled = false;
	}

	public void Refresh(bool _isLock, bool _isProOnly)
	{
		isProOnly = _isProOnly;
		Refresh(_isLock);
	}

	public void Refresh(bool _isLock)
	{
		isLock = _isLock;
		// Only the last branch sets the icon tint, so a collabo, DLC or pro-only cell keeps
		// whatever tint it had before.
		if (isCollaboOnly)
		{
			spriteLock_ProOnly.gameObject.SetActive(false);
			spriteLock.gameObject.SetActive(false);
			if (spriteDLCOnly != null)
			{
				spriteDLCOnly.gameObject.SetActive(false);
			}
			if (spriteCollaboOnly != null)
			{
				spriteCollaboOnly.gameObject.SetActive(true);
			}
		}
		else if (isDLCOnly)
		{
			spriteLock_ProOnly.gameObject.SetActive(false);
			spriteLock.gameObject.SetActive(false);
			spriteDLCOnly.gameObject.SetActive(true);
		}
		else if (isProOnly)
		{
			spriteLock_ProOnly.gameObject.SetActive(true);
			spriteLock.gameObject.SetActive(false);
			if (spriteDLCOnly != null)
			{
				spriteDLCOnly.gameObject.SetActive(false);
			}
		}
		else
		{
			if (spriteDLCOnly != null)
			{
				spriteDLCOnly.gameObject.SetActive(false);
			}
			spriteLock_ProOnly.gameObject.SetActive(false);
			if (_isLock)
			{
				spriteIcon.color = Color.gray;
				spriteLock.gameObject.SetActive(true);
			}
			else
			{
				spriteIcon.color = Color.white;
				spriteLock.gameObject.SetActive(false);
			}
		}
	}

	public void SetSelect(bool bToggle)
	{
		// This only shows or hides the highlight; which cell counts as selected is decided by the
		// caller.
		spriteSelector.enabled = bToggle;
	}

	public void OnClickThis()
	{
		// Codes 0 to 6 each map to one popup manager on parentObject, and that component must be
		// present. Any other code does nothing.
		if (myType == 0)
		{
			parentObject.GetComponent<poserPresetLoadPopupManager>().SelectItem(myIndex);
		}
		else if (myType == 1)
		{
			parentObject.GetComponent<poserModelPresetLoadPopupManager>().SelectItem(myIndex);
		}
		else if (myType == 2)
		{
			parentObject.GetComponent<poserHeadPropPopupManager>().SelectItem(myIndex);
		}
		else if (myType == 3)
		{
			parentObject.GetComponent<PoserMainPropPopupManager>().SelectItem(myIndex);
		}
		else if (myType == 4)
		{
			parentObject.GetComponent<PoserHandPoseAndPropPopupManager>().SelectItem(myIndex);
		}
		else if (myType == 5)
		{
			parentObject.GetComponent<PoserAnimationPresetPopup>().SelectItem(myIndex);
		}
		else if (myType == 6)
		{
			parentObject.GetComponent<poserShoePropPopupManager>().SelectItem(myIndex);
		}
	}
}
