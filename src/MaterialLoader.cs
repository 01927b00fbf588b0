using UnityEngine;

/// <summary>
/// A set of costume materials. With packName eNone they are set in the Inspector; otherwise Init
/// loads them by asset name from that pack's downloaded bundle.
/// </summary>
public class MaterialLoader : MonoBehaviour
{
    public DLCAssetIndex packName = DLCAssetIndex.eNone;
    // The asset names in the bundle, one for each material slot.
    public string[] materialNames = new string[0];
    public Material[] materialData;

    void Awake()
    {
        EnsureSlots();
    }

    public void Init(AssetBundle _bundle)
    {
        EnsureSlots();
        if (_bundle == null)
        {
            return;
        }
        for (int i = 0; i < materialNames.Length; i++)
        {
            if (string.IsNullOrEmpty(materialNames[i]) == false)
            {
                materialData[i] = _bundle.LoadAsset(materialNames[i]) as Material;
            }
        }
    }

    public Material GetMaterial(int _index)
    {
        EnsureSlots();
        if (_index < 0 || _index >= materialData.Length)
        {
            return null;
        }
        return materialData[_index];
    }

    // Makes one slot for each name, keeping materials already set.
    private void EnsureSlots()
    {
        if (materialData == null)
        {
            materialData = new Material[materialNames.Length];
        }
        else if (materialData.Length < materialNames.Length)
        {
            Material[] slots = new Material[materialNames.Length];
            for (int i = 0; i < materialData.Length; i++)
            {
                slots[i] = materialData[i];
            }
            materialData = slots;
        }
    }
}
