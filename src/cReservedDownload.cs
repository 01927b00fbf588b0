/// <summary>
/// Each value equals its DLCAssetIndex.
/// </summary>
public enum cReservedDownload
{
    /// <summary>
    /// Because the values are DLCAssetIndex members, a cast keeps the pack:
    /// (DLCAssetIndex)cReservedDownload.horseDLC is eHorsePack.
    /// </summary>
    dragonDLC = DLCAssetIndex.eDragonPack,
    horseDLC = DLCAssetIndex.eHorsePack,
    vehicleDLC = DLCAssetIndex.eVehiclePack1,
    fantasyDLC = DLCAssetIndex.eFantasyPack,
    costumeModelDLC = DLCAssetIndex.eCostumeModels1,
    collabDLC = DLCAssetIndex.eCollaboration1,
    armorDLC = DLCAssetIndex.eArmorPack1,
}
