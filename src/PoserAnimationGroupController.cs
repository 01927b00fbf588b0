using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One category of preset animations: its caption, icon name, clips (one child each) and the
/// animator controller that plays them, loaded from the pack's bundle.
/// </summary>
public class PoserAnimationGroupController : MonoBehaviour
{
    public int categoryStringIndex;
    public string iconName;
    public List<PoserAnimController> myChildrenPose = new List<PoserAnimController>();

    // The name of the animator controller asset in the bundle (part of its path is enough).
    public string animatorName;
    public RuntimeAnimatorController anim;

    void Awake()
    {
        // A list filled in the Inspector is kept; otherwise the direct children are taken, in sibling order.
        if (myChildrenPose.Count == 0)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                PoserAnimController child = transform.GetChild(i).GetComponent<PoserAnimController>();
                if (child != null)
                {
                    myChildrenPose.Add(child);
                }
            }
        }
    }

    public void SetAnimator(AssetBundle _bundle)
    {
        if (anim != null || _bundle == null || string.IsNullOrEmpty(animatorName))
        {
            return;
        }
        string assetName = animatorName.ToLowerInvariant();
        string[] allAssets = _bundle.GetAllAssetNames();
        for (int i = 0; i < allAssets.Length; i++)
        {
            if (allAssets[i].Contains(assetName))
            {
                anim = _bundle.LoadAsset(allAssets[i]) as RuntimeAnimatorController;
                return;
            }
        }
    }
}
