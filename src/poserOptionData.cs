/*
 * Plain data holder for app options, purchase flags and view settings; it has no methods, so any
 * code that loads or saves it reads and writes the fields directly.
 */
using UnityEngine;
using LitJson;

public class poserOptionData
{
    /// <summary>
    /// Shadows start on and screen_rot starts at 1; every other field keeps its type default until
    /// assigned.
    /// </summary>
    public bool bHasShadow = true;
    public float screen_rot = 1f;

    public bool bPurchased;
    public string id_Purchased;
    public string date_Purchased;
    public int curMaterial;
    public int curUniqueSeed; 
    public int resolutionType; 
    public Vector3 lightValue;
    public Vector3 backlightValue;
    public float sliderPower;
    public float sliderAcce;
    public float FOV;
    public int cntRunApp;
    public bool bReverseDragMode;
    public int AAStep;
    public int DPI_Mode;
    public poserLanguage curLanguage;
    public bool viewModeShadow;
    public int viewModeAAStep;
    public bool isPurchaseDLC1, isPurchaseDLC2, isPurchaseDLC3, isPurchaseDLC4, isPurchaseDLC5, isPurchaseDLC6, isPurchaseSet1, isPurchaseSet2;
    public float ShadowDistance;
}
