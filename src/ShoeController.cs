using UnityEngine;

/// <summary>
/// A pair of shoes on a model. Side 0 is left and 1 right, as everywhere in poserModelController.
/// Each shoe follows its foot joint, takes one of the shoe materials and is tinted while its foot
/// is selected.
/// </summary>
public class ShoeController : MonoBehaviour
{
    // The shoe objects and their renderers, by side; a shoe's pivot is its foot joint's pivot.
    public GameObject[] shoes = new GameObject[2];
    public Renderer[] shoeRenderers = new Renderer[2];
    public string[] footJointNames = new string[] { "Rot_LeftFoot", "Rot_RightFoot" };

    // The colour choices, by material index.
    public Material[] shoeMaterials;
    public Color colorHighlight = new Color(0f, 1f, 1f);

    private GameObject[] feet = new GameObject[2];
    private Color[] backupColors = new Color[2];
    private bool[] isSelected = new bool[2];

    public void InitParent(poserModelController _parent)
    {
        for (int side = 0; side < 2; side++)
        {
            feet[side] = _parent.GetJointAtName(footJointNames[side]);
        }
        FollowFeet();
    }

    void LateUpdate()
    {
        FollowFeet();
    }

    // The shoes stay children of this object and copy their foot's placement.
    private void FollowFeet()
    {
        for (int side = 0; side < 2; side++)
        {
            if (shoes[side] == null || feet[side] == null)
            {
                continue;
            }
            shoes[side].transform.position = feet[side].transform.position;
            shoes[side].transform.rotation = feet[side].transform.rotation;
        }
    }

    public void SetMaterial(int _material)
    {
        if (shoeMaterials == null || _material < 0 || _material >= shoeMaterials.Length || shoeMaterials[_material] == null)
        {
            return;
        }
        for (int side = 0; side < 2; side++)
        {
            if (shoeRenderers[side] == null)
            {
                continue;
            }
            shoeRenderers[side].material = new Material(shoeMaterials[_material]);
            backupColors[side] = shoeRenderers[side].material.GetColor("_Color2");
            if (isSelected[side])
            {
                shoeRenderers[side].material.SetColor("_Color2", colorHighlight);
            }
        }
    }

    public void SetSelectShoe(bool _isOn, int _side)
    {
        if (_side < 0 || _side > 1 || shoeRenderers[_side] == null)
        {
            return;
        }
        if (_isOn == isSelected[_side])
        {
            return;
        }
        Material mat = shoeRenderers[_side].material;
        if (_isOn)
        {
            backupColors[_side] = mat.GetColor("_Color2");
            mat.SetColor("_Color2", colorHighlight);
        }
        else
        {
            mat.SetColor("_Color2", backupColors[_side]);
        }
        isSelected[_side] = _isOn;
    }

    public void DeselectShoe()
    {
        SetSelectShoe(false, 0);
        SetSelectShoe(false, 1);
    }
}
