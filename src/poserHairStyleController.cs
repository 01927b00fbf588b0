using UnityEngine;

/// <summary>
/// A hair style on a model's head. Its colour is one of the prop materials with the hair's own
/// textures; a style with physics components can swing, following the model's hair-physics toggle.
/// </summary>
public class poserHairStyleController : MonoBehaviour
{
    public Renderer myRenderer;
    public Texture myTexture;
    public Texture myNormalMap;

    // The components that simulate the hair; none for a style without physics.
    public Behaviour[] physicsComponents = new Behaviour[0];

    public bool isPhysicsOn = false;

    private Material myMaterial;

    public bool bHasPhysicsHair()
    {
        return physicsComponents != null && physicsComponents.Length > 0;
    }

    public void InitPhysics(poserModelController _parent)
    {
        TogglePhysics(_parent != null && _parent.GetHairPhysicsToggle());
    }

    public void TogglePhysics(bool _bOn)
    {
        isPhysicsOn = _bOn && bHasPhysicsHair();
        if (physicsComponents == null)
        {
            return;
        }
        for (int i = 0; i < physicsComponents.Length; i++)
        {
            if (physicsComponents[i] != null)
            {
                physicsComponents[i].enabled = isPhysicsOn;
            }
        }
    }

    public void ChangeMaterial(int _index)
    {
        if (myRenderer == null)
        {
            return;
        }
        Material src = poserMainManager.instance.GetPropMaterial(_index);
        if (src == null)
        {
            return;
        }
        // The copy made here is owned here, so the previous one is destroyed.
        if (myMaterial != null)
        {
            Destroy(myMaterial);
        }
        myMaterial = new Material(src);
        if (myTexture != null)
        {
            myMaterial.SetTexture("_MainTex", myTexture);
        }
        if (myNormalMap != null)
        {
            myMaterial.SetTexture("_BumpMap", myNormalMap);
        }
        myRenderer.material = myMaterial;
    }
}
