/// <summary>
/// The index into AssetBundleManager.assetBundleNames and myDownloadedBundle.
/// </summary>
public enum DLCAssetIndex
{
    eHumanAnimation = 0,
    eDragonPack = 1,
    eHorsePack = 2,
    eVehiclePack1 = 3,
    eFantasyPack = 4,
    eCostumeModels1 = 5,
    eCollaboration1 = 6,
    eArmorPack1 = 7,

    eNone = -1,
}
