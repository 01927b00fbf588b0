using UnityEngine;

/// <summary>
/// On a costume model: makes a fresh cloth skirt from its prefab, replacing the one loaded before.
/// </summary>
public class SkirtGenerator : MonoBehaviour
{
    public GameObject skirtPrefab;
    // Where the skirt hangs; the model itself when not set.
    public Transform skirtParent;

    private GameObject loadedSkirt;

    public GameObject GenerateSkirt()
    {
        if (loadedSkirt != null)
        {
            Destroy(loadedSkirt);
            loadedSkirt = null;
        }
        if (skirtPrefab == null)
        {
            return null;
        }
        GameObject skirt = Instantiate(skirtPrefab) as GameObject;
        skirt.transform.parent = (skirtParent != null) ? skirtParent : transform;
        skirt.transform.localPosition = skirtPrefab.transform.localPosition;
        skirt.transform.localRotation = skirtPrefab.transform.localRotation;
        skirt.transform.localScale = skirtPrefab.transform.localScale;
        return skirt;
    }

    public void SetLoadedSkirt(GameObject _skirt)
    {
        loadedSkirt = _skirt;
    }
}
