/*
 * Controls one prop. A prop is either attached to a hand, with default local transforms it can be
 * reset to, or global, identified by category and unique id. SetSelect shows selection by swapping
 * in a material from the main manager, or, for color-locked props, by tinting the prop's own
 * material. ChangeMaterial keeps the chosen index for the unselected look.
 */
using UnityEngine;

public class poserPropController : MonoBehaviour
{
    public PoserPropsType       propType;
    public bool                 isForeArmOnly;
    public int                  materialIndex;
    public bool                 isLockColor;
    public MeshRenderer         myRenderer;
    public Color                originalColor = Color.white;

    /// <summary>
    /// The last state passed to SetSelect; ChangeMaterial reuses it to re-apply the same look.
    /// </summary>
    bool                        isSelected = false;
    public int                  uniqueID;
    public int                  propID;
    public int                  propCategory;
    public int                  parentModelUniqueID;

    public Vector3              defaultPosition;
    public Vector3              defaultRotation;
    public Vector3              defaultScale;

    public Texture              myTexture;
    public Texture              myNormalTexture;

    public bool                 isUniqueProp;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    #region Init Prop
    
    public void InitHandProp(int _parentModelUniqueID, int _propID, int _attachPosition, Vector3 _DefaultPosition, Vector3 _defaultRotation, Vector3 _defaultScale, bool _isSelect = false)
    {
        
        parentModelUniqueID = _parentModelUniqueID;
        propID = _propID;
        defaultPosition = _DefaultPosition;
        defaultRotation = _defaultRotation;
        defaultScale = _defaultScale;

        // Attach position 0 means the left hand; any other value means the right hand.
        if(_attachPosition == 0)
        {
            propType = PoserPropsType.leftHand;
        }
        else
        {
            propType = PoserPropsType.rightHand;
        }

        // The defaults are local, so a reset returns the prop to the same place relative to its
        // parent.
        gameObject.transform.localPosition = _DefaultPosition;
        gameObject.transform.localEulerAngles = defaultRotation;
        gameObject.transform.localScale = defaultScale;

        SetSelect(_isSelect);
    }

    public void ResetScale()
    {
        gameObject.transform.localScale = defaultScale;
    }

    public void ResetRotate()
    {
        gameObject.transform.localEulerAngles = defaultRotation;
    }

    public void ResetPosition()
    {
        gameObject.transform.localPosition = defaultPosition;
    }

    public void ResetAll()
    {
        gameObject.transform.localScale = defaultScale;
        gameObject.transform.localPosition = defaultPosition;
        gameObject.transform.localEulerAngles = defaultRotation;
    }

    public void InitGlobalProp(int _categoryID, int _propID, int _propUniqueID, bool _bSelect = false)
    {
        // A global prop keeps its current transform; only its type, ids and selection are set.
        propType = PoserPropsType.@global;
        propCategory = _categoryID;
        propID = _propID;
        uniqueID = _propUniqueID;
        SetSelect(_bSelect);
    }

    #endregion
    
    public float FindGround()
    {
        MeshCollider temp = GetComponent<MeshCollider>();

        // Falls back to the first mesh collider among the children; with no mesh collider at all,
        // the ground is 0.
        if(temp == null)
            temp = GetComponentInChildren<MeshCollider>();

        if (temp == null)
            return 0.0f;

        // Collider bounds are in world space, so this is the lowest world height of the collider's
        // box.
        Vector3 minPos = temp.bounds.min;

        return minPos.y;
    }

    #region Select Color

    public void ChangeMaterial(int _index, bool _isForcedUnSelected = false)
    {
        if (isLockColor == false)
        {
            materialIndex = _index;

            // A negative index is clamped, so -1 becomes material 0. A color-locked prop ignores
            // the call and keeps its index.
            if (materialIndex < 0)
                materialIndex = 0;

            if (_isForcedUnSelected == false)
                SetSelect(isSelected);
            else
                SetSelect(false);
        }
    }

    public void SetSelect(bool _bOn)
    {
        if(isLockColor == false)
        {
            if (_bOn == true)
                myRenderer.material = poserMainManager.instance.GetPropMaterial_Selected();
            else
                myRenderer.material = poserMainManager.instance.GetPropMaterial(materialIndex);

            // Reading material gives this renderer its own copy, so setting the prop's texture and
            // normal map does not change the manager's material or other props.
            myRenderer.material.SetTexture("_MainTex", myTexture);
            myRenderer.material.SetTexture("_BumpMap", myNormalTexture);
        }
        else
        {
            if (_bOn == true)
            {
                // The selected color is (21, 255, 236) out of 255. Unique props carry it in the
                // _Color4 shader property instead of the main color.
                if(isUniqueProp == true)
                    myRenderer.material.SetColor("_Color4", new Color((float)21 / 255.0f, (float)255 / 255.0f, (float)236 / 255.0f));
                else
                    myRenderer.material.color = new Color((float)21 / 255.0f, (float)255 / 255.0f, (float)236 / 255.0f);
            }
            else
            {
                // Unique props return to originalColor; other props return to a fixed grey of
                // (198, 203, 203), not to originalColor.
                if(isUniqueProp == true)
                    myRenderer.material.SetColor("_Color4", originalColor);
                else
                    myRenderer.material.color = new Color((float)198 / 255.0f, (float)203 / 255.0f, (float)203 / 255.0f);
            }

            myRenderer.material.SetTexture("_MainTex", myTexture);
            myRenderer.material.SetTexture("_BumpMap", myNormalTexture);
        }

        isSelected = _bOn;
    }

    public void RemoveMe()
    {
        // Removal is handed to the pan-rotate-scale component on the same object, which must be
        // present.
        GetComponent<DigitalRubyShared.FingersPanRotateScaleScript>().DestroyThis();
    }
    #endregion
}
